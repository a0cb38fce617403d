/*
 * Scales a sprite so it fills the main orthographic camera's view, either stretched to fit exactly
 * or scaled evenly, once at Start and again on every physics step if enabled.
 */
using UnityEngine;

[RequireComponent(typeof(SpriteRenderer))]
public class AutoStretchSprite : MonoBehaviour
{
    public bool KeepAspectRatio = true;
    public bool ExecuteOnUpdate = true;

    void Start()
    {
        Resize(KeepAspectRatio);
    }

    /// <summary>
    /// FixedUpdate tracks camera size or aspect changes at the physics rate, not the frame rate.
    /// </summary>
    void FixedUpdate()
    {
        if (ExecuteOnUpdate)
            Resize(KeepAspectRatio);
    }

    void Resize(bool keepAspect = false)
    {
        SpriteRenderer sr = GetComponent<SpriteRenderer>();
        transform.localScale = new Vector3(1, 1, 1);
        var width = sr.sprite.bounds.size.x;
        var height = sr.sprite.bounds.size.y;

        // orthographicSize is half the visible height in world units, so doubling it gives the
        // full height.
        var worldScreenHeight = Camera.main.orthographicSize * 2.0f;
        var worldScreenWidth = worldScreenHeight * Camera.main.aspect;

        Vector3 temp = new Vector3(1, 1, 1);
        if (keepAspect)
        {
            // Taking the larger ratio makes the sprite cover the view and crop one side; a 2×2
            // sprite on a 16×9 view gets both axes 8, overflowing the height.
            if (worldScreenWidth / width > worldScreenHeight / height)
            {
                temp.x = worldScreenWidth / width;
                temp.y = temp.x;
            }
            else
            {
                temp.y = worldScreenHeight / height;
                temp.x = temp.y;
            }
        }
        else
        {
            temp.x = worldScreenWidth / width;
            temp.y = worldScreenHeight / height;
        }
        transform.localScale = temp;
    }
}
