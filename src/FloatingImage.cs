/*
 * Shows an image driven by an Animation component: Play activates the object and starts the
 * animation if idle, while Stop halts it and hides the object.
 */
using UnityEngine;

public class FloatingImage : MonoBehaviour
{
    private Animation Animators;
    void Start()
    {
        Animators = GetComponent<Animation>();
    }

    public void Play()
    {
        if (!gameObject.activeSelf)
        {
            gameObject.SetActive(true);

        }
        if (Animators == null)
        {
            // Play can run before Start has fetched the component, for example on an inactive
            // object, so the component is fetched here when missing.
            Animators = GetComponent<Animation>();
        }
        if (!Animators.isPlaying)
        {
            Animators.Play();
        }

    }
    [ContextMenu("play")]
    public void Play2()
    {
        if (!Animators.isPlaying)
        {
            Animators.Play();
        }
    }

    public void Stop2()
    {
        if (Animators.isPlaying)
        {
            Animators.Stop();
        }
    }

    public void Stop()
    {
        Animators.Stop();
        gameObject.SetActive(false);
    }
}
