using UnityEngine;

/// <summary>
/// The small bar over a unit. Its ProgressBar is made from DependencyInjectionGameplay.HealthBarPrefab
/// on first use and sits at HealthBarOffset (HealthBarOffsetEnemy for enemy units, which face the
/// other way). The bar stays hidden until the unit is hurt.
/// </summary>
public class HealthBar : MonoBehaviour
{
    public Vector3 HealthBarOffset;
    public Vector3 HealthBarOffsetEnemy;
    public ProgressBar _progressBar;

    public void Initiation()
    {
        if (_progressBar == null)
        {
            _progressBar = Instantiate(Singleton<GuiLevelController>.Instance.GameplaySetting.DependencyInject.HealthBarPrefab, transform, false);
        }
        var character = GetComponent<Character>();
        _progressBar.transform.localPosition = character.Data.KindOfEnemy == KindOfEnemy.Enemy ? HealthBarOffsetEnemy : HealthBarOffset;
        HideHeathBar();
    }

    public void Show(float ratio)
    {
        if (_progressBar == null)
        {
            return;
        }
        _progressBar.gameObject.SetActive(true);
        _progressBar.SetProgress(ratio);
    }

    public void HideHeathBar()
    {
        if (_progressBar != null)
        {
            _progressBar.gameObject.SetActive(false);
        }
    }
}
