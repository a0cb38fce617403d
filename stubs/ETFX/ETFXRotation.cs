// Stand-in for the effect-pack rotation script (ETFXRotation): turns its object around z for a while.
using UnityEngine;

public class ETFXRotation : MonoBehaviour
{
    public Vector3 rotateVector = new Vector3(0, 0, 360);
    float rotateUntil;

    public void StartRotate(float duration) => rotateUntil = Time.time + duration;

    void Update()
    {
        if (Time.time < rotateUntil) transform.Rotate(rotateVector * Time.deltaTime);
    }
}
