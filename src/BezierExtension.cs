using System;
using System.Collections.Generic;
using MEC;
using UnityEngine;

/// <summary>
/// Moves its object's local position along a Bezier curve: quadratic after the three-point Setup,
/// cubic after the four-point one. T is the progress, 0 at the start and 1 at the end; callers set
/// it back to 0 before a new throw. A whole curve takes Duration seconds.
/// </summary>
public class BezierExtension : MonoBehaviour
{
    public float T;
    public float Duration = 1f;
    /// <summary>How far above the higher end the quadratic control point of Value sits.</summary>
    public float Height = 5f;
    /// <summary>Added by callers to the target's position to aim at its body rather than its feet.</summary>
    public Vector3 OffsetForTargetPosition;
    public CoroutineHandle Handle;

    private Vector3 p0, p1, p2, p3;

    public void Setup(Vector3 start, Vector3 control, Vector3 end)
    {
        p0 = start;
        p1 = control;
        p2 = end;
    }

    public void Setup(Vector3 start, Vector3 control1, Vector3 control2, Vector3 end)
    {
        p0 = start;
        p1 = control1;
        p2 = control2;
        p3 = end;
    }

    /// <summary>
    /// The control point for a lob from start to end: halfway across, Height above the higher end,
    /// or above the target itself when it flies.
    /// </summary>
    public Vector3 Value(Vector3 start, Vector3 end, IECharacterLand land)
    {
        float top = land == IECharacterLand.Fly ? end.y : Mathf.Max(start.y, end.y);
        return new Vector3((start.x + end.x) / 2f, top + Height, (start.z + end.z) / 2f);
    }

    public void DoBezier2Curve()
    {
        Timing.KillCoroutines(Handle);
        Handle = Timing.RunCoroutine(Run(Quadratic, null, null).CancelWith(gameObject));
    }

    /// <summary>
    /// Runs the cubic curve, turning the object once around z (against the throw for Right), then
    /// calls onComplete.
    /// </summary>
    public void DoBezier3Curve(Action onComplete, MovingDirection direction)
    {
        Timing.KillCoroutines(Handle);
        Handle = Timing.RunCoroutine(Run(Cubic, direction, onComplete).CancelWith(gameObject));
    }

    private IEnumerator<float> Run(Func<float, Vector3> curve, MovingDirection? spin, Action onComplete)
    {
        while (T < 1f)
        {
            T = Mathf.Min(1f, T + Timing.DeltaTime / Duration);
            transform.localPosition = curve(T);
            if (spin.HasValue)
            {
                transform.localRotation = Quaternion.Euler(0f, 0f, -(int)spin.Value * 360f * T);
            }
            yield return 0f;
        }
        onComplete?.Invoke();
    }

    private Vector3 Quadratic(float t)
    {
        float u = 1f - t;
        return u * u * p0 + 2f * u * t * p1 + t * t * p2;
    }

    private Vector3 Cubic(float t)
    {
        float u = 1f - t;
        return u * u * u * p0 + 3f * u * u * t * p1 + 3f * u * t * t * p2 + t * t * t * p3;
    }
}
