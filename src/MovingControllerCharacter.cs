/*
 * Moves a character along local x each frame, at its data speed and direction scaled by a
 * coefficient, and starts the move sound once.
 */
using UnityEngine;

public class MovingControllerCharacter : CharaterAbility
{
    [SerializeField] private bool footStep = true;
    public bool isLoop;

    private float coefficientMoveSpeed = 1f;

    public float CoefficientMoveSpeed
    {
        get => coefficientMoveSpeed;
        set => coefficientMoveSpeed = value;
    }

    public bool FootStep
    {
        get => footStep;
        set => footStep = value;
    }

    public virtual void OnMove(AiEnemyController aiEnemy)
    {
        if (!FootStep)
        {
            return;
        }

        // The sound starts only on the first move after isLoop is false; isLoop is public so other
        // code can reset it.
        if (!isLoop)
        {
            isLoop = true;
            PlayAbilitySfx();
        }

        try
        {
            // Step = MoveSpeed × coefficient × direction × deltaTime, e.g. 2 × 1.5 × -1 × 0.02 =
            // -0.06.
            transform.localPosition += new Vector3(
                (float)aiEnemy.Character.Data.MoveSpeed * CoefficientMoveSpeed * (int)aiEnemy.Character.Data.Direction *
                Time.deltaTime, 0, 0);
        }
        catch
        {
            // ignored
        }
    }
}
