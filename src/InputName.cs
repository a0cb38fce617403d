/*
 * Lets the player choose a display name during the tutorial. The field starts as a guest name
 * built from the user ID. Click checks the text and sends it with ClientRequest.UpdateName.
 * GetResult then handles the outcome, using the text that Click stored in result, so Click must
 * run first. On success the name is saved, shown on the profile and tutorial step 16 starts.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
public class InputName : Singleton<InputName>
{
    public TMP_InputField input;
    public TextMeshProUGUI label;
    public Color colorError;
    /// <summary>
    /// Allowed characters are digits, Latin letters in both cases, hyphen, underscore, colon and
    /// space; each character of the name must appear here.
    /// </summary>
    private string s = "0123456789qwertyuiopasdfghjklzxcvbnmQWERTYUIOPASDFGHJKLZXCVBNM-_: "; 
    private string result = "";

    private void Start() {
        Config.UpdateCamera(this.GetComponent<Canvas>());
        input.text = "Guest-" + UserDatabaseController.GetUserID();
    }

    public void Click() {
        label.text = "";

        result = input.text;
        if (result.Trim().Equals("")) {
            label.color = colorError;
            label.text = "Display name must be filled";
            label.transform.DOPunchScale(new Vector3(0.05f, 0.05f, 0), 0.1f).SetEase(Ease.OutQuad);
            return;
        }

        for (int i = 0; i < result.Length; i++) {
            if (!s.Contains(result[i].ToString())) {
                label.text = "Display name from a-z,0-9 and :-_";
                label.transform.DOPunchScale(new Vector3(0.05f, 0.05f, 0), 0.1f).SetEase(Ease.OutQuad);
                return;
            }
        }

        ELRERIA.Firebase.BeCastleAnalytics.LogTutorialDisplayName(UserDatabaseController.GetUserID(), result);
        ClientRequest.UpdateName(result);
    }

    /// <summary>
    /// On failure the stored name is kept and the label shows the taken-name error, so the player
    /// can edit the text and submit again.
    /// </summary>
    public void GetResult(bool isSuccess) {
        if (isSuccess) {
            UserDatabaseController.UpdateName(result);
            Singleton<GuiMenuController>.Instance.InfomationUserController.NameProfile.text = result;
            Singleton<TutorialController>.Instance.StartTutorialStep(16); //Chuyển sang bước hiện coc
            Destroy(this.gameObject);
        }
        else {
            label.color = colorError;
            label.text = "Display name already taken!";
            label.transform.DOPunchScale(new Vector3(0.05f, 0.05f, 0), 0.1f).SetEase(Ease.OutQuad);
        }
    }
}
