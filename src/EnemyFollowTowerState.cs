using UnityEngine;

/// <summary>
/// The look of a tower as it loses its crowns: UIGamePlayController plays a change clip and then
/// the idle clip of the new state, and turns on the damage effects at 70% and 40%. The clip names
/// are the tower skeleton's, set on the tower prefab.
/// </summary>
public class EnemyFollowTowerState : MonoBehaviour
{
    /// <summary>Change clips to the first and second damaged states.</summary>
    public string ChangeState1;
    public string ChangeState2;
    /// <summary>Idle clips: destroyed, first damaged state, second damaged state.</summary>
    public string IdleState0;
    public string IdleState1;
    public string IdleState2;
    public string DeadName = "40HP Dead";

    public GameObject Effect70Percent;
    public GameObject Effect40Percent;

    /// <summary>
    /// Plays changeName once, then loops idleName.
    /// </summary>
    public void ChangeState(string changeName, string idleName)
    {
        GetComponent<AnimationController>().PlayAnimationWithName(changeName, false, idleName, true);
    }

    public void ActiveEffect70Percent()
    {
        Effect70Percent.SetActive(true);
    }

    public void ActiveEffect40Percent()
    {
        Effect40Percent.SetActive(true);
    }
}
