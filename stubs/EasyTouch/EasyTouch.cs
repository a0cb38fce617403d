// Stand-in for HedgehogTeam EasyTouch: static touch events that the host raises (Tap, Drag) on a named object,
// as the touch screen would through the real package.
using System;
using UnityEngine;

namespace HedgehogTeam.EasyTouch
{
    public class Gesture
    {
        public GameObject pickedObject;
        public GameObject pickedUIElement;
        public bool isOverGui;
        /// <summary>Where the finger is, in world units.</summary>
        public Vector3 position;
        public Vector3 GetTouchToWorldPoint(float z) => new Vector3(position.x, position.y, z);
    }

    public static class EasyTouch
    {
        public delegate void TouchStartHandler(Gesture gesture);
        public delegate void TouchDownHandler(Gesture gesture);
        public delegate void TouchUpHandler(Gesture gesture);
        public static event TouchStartHandler On_TouchStart;
        public static event TouchDownHandler On_TouchDown;
        public static event TouchUpHandler On_TouchUp;

        /// <summary>A finger down on the object and up again where it went down.</summary>
        public static void Tap(GameObject target) => Drag(target, target.transform.position);

        /// <summary>A finger down on the object, moved to a world point, and up there.</summary>
        public static void Drag(GameObject target, Vector3 to)
        {
            var from = target.transform.position;
            On_TouchStart?.Invoke(new Gesture { pickedObject = target, pickedUIElement = target, isOverGui = true, position = from });
            On_TouchDown?.Invoke(new Gesture { pickedObject = target, pickedUIElement = target, isOverGui = true, position = from });
            On_TouchUp?.Invoke(new Gesture { pickedObject = target, pickedUIElement = target, isOverGui = true, position = to });
        }
    }
}
