using UnityEngine;

/// <summary>
/// Base of every popup and full-screen panel. ShowPopupAka shows it; UnEnable takes it off screen
/// at the click itself; HidePopup removes it once the click animation has finished. Panels that
/// are kept and reused override HidePopup to only hide.
/// </summary>
public class PopupDataBase : MonoBehaviour
{
    public virtual void ShowPopupAka()
    {
        gameObject.SetActive(true);
    }

    public virtual void UnEnable()
    {
        gameObject.SetActive(false);
    }

    public virtual void HidePopup()
    {
        Destroy(gameObject);
    }
}
