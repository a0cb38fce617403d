/*
 * Lets a designer pick one of a fixed set of punch-animation presets in the Unity inspector and
 * turn it into DOTween animation components on the same GameObject. Changing the template field
 * runs OnValueTemplateChanged. That method copies the preset's delays, durations, vibrato,
 * elasticity and punch vectors into the public fields and records which of the move, scale and
 * rotate channels the preset uses. Those channel flags drive the NaughtyAttributes ShowIf
 * conditions, which decide what the inspector shows. They also drive the Generate button, which
 * adds one DOTweenAnimation per enabled channel and fills it through AttachMove, AttachScale or
 * AttachRotate. Clear removes those components so Generate can be run again.
 */
using DG.Tweening;
using DG.Tweening.Core;
using NaughtyAttributes;
using UnityEngine;

public class AnimationTemplateController : MonoBehaviour
{
    /// <summary>
    /// Each value names a preset handled by a case in OnValueTemplateChanged. A value added here
    /// without a matching case leaves every field and channel flag as it was.
    /// </summary>
    public enum Template
    {
        PunchSlideSimpleLeftFast,
        PunchSlideSimpleRightFast,
        PunchSlideGrowLeft,
        PunchSlideGrowRight,
        PunchSlideFlopLeft,
        PunchSlideFlopRight,
        PunchOrganicBlowDown,
        PunchOrganicBlowLeft,
        PunchOrganicBlowRight,
        PunchOrganicBlowUp,
        PunchOrganicHeavyJumpDown,
        PunchOrganicHeavyJumpLeft,
        PunchOrganicHeavyJumpRight,
        PunchOrganicHeavyJumpUp,
        PunchOrganicJellyFast,
        PunchOrganicJellyNormal,
        PunchOrganicJellySlow,
        PunchOrganicJumpDown,
        PunchOrganicJumpLeft,
        PunchOrganicJumpRight,
        PunchOrganicJumpUp,
        PunchJumpBobDown,
        PunchJumpBobUp,
        PunchJumpClickIn,
        PunchJumpClickOut,
    }

    /// <summary>
    /// NaughtyAttributes calls OnValueTemplateChanged by name whenever this field is edited in the
    /// inspector. The initializer alone does not run it, so the default template's values are not
    /// applied until the field is changed.
    /// </summary>
    [OnValueChanged("OnValueTemplateChanged")]
    public Template template = Template.PunchSlideGrowLeft;
    
    /// <summary>
    /// Shown only while the selected template uses the move channel. Turning it on reveals the move
    /// tuning fields below, so preset values can be adjusted before Generate.
    /// </summary>
    [ShowIf("HasUsingMove")] public bool IsChangeValuePunchMove;
    
    /// <summary>
    /// Copied into the move tween's id by AttachMove, so other code can address that tween by this
    /// id.
    /// </summary>
    [ShowIf("HasUsingMove")]public string IdAnimationMove;
    
    /// <summary>
    /// The move tuning fields are filled by OnValueTemplateChanged and read by AttachMove. The
    /// inspector hides them unless IsChangeValuePunchMove is on, but they keep their values either
    /// way.
    /// </summary>
    [ShowIf("HasChangeValuePunchMove")]
    public float DelayPunchMove;
    [ShowIf("HasChangeValuePunchMove")]
    public float DurationPunchMove;
    [ShowIf("HasChangeValuePunchMove")]
    public Ease easePunchMove = Ease.InQuad;
    [ShowIf("HasChangeValuePunchMove")]
    public float VibratoPunchMove;
    [ShowIf("HasChangeValuePunchMove")]
    public float ElasticityPunchMove;
    /// <summary>
    /// Punch vector for the PunchPosition tween. Templates use ±40 or ±10 on a single axis for
    /// slides, blows and jumps, and ±30 on Y for bobs.
    /// </summary>
    [ShowIf("HasChangeValuePunchMove")]
    public Vector3 PunchPunchMove;
    
    /// <summary>
    /// Same pattern as the move block: visibility follows the scale channel flag, and the tuning
    /// fields below appear only when this toggle is on.
    /// </summary>
    [ShowIf("HasUsingScale")] public bool IsChangeValuePunchScale;
    [ShowIf("HasUsingScale")]public string IdAnimationScale;
    /// <summary>
    /// Read by AttachScale. Templates that do not use scale, such as the bob presets, leave these
    /// fields at whatever they held before.
    /// </summary>
    [ShowIf("HasChangeValuePunchScale")]
    public float DelayPunchScale;
    [ShowIf("HasChangeValuePunchScale")]
    public float DurationPunchScale;
    [ShowIf("HasChangeValuePunchScale")]
    public Ease easePunchScale = Ease.InQuad;
    [ShowIf("HasChangeValuePunchScale")]
    public float VibratoPunchScale;
    [ShowIf("HasChangeValuePunchScale")]
    public float ElasticityPunchScale;
    /// <summary>
    /// Punch vector for the PunchScale tween. The jelly presets use opposite signs on X and Y, for
    /// example (-0.1, 0.1, 0), so the two axes are punched in opposite directions.
    /// </summary>
    [ShowIf("HasChangeValuePunchScale")]
    public Vector3 PunchPunchScale;
    
    /// <summary>
    /// Only the two flop presets enable rotation, so these fields are hidden for every other
    /// template.
    /// </summary>
    [ShowIf("HasUsingRotate")] public bool IsChangeValuePunchRotate;
    [ShowIf("HasUsingRotate")]public string IdAnimationRotate;
    /// <summary>
    /// The rotate tuning values are set only by the flop presets, for example a punch of 30 on Y
    /// over 0.2 s with no delay. Other templates leave them untouched.
    /// </summary>
    [ShowIf("HasChangeValuePunchRotate")]
    public float DelayPunchRotate;
    [ShowIf("HasChangeValuePunchRotate")]
    public float DurationPunchRotate;
    [ShowIf("HasChangeValuePunchRotate")]
    public Ease easePunchRotate = Ease.InQuad;
    [ShowIf("HasChangeValuePunchRotate")]
    public float VibratoPunchRotate;
    [ShowIf("HasChangeValuePunchRotate")]
    public float ElasticityPunchRotate;
    [ShowIf("HasChangeValuePunchRotate")]
    public Vector3 PunchPunchRotate;
    
    /// <summary>
    /// Channel flags assigned only in OnValueTemplateChanged. Being private and not marked for
    /// serialization, they are not saved with the component, and Generate adds nothing while all
    /// three are false.
    /// </summary>
    bool IsMove;
    bool IsScale;
    bool IsRotate;

    /// <summary>
    /// These predicates are referenced by name strings in the ShowIf attributes above. Renaming one
    /// without updating its string breaks that inspector condition.
    /// </summary>
    protected bool HasChangeValuePunchMove()
    {
        return IsChangeValuePunchMove;
    }
    
    protected bool HasChangeValuePunchScale()
    {
        return IsChangeValuePunchScale;
    }
    
    protected bool HasChangeValuePunchRotate()
    {
        return IsChangeValuePunchRotate;
    }

    /// <summary>
    /// Reports the channel flags to ShowIf, so the inspector shows a channel's toggle and id field
    /// only when the current template uses that channel.
    /// </summary>
    protected bool HasUsingMove()
    {
        return IsMove;
    }
    
    protected bool HasUsingScale()
    {
        return IsScale;
    }
    
    protected bool HasUsingRotate()
    {
        return IsRotate;
    }

    /// <summary>
    /// Every case assigns all three channel flags but only the value fields of the channels it
    /// enables. Fields of disabled channels, the ease fields, the ids and the IsChangeValue toggles
    /// are never touched. Each template change overwrites any hand-tuned values for the enabled
    /// channels.
    /// </summary>
    private void OnValueTemplateChanged()
    {
        switch (template)
        {
            // The move runs from 0.1 s to 0.25 s and the scale punch from 0.05 s to 0.15 s, so the
            // scale punch finishes before the move ends.
            case Template.PunchSlideSimpleLeftFast:
                DelayPunchMove = 0.1f;
                DurationPunchMove = 0.15f;
                VibratoPunchMove = 12f;
                ElasticityPunchMove = 0.5f;
                PunchPunchMove = new Vector3(-40f,0f,0f);
                DelayPunchScale = 0.05f;
                DurationPunchScale = 0.1f;
                VibratoPunchScale = 16f;
                ElasticityPunchScale = 0.5f;
                PunchPunchScale =  new Vector3(-0.1f,0.1f,0f);
                IsMove = true;
                IsScale = true;
                IsRotate = false;
                break;
            case Template.PunchSlideSimpleRightFast:
                DelayPunchMove = 0.1f;
                DurationPunchMove = 0.15f;
                VibratoPunchMove = 12f;
                ElasticityPunchMove = 0.5f;
                PunchPunchMove = new Vector3(40f,0,0);
                DelayPunchScale = 0.05f;
                DurationPunchScale = 0.1f;
                VibratoPunchScale = 16f;
                ElasticityPunchScale = 0.5f;
                PunchPunchScale =  new Vector3(-0.1f,0.1f,0f);
                IsMove = true;
                IsScale = true;
                IsRotate = false;
                break;
            // Here the move runs from 0 to 0.4 s and the scale punch from 0.1 to 0.4 s, so both
            // channels finish together.
            case Template.PunchSlideGrowLeft:
                DelayPunchMove = 0f;
                DurationPunchMove = 0.4f;
                VibratoPunchMove = 8f;
                ElasticityPunchMove = 0.5f;
                PunchPunchMove = new Vector3(40f,0,0);
                DelayPunchScale = 0.1f;
                DurationPunchScale = 0.3f;
                VibratoPunchScale = 8f;
                ElasticityPunchScale = 0.5f;
                PunchPunchScale =  new Vector3(0f,0.4f,0f);
                IsMove = true;
                IsScale = true;
                IsRotate = false;
                break;
            case Template.PunchSlideGrowRight:
                DelayPunchMove = 0f;
                DurationPunchMove = 0.4f;
                VibratoPunchMove = 8f;
                ElasticityPunchMove = 0.5f;
                PunchPunchMove = new Vector3(-40f,0,0);
                DelayPunchScale = 0.1f;
                DurationPunchScale = 0.3f;
                VibratoPunchScale = 8f;
                ElasticityPunchScale = 0.5f;
                PunchPunchScale =  new Vector3(0f,0.4f,0f);
                IsMove = true;
                IsScale = true;
                IsRotate = false;
                break;
            // The flop presets are the only ones enabling all three channels. Rotation starts at 0
            // s, the move at 0.1 s and the scale at 0.15 s, ending at 0.2 s, 0.4 s and 0.3 s
            // respectively.
            case Template.PunchSlideFlopLeft:
                DelayPunchMove = 0.1f;
                DurationPunchMove = 0.3f;
                VibratoPunchMove = 8f;
                ElasticityPunchMove = 1f;
                PunchPunchMove = new Vector3(-40f,0,0);
                DelayPunchRotate = 0f;
                DurationPunchRotate = 0.2f;
                VibratoPunchRotate = 4f;
                ElasticityPunchRotate = 0.5f;
                PunchPunchRotate = new Vector3(0,30f,0f);
                DelayPunchScale = 0.15f;
                DurationPunchScale = 0.15f;
                VibratoPunchScale = 12f;
                ElasticityPunchScale = 1f;
                PunchPunchScale =  new Vector3(-0.4f,0.4f,0f);
                IsMove = true;
                IsScale = true;
                IsRotate = true;
                break;
            // Differs from the left flop only in the sign of the move punch; the rotation and
            // scale values are identical.
            case Template.PunchSlideFlopRight:
                DelayPunchMove = 0.1f;
                DurationPunchMove = 0.3f;
                VibratoPunchMove = 8f;
                ElasticityPunchMove = 1f;
                PunchPunchMove = new Vector3(40f,0,0);
                DelayPunchRotate = 0f;
                DurationPunchRotate = 0.2f;
                VibratoPunchRotate = 4f;
                ElasticityPunchRotate = 0.5f;
                PunchPunchRotate = new Vector3(0,30f,0f);
                DelayPunchScale = 0.15f;
                DurationPunchScale = 0.15f;
                VibratoPunchScale = 12f;
                ElasticityPunchScale = 1f;
                PunchPunchScale =  new Vector3(-0.4f,0.4f,0f);
                IsMove = true;
                IsScale = true;
                IsRotate = true;
                break;
            // The down and up blow presets share the scale punch (0.1, -0.2, 0) and differ only in
            // the sign of the Y move.
            case Template.PunchOrganicBlowDown:
                DelayPunchMove = 0f;
                DurationPunchMove = 0.3f;
                VibratoPunchMove = 12f;
                ElasticityPunchMove = 1f;
                PunchPunchMove = new Vector3(0,10f,0f);
                DelayPunchScale = 0.1f;
                DurationPunchScale = 0.2f;
                VibratoPunchScale = 8f;
                ElasticityPunchScale = 0.5f;
                PunchPunchScale =  new Vector3(0.1f,-0.2f,0f);
                IsMove = true;
                IsScale = true;
                IsRotate = false;
                break;
            // The left and right blow presets mirror each other: the X of the move punch and the X
            // of the scale punch both flip sign.
            case Template.PunchOrganicBlowLeft:
                DelayPunchMove = 0f;
                DurationPunchMove = 0.3f;
                VibratoPunchMove = 8f;
                ElasticityPunchMove = 1f;
                PunchPunchMove = new Vector3(-10f,0,0);
                DelayPunchScale = 0.1f;
                DurationPunchScale = 0.2f;
                VibratoPunchScale = 12f;
                ElasticityPunchScale = 0.5f;
                PunchPunchScale =  new Vector3(0.2f,0.1f,0f);
                IsMove = true;
                IsScale = true;
                IsRotate = false;
                break;
            case Template.PunchOrganicBlowRight:
                DelayPunchMove = 0f;
                DurationPunchMove = 0.3f;
                VibratoPunchMove = 8f;
                ElasticityPunchMove = 1f;
                PunchPunchMove = new Vector3(10f,0,0);
                DelayPunchScale = 0.1f;
                DurationPunchScale = 0.2f;
                VibratoPunchScale = 12f;
                ElasticityPunchScale = 0.5f;
                PunchPunchScale =  new Vector3(-0.2f,0.1f,0f);
                IsMove = true;
                IsScale = true;
                IsRotate = false;
                break;
            case Template.PunchOrganicBlowUp:
                DelayPunchMove = 0f;
                DurationPunchMove = 0.3f;
                VibratoPunchMove = 12f;
                ElasticityPunchMove = 1f;
                PunchPunchMove = new Vector3(0,-10f,0f);
                DelayPunchScale = 0.1f;
                DurationPunchScale = 0.2f;
                VibratoPunchScale = 8f;
                ElasticityPunchScale = 0.5f;
                PunchPunchScale =  new Vector3(0.1f,-0.2f,0f);
                IsMove = true;
                IsScale = true;
                IsRotate = false;
                break;
            // All four heavy-jump presets use the same scale punch (0.15, -0.3, 0) over 0.4 s and
            // change only the move direction.
            case Template.PunchOrganicHeavyJumpDown:
                DelayPunchMove = 0f;
                DurationPunchMove = 0.4f;
                VibratoPunchMove = 8f;
                ElasticityPunchMove = 0.5f;
                PunchPunchMove = new Vector3(0,-10f,0f);
                DelayPunchScale = 0f;
                DurationPunchScale = 0.4f;
                VibratoPunchScale = 12f;
                ElasticityPunchScale = 1f;
                PunchPunchScale =  new Vector3(0.15f,-0.3f,0f);
                IsMove = true;
                IsScale = true;
                IsRotate = false;
                break;
            case Template.PunchOrganicHeavyJumpLeft:
                DelayPunchMove = 0f;
                DurationPunchMove = 0.4f;
                VibratoPunchMove = 8f;
                ElasticityPunchMove = 0.5f;
                PunchPunchMove = new Vector3(-10f,0,0);
                DelayPunchScale = 0f;
                DurationPunchScale = 0.4f;
                VibratoPunchScale = 12f;
                ElasticityPunchScale = 1f;
                PunchPunchScale =  new Vector3(0.15f,-0.3f,0f);
                IsMove = true;
                IsScale = true;
                IsRotate = false;
                break;
            case Template.PunchOrganicHeavyJumpRight:
                DelayPunchMove = 0f;
                DurationPunchMove = 0.4f;
                VibratoPunchMove = 8f;
                ElasticityPunchMove = 0.5f;
                PunchPunchMove = new Vector3(10f,0,0);
                DelayPunchScale = 0f;
                DurationPunchScale = 0.4f;
                VibratoPunchScale = 12f;
                ElasticityPunchScale = 1f;
                PunchPunchScale =  new Vector3(0.15f,-0.3f,0f);
                IsMove = true;
                IsScale = true;
                IsRotate = false;
                break;
            case Template.PunchOrganicHeavyJumpUp:
                DelayPunchMove = 0f;
                DurationPunchMove = 0.4f;
                VibratoPunchMove = 8f;
                ElasticityPunchMove = 0.5f;
                PunchPunchMove = new Vector3(0,10f,0f);
                DelayPunchScale = 0f;
                DurationPunchScale = 0.4f;
                VibratoPunchScale = 12f;
                ElasticityPunchScale = 1f;
                PunchPunchScale =  new Vector3(0.15f,-0.3f,0f);
                IsMove = true;
                IsScale = true;
                IsRotate = false;
                break;
            // The jelly presets use scale only. The three speeds differ in duration (0.2, 0.4 and
            // 0.6 s), and the slow one also doubles the punch to (-0.2, 0.2, 0).
            case Template.PunchOrganicJellyFast:
                DelayPunchScale = 0f;
                DurationPunchScale = 0.2f;
                VibratoPunchScale = 16f;
                ElasticityPunchScale = 1f;
                PunchPunchScale =  new Vector3(-0.1f,0.1f,0f);
                // Setting IsMove to false hides the move fields, but their old values stay in
                // place.
                IsMove = false;
                IsScale = true;
                IsRotate = false;
                break;
            case Template.PunchOrganicJellyNormal:
                DelayPunchScale = 0f;
                DurationPunchScale = 0.4f;
                VibratoPunchScale = 16f;
                ElasticityPunchScale = 1f;
                PunchPunchScale =  new Vector3(-0.1f,0.1f,0f);
                IsMove = false;
                IsScale = true;
                IsRotate = false;
                break;
            case Template.PunchOrganicJellySlow:
                DelayPunchScale = 0f;
                DurationPunchScale = 0.6f;
                VibratoPunchScale = 16f;
                ElasticityPunchScale = 1f;
                PunchPunchScale =  new Vector3(-0.2f,0.2f,0f);
                IsMove = false;
                IsScale = true;
                IsRotate = false;
                break;
            // Compared with the heavy jumps, these move for 0.2 s with a vibrato of 4 and use a
            // smaller scale punch of (0.1, -0.2, 0).
            case Template.PunchOrganicJumpDown:
                DelayPunchMove = 0f;
                DurationPunchMove = 0.2f;
                VibratoPunchMove = 4f;
                ElasticityPunchMove = 0.5f;
                PunchPunchMove = new Vector3(0,-10f,0f);
                DelayPunchScale = 0f;
                DurationPunchScale = 0.4f;
                VibratoPunchScale = 12f;
                ElasticityPunchScale = 1f;
                PunchPunchScale =  new Vector3(0.1f,-0.2f,0f);
                IsMove = true;
                IsScale = true;
                IsRotate = false;
                break;
            case Template.PunchOrganicJumpLeft:
                DelayPunchMove = 0f;
                DurationPunchMove = 0.2f;
                VibratoPunchMove = 4f;
                ElasticityPunchMove = 0.5f;
                PunchPunchMove = new Vector3(-10f,0,0);
                DelayPunchScale = 0f;
                DurationPunchScale = 0.4f;
                VibratoPunchScale = 12f;
                ElasticityPunchScale = 1f;
                PunchPunchScale =  new Vector3(0.1f,-0.2f,0f);
                IsMove = true;
                IsScale = true;
                IsRotate = false;
                break;
            case Template.PunchOrganicJumpRight:
                DelayPunchMove = 0f;
                DurationPunchMove = 0.2f;
                VibratoPunchMove = 4f;
                ElasticityPunchMove = 0.5f;
                PunchPunchMove = new Vector3(10f,0,0);
                DelayPunchScale = 0f;
                DurationPunchScale = 0.4f;
                VibratoPunchScale = 12f;
                ElasticityPunchScale = 1f;
                PunchPunchScale =  new Vector3(0.1f,-0.2f,0f);
                IsMove = true;
                IsScale = true;
                IsRotate = false;
                break;
            case Template.PunchOrganicJumpUp:
                DelayPunchMove = 0f;
                DurationPunchMove = 0.2f;
                VibratoPunchMove = 4f;
                ElasticityPunchMove = 0.5f;
                PunchPunchMove = new Vector3(0,10f,0f);
                DelayPunchScale = 0f;
                DurationPunchScale = 0.4f;
                VibratoPunchScale = 12f;
                ElasticityPunchScale = 1f;
                PunchPunchScale =  new Vector3(0.1f,-0.2f,0f);
                IsMove = true;
                IsScale = true;
                IsRotate = false;
                break;
            // Move-only presets; the scale and rotate fields keep whatever earlier templates left
            // there.
            case Template.PunchJumpBobDown:
                DelayPunchMove = 0f;
                DurationPunchMove = 0.3f;
                VibratoPunchMove = 12f;
                ElasticityPunchMove = 0.5f;
                PunchPunchMove = new Vector3(0,-30f,0f);
                IsMove = true;
                IsScale = false;
                IsRotate = false;
                break;
            case Template.PunchJumpBobUp:
                DelayPunchMove = 0f;
                DurationPunchMove = 0.3f;
                VibratoPunchMove = 12f;
                ElasticityPunchMove = 0.5f;
                PunchPunchMove = new Vector3(0,30f,0f);
                IsMove = true;
                IsScale = false;
                IsRotate = false;
                break;
            // Click in and click out differ only in the sign of the scale punch, (-0.2, -0.2, 0)
            // versus (0.2, 0.2, 0). The scale starts at 0 s and the move follows at 0.1 s.
            case Template.PunchJumpClickIn:
                DelayPunchMove = 0.1f;
                DurationPunchMove = 0.3f;
                VibratoPunchMove = 12f;
                ElasticityPunchMove = 0.5f;
                PunchPunchMove = new Vector3(0,15f,0f);
                DelayPunchScale = 0f;
                DurationPunchScale = 0.3f;
                VibratoPunchScale = 8f;
                ElasticityPunchScale = 0.5f;
                PunchPunchScale =  new Vector3(-0.2f,-0.2f,0f);
                IsMove = true;
                IsScale = true;
                IsRotate = false;
                break;
            case Template.PunchJumpClickOut:
                DelayPunchMove = 0.1f;
                DurationPunchMove = 0.3f;
                VibratoPunchMove = 12f;
                ElasticityPunchMove = 0.5f;
                PunchPunchMove = new Vector3(0,15f,0f);
                DelayPunchScale = 0f;
                DurationPunchScale = 0.3f;
                VibratoPunchScale = 8f;
                ElasticityPunchScale = 0.5f;
                PunchPunchScale =  new Vector3(0.2f,0.2f,0f);
                IsMove = true;
                IsScale = true;
                IsRotate = false;
                break;
        }
    }
    
    /// <summary>
    /// NaughtyAttributes draws this method as an inspector button.
    /// </summary>
    [Button]
    public void Generate()
    {
        // Adds one DOTweenAnimation per enabled channel, in move, scale, rotate order. The
        // index-based assignment below assumes GetComponents returns them in the order they were
        // added.
        if (IsMove)
        {
            gameObject.AddComponent<DOTweenAnimation>();
        }
        if (IsScale)
        {
            gameObject.AddComponent<DOTweenAnimation>();
        }
        if (IsRotate)
        {
            gameObject.AddComponent<DOTweenAnimation>();
        }
        // Collects every DOTweenAnimation on the object, including any left from an earlier
        // Generate. The branches below match only when the count equals the number of enabled
        // channels, so with leftovers no component is configured and Clear has to be run first.
        var listDoTweens = gameObject.GetComponents<DOTweenAnimation>();
        // Example: PunchJumpBobUp enables only move, so exactly one component exists and this
        // first branch gives it the move settings.
        if (IsMove && listDoTweens.Length == 1)
        {
            AttachMove(listDoTweens[0]);
        }else  if (IsScale && listDoTweens.Length == 1)
        {
            AttachScale(listDoTweens[0]);
        }else  if (IsRotate && listDoTweens.Length == 1)
        {
            AttachRotate(listDoTweens[0]);
        }
        else  if (IsMove && IsScale && listDoTweens.Length == 2)
        {
            // The two-channel cases assign by position: the channel added first takes index 0.
            AttachMove(listDoTweens[0]);
            AttachScale(listDoTweens[1]);
        }else  if (IsMove && IsRotate && listDoTweens.Length == 2)
        {
            AttachMove(listDoTweens[0]);
            AttachRotate(listDoTweens[1]);
        }else  if (IsScale && IsRotate && listDoTweens.Length == 2)
        {
            AttachScale(listDoTweens[0]);
            AttachRotate(listDoTweens[1]);
        }
        else  if (IsMove && IsRotate && IsScale && listDoTweens.Length == 3)
        {
            // Only the flop templates reach this branch. Index 0 gets the move, 1 the scale and 2
            // the rotation, matching the order of the AddComponent calls above.
            AttachMove(listDoTweens[0]);
            AttachScale(listDoTweens[1]);
            AttachRotate(listDoTweens[2]);
        }
    }

    /// <summary>
    /// Another inspector button; run it before Generate to remove earlier components.
    /// </summary>
    [Button]
    public void Clear()
    {
        // The true argument includes inactive objects, so this removes DOTweenAnimation components
        // from this object and all its descendants, not only the ones Generate added.
        var allTweens = GetComponentsInChildren(typeof(DOTweenAnimation), true);
        foreach (var tween in allTweens)
        {
            // DestroyImmediate removes each component at once, so an edit-mode button click takes
            // effect without waiting for a frame.
            DestroyImmediate(tween);
        }
    }

    /// <summary>
    /// Writes the move channel fields into the given DOTweenAnimation as a single-loop
    /// PunchPosition tween.
    /// </summary>
    private void AttachMove(DOTweenAnimation dotween)
    {
        //Move
        dotween.animationType = DOTweenAnimationType.PunchPosition;
        dotween.delay = DelayPunchMove;
        dotween.duration = DurationPunchMove;
        dotween.easeType = easePunchMove;
        // One loop, and autoKill is false, so the tween is kept after it finishes and can be
        // replayed.
        dotween.loops = 1;
        dotween.id = IdAnimationMove;
        dotween.endValueV3 = PunchPunchMove;
        dotween.optionalInt0 = (int)VibratoPunchMove;
        dotween.optionalFloat0 = ElasticityPunchMove;
        dotween.optionalBool0 = false;
        // Only the move tween starts on its own. AttachScale and AttachRotate set autoPlay to
        // false, so those tweens must be played by other code.
        dotween.autoPlay = true;
        dotween.autoKill = false;
    }

    /// <summary>
    /// Same mapping as AttachMove, but for a PunchScale tween using the scale fields and id.
    /// </summary>
    private void AttachScale(DOTweenAnimation dotween)
    {
        dotween.animationType = DOTweenAnimationType.PunchScale;
        dotween.delay = DelayPunchScale;
        dotween.duration = DurationPunchScale;
        dotween.easeType = easePunchScale;
        dotween.loops = 1;
        dotween.id = IdAnimationScale;
        dotween.endValueV3 = PunchPunchScale;
        // Vibrato is truncated to int, so 16f becomes 16.
        dotween.optionalInt0 = (int)VibratoPunchScale;
        dotween.optionalFloat0 = ElasticityPunchScale;
        dotween.optionalBool0 = false;
        dotween.autoPlay = false;
        dotween.autoKill = false;
    }

    
    /// <summary>
    /// Same mapping for a PunchRotation tween. The rotate fields hold template values only after a
    /// flop preset has been selected.
    /// </summary>
    private void AttachRotate(DOTweenAnimation dotween)
    {
        //Rotate
        dotween.animationType = DOTweenAnimationType.PunchRotation;
        dotween.delay = DelayPunchRotate;
        dotween.duration = DurationPunchRotate;
        dotween.easeType = easePunchRotate;
        dotween.loops = 1;
        dotween.id = IdAnimationRotate;
        dotween.endValueV3 = PunchPunchRotate;
        dotween.optionalInt0 = (int)VibratoPunchRotate;
        dotween.optionalFloat0 = ElasticityPunchRotate;
        dotween.optionalBool0 = false;
        dotween.autoPlay = false;
        dotween.autoKill = false;
    }
}
