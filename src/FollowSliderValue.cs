/*
 * Moves Entity's local position between StartPoint and EndPoint to track the slider, once Start
 * has subscribed the handler.
 */
using UnityEngine;
using UnityEngine.UI;

public class FollowSliderValue : MonoBehaviour
{
    public Transform Entity;
    public Slider slider;

    public Vector2 StartPoint;
    public Vector2 EndPoint;

    // Start is called before the first frame update
    void Start()
    {
        slider.onValueChanged.AddListener(OnChangeValueSlider);
    }

    public void OnChangeValueSlider(float value)
    {
        // Lerp clamps value to 0..1, and the Vector2 points widen with z 0, so Entity's z becomes
        // 0.
        var pos = Vector3.Lerp(StartPoint, EndPoint, value);
        Entity.localPosition = new Vector3(pos.x, pos.y, pos.z);
    }
}
