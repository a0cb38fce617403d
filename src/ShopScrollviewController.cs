/*
 * Each time the object is enabled, it collects the RectTransform of every direct child of Content
 * and attaches a scroll listener, which is removed again on disable.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ShopScrollviewController : MonoBehaviour
{

    public RectTransform Zone;
    public RectTransform Content;
    public ScrollRect scrollRect;
    public List<RectTransform> listTransforms;
    void OnEnable()
    {
        // The list is rebuilt on every enable, so children added or removed while disabled are
        // included.
        listTransforms = new List<RectTransform>();
        for (int i = 0; i < Content.childCount; i++)
        {
            listTransforms.Add(Content.GetChild(i).GetComponent<RectTransform>());
        }
        scrollRect.onValueChanged.AddListener(scrollRectCallBack);
    }
    void scrollRectCallBack(Vector2 value)
    {
    }
    private void OnDisable()
    {
        scrollRect.onValueChanged.RemoveListener(scrollRectCallBack);
    }
}
