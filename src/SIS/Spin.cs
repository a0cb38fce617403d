/*
 * Turns the object's local z angle clockwise each frame through a UniRx update stream that is
 * disposed along with the game object.
 */
using UnityEngine;
using UniRx;

namespace SIS
{
    public class Spin : MonoBehaviour
    {
        public float rotationsPerSecond = 0.1f;

        void Start()
        {
            Observable.EveryUpdate()
                .Subscribe(_ =>
            {
                Vector3 localEulerAngles = transform.localEulerAngles;
                // At the default 0.1 rotations per second, this is 36 degrees per second.
                localEulerAngles.z -= rotationsPerSecond * 360.0f * Time.deltaTime;
                transform.localEulerAngles = localEulerAngles;
            })
            .AddTo(gameObject);
        }
    }
}
