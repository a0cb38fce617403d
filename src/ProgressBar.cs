using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A fill image showing a 0..1 ratio. IsInit marks a bar already set up for the current life of
/// its unit; the pool clears it when the unit is taken back.
/// </summary>
public class ProgressBar : MonoBehaviour
{
    [SerializeField]
    private Image fill;

    public bool IsInit { get; set; }

    public void Initiation()
    {
        if (IsInit)
        {
            return;
        }
        ResetHealthBarProgress();
        IsInit = true;
    }

    public void ResetHealthBarProgress()
    {
        SetProgress(1f);
    }

    public void SetProgress(float ratio)
    {
        fill.fillAmount = Mathf.Clamp01(ratio);
    }
}
