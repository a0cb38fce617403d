/*
 * Hides its own object when a touch starts over GUI on an element outside objectTrackings, then
 * fires action. The EasyTouch subscription lasts only while the object is enabled.
 */
using ByteSheep.Events;
using HedgehogTeam.EasyTouch;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class TrackingSelectCard : MonoBehaviour
{

    public AdvancedEvent action;
    [SerializeField] List<GameObject> objectTrackings;
    private void OnEnable()
    {
        EasyTouch.On_TouchStart += On_TouchStart;
    }

    private void OnDisable()
    {
        EasyTouch.On_TouchStart -= On_TouchStart;
    }

    public void On_TouchStart(Gesture gesture)
    {
        // Touches that are not over GUI are ignored, and so are touches on any of the tracked
        // objects.
        if (gesture.isOverGui &&
               !UltiGenerics.ExistInList(gesture.pickedUIElement, objectTrackings))
        {
            // Deactivating runs OnDisable, which unsubscribes before action is invoked.
            gameObject.SetActive(false);
            action?.Invoke();
        }
    }
}
