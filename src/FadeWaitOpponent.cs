using System.Collections.Generic;
using MEC;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The "waiting for opponent" screen over the arena at battle start. Its start starts the battle
/// (GuiLevelController.StartGame). FadeOut waits WaitTime seconds, fades every graphic out over the
/// given time and then destroys the screen, which is what GamePlayDataController waits for before
/// showing "Ready, fight"; as it goes the camera zooms onto the field (the towers rise) and the
/// battle UI and the opponent's plan start (GuiLevelController.StartGamePlan).
/// </summary>
public class FadeWaitOpponent : MonoBehaviour
{
    [SerializeField]
    private LanguageTextMeshProUGUIManager arenaName;
    [SerializeField]
    private TextMeshProUGUI arenaTitle;

    public float WaitTime;

    private bool isFading;

    private void Start()
    {
        Singleton<GuiLevelController>.Instance.StartGame();
    }

    /// <summary>
    /// arenaCode is the language key of the arena's name.
    /// </summary>
    public void Setup(string arenaCode, string title)
    {
        arenaName.SetTerm(arenaCode);
        arenaTitle.text = title;
    }

    public void FadeOut(float duration)
    {
        // Both the tower answer and the reconnect popup may ask; the first fade wins.
        if (isFading)
        {
            return;
        }
        isFading = true;
        Timing.RunCoroutine(Fade(duration).CancelWith(gameObject));
    }

    private IEnumerator<float> Fade(float duration)
    {
        yield return Timing.WaitForSeconds(WaitTime);

        var graphics = GetComponentsInChildren<Graphic>();
        var alphas = new float[graphics.Length];
        for (int i = 0; i < graphics.Length; i++)
        {
            alphas[i] = graphics[i].color.a;
        }
        for (float time = 0; time < duration; time += Timing.DeltaTime)
        {
            float left = 1f - time / duration;
            for (int i = 0; i < graphics.Length; i++)
            {
                var color = graphics[i].color;
                color.a = alphas[i] * left;
                graphics[i].color = color;
            }
            yield return 0f;
        }
        Singleton<GuiLevelController>.Instance.IsCameraZooming = true;
        Singleton<GuiLevelController>.Instance.StartGamePlan();
        Destroy(gameObject);
    }
}
