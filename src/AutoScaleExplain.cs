/*
 * Rescales each listed background's Y scale and Y position by the ratio of 1920/1080 to the main
 * camera's aspect. This runs on Start and, while ExecuteOnUpdate is set, on every FixedUpdate.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Used for both reading the explanation and easily designing the layout for landscape/portait
/// </summary>
public class AutoScaleExplain : MonoBehaviour
{
    public bool ExecuteOnUpdate = true;
    public List<float> WidthScales;
    public List<float> HeightScales;
    public List<float> ListYPositions;
    public List<Transform> ListBackgrounds;
    private float DEFAULT_RATIO = 1.77f;

    void Start()
    {
        DEFAULT_RATIO = 1920f / 1080f;
        Resize();
    }

    void FixedUpdate()
    {
        if (ExecuteOnUpdate)
        {
            Resize();
        }
    }

    private void Resize()
    {
        float cameraRatio = Camera.main.aspect;
        for (int i = 0; i < ListBackgrounds.Count; i++)
        {
            // Lists are matched by index. Example: a HeightScales entry of 1 on a 4:3 camera gives
            // a Y scale of 1.778 / 1.333 ≈ 1.33.
            ListBackgrounds[i].localScale = new Vector2(ListBackgrounds[i].localScale.x,
                (DEFAULT_RATIO * HeightScales[i]) / cameraRatio);
            ListBackgrounds[i].localPosition = new Vector3(ListBackgrounds[i].localPosition.x,
                (ListYPositions[i] * DEFAULT_RATIO) / cameraRatio, 0f);
        }
    }
}
