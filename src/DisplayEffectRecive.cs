using System;
using UnityEngine;

/// <summary>
/// The row of status icons (poison, slow, fury...) over a unit. Each icon is a child named after
/// its effect, so one effect has at most one icon.
/// </summary>
public class DisplayEffectRecive : MonoBehaviour
{
    public void AddElement(Transform element)
    {
        element.SetParent(transform, false);
    }

    /// <summary>
    /// Removes the icon named name, if shown, then calls onRemoved (also when there was none).
    /// Every caller passes isCheck false; it changes nothing here.
    /// </summary>
    public void ReduceElement(string name, bool isCheck, Action onRemoved)
    {
        foreach (Transform child in transform)
        {
            if (child != null && child.name == name)
            {
                // Renamed first so a lookup before the deferred destroy no longer finds it.
                child.name = string.Empty;
                Destroy(child.gameObject);
            }
        }
        onRemoved?.Invoke();
    }
}
