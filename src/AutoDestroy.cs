/*
 * Destroys its GameObject after its ParticleSystem has played out: Start works out the wait, then
 * runs a coroutine that waits and destroys.
 */
using MEC;
using System.Collections.Generic;
using UnityEngine;

public class AutoDestroy : MonoBehaviour
{
    float TimeToDestroy = 1;

    void Start()
    {
        // Duration plus the largest start lifetime lets late particles finish; for example, 2 +
        // 1.5 waits 3.5 seconds.
        TimeToDestroy = GetComponent<ParticleSystem>().main.duration + GetComponent<ParticleSystem>().main.startLifetime.constantMax;
        // CancelWith stops the coroutine if the GameObject goes away first.
        Timing.RunCoroutine(DestroyGameObject().CancelWith(gameObject));
    }

    IEnumerator<float> DestroyGameObject()
    {
        yield return Timing.WaitForSeconds(TimeToDestroy);
        Destroy(gameObject);
    }
}
