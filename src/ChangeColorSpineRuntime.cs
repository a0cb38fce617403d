/*
 * Tints this object's Spine skeleton with the chosen color from the component's context menu.
 */
using UnityEngine;
using Spine;
using Spine.Unity;
public class ChangeColorSpineRuntime : MonoBehaviour
{
    public Color color;
    [ContextMenu("Change")]
    public void ChangeColor()
    {
        GetComponent<SkeletonAnimation>().skeleton.SetColor(color);
    }
}
