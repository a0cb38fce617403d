/*
 * Shows one enemy in a preview slot. It loads the enemy's Spine skeleton data by id, then
 * positions and scales it from a per-enemy table and picks which animation to loop. The table is
 * indexed by enemyId - 1, so ids start at 1. For some enemies a delayed call returns to idle after
 * one pass of the animation.
 */
using MEC;
using Spine.Unity;
using UnityEngine;

public class EnemyPreview : MonoBehaviour
{
    public AnimationController AnimationControl;
    public SkeletonAnimation EnemySkeleton;
    public PreviewPositionData PositionData;
    public Transform Position;
    public void PreviewEnemy(int enemyId)
    {
        EnemySkeleton.skeletonDataAsset = SkeletonCharacterManager.Instance.SkeletonData.GetSkeletonDataWithIdEnemy(enemyId);
        EnemySkeleton.Initialize(true);
        
        AnimationControl.InitAnimation();
        // X comes from the Position transform and Y from the enemy's HeightFix; for example, id 3
        // reads EnemyPreviews[2].
        EnemySkeleton.transform.position = new Vector3(Position.position.x, PositionData.EnemyPreviews[enemyId - 1].HeightFix, 0);
        EnemySkeleton.transform.localScale =PositionData.EnemyPreviews[enemyId - 1].Scale;
        EnemySkeleton.gameObject.SetActive(true);
        FirtViewAttack(enemyId, "Attack");
        
    }

    public void DisActive()
    {
        EnemySkeleton.gameObject.SetActive(false);
    }



    public void FirtViewAttack(int enemyId, string attackName = "Attack")
    {
        // Ids 11, 26, 27, 25, 17 and 19 use fixed animation names. Any other id plays attackName
        // only if the skeleton has that animation; otherwise no animation name is set here.
        switch (enemyId)
        {
            case 11:
            case 26:
            case 27:
                EnemySkeleton.loop = true;
                EnemySkeleton.AnimationName = "animation";
                break;
            case 17:
                EnemySkeleton.loop = true;
                EnemySkeleton.AnimationName = "Spells";
                Timing.CallDelayed(AnimationControl.GetDurationAnimation("Spells"), () =>
                {
                    AnimationControl.PlayIdle();
                });
                break;
            case 25:
                EnemySkeleton.loop = true;
                EnemySkeleton.AnimationName = "Spells";
                break;
            case 19:
                EnemySkeleton.loop = true;
                EnemySkeleton.AnimationName = "Move";
                break;
            default:
                if (AnimationControl.CheckExistAniamtion(attackName))
                {
                    EnemySkeleton.loop = true;
                    EnemySkeleton.AnimationName = attackName;
                    Timing.CallDelayed(AnimationControl.GetDurationAnimation(attackName), () =>
                    {
                        AnimationControl.PlayIdle();
                    });
                }
                break;
        }
        
    }
}

/// <summary>
/// Per-enemy preview scale and vertical position, read by PreviewEnemy.
/// </summary>
[System.Serializable]
public class EnemyPreviewData
{
    public Vector3 Scale;
    public float HeightFix;

}
