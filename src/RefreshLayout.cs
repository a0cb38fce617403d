/*
 * Forces Unity UI layout groups to rebuild a short time after the object is enabled, by toggling
 * each assigned group off and on between canvas updates.
 */
using NaughtyAttributes;
using UnityEngine;
using UnityEngine.UI;
using MEC;

public class RefreshLayout : MonoBehaviour
{
    /// <summary>
    /// The Is* flags only show or hide the matching fields in the inspector through ShowIf; Refresh
    /// checks the references themselves.
    /// </summary>
    public bool IsVerticalLayout;

    [ShowIf("HasVerticalLayout")]
    public VerticalLayoutGroup verticalLayout;

    public bool IsHorizontalLayout;

    [ShowIf("HasHorizontalLayout")]
    public HorizontalLayoutGroup horizontalLayout;

    public bool IsGridLayout;

    [ShowIf("HasGgridLayout")]
    public GridLayoutGroup[] gridLayout;

    protected bool HasVerticalLayout()
    {
        return IsVerticalLayout;
    }

    protected bool HasHorizontalLayout()
    {
        return IsHorizontalLayout;
    }

    protected bool HasGgridLayout()
    {
        return IsGridLayout;
    }

    void OnEnable()
    {
        // The refresh runs 0.1 seconds later through MEC, tied to this gameObject.
        Timing.CallDelayed(0.1f, () => {
            Refresh();
        }, gameObject);
    }

    public void Refresh()
    {
        Canvas.ForceUpdateCanvases();

        if (verticalLayout)
        {
            // Turning a layout group off and on marks its layout dirty, so the forced canvas
            // update that follows recomputes it.
            verticalLayout.enabled = false;
            verticalLayout.enabled = true;
        }
        if (horizontalLayout)
        {
            horizontalLayout.enabled = false;
            horizontalLayout.enabled = true;
        }
        if (gridLayout.Length != 0)
        {
            for (int i = 0, l = gridLayout.Length; i < l; i++)
            {
                gridLayout[i].enabled = false;
                gridLayout[i].enabled = true;
            }
        }
        Canvas.ForceUpdateCanvases();
    }
}
