/*
 * Sizes each listed RectTransform to the canvas width, with height matching the main camera's
 * aspect, at start and on every physics step while ExecuteOnUpdate is set.
 */
using System.Collections.Generic;
using UnityEngine;

public class ScrollExpander : MonoBehaviour
{
    public Canvas canvas;
    public bool ExecuteOnUpdate = true;
    public List<RectTransform> ListSelectMaps;
    // Start is called before the first frame update
    void Start()
    {
        Resize();
    }

    void FixedUpdate()
    {
        if (ExecuteOnUpdate)
            Resize();
    }

    void Resize()
    {
        float width = canvas.GetComponent<RectTransform>().rect.width;
        float aspect = Camera.main.aspect;
        foreach (var item in ListSelectMaps)
        {
            // Width 1600 at aspect 16/9 gives height 900.
            item.sizeDelta = new Vector2(width, (width / aspect));
        }
    }
}
