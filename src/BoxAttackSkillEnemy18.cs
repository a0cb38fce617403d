/*
 * Reacts to colliders entering an enemy skill's trigger box, playing the skill sound and possibly
 * ending the skill on its AiEnemy controller, but only for hits that pass every filter below.
 */
using UnityEngine;
using ELRERIA;

public class BoxAttackSkillEnemy18 : MonoBehaviour
{
	public AiEnemyRangeController AiEnemy;

	public AudioSEStruct AudioSkill;

	private void OnTriggerEnter2D(Collider2D collision)
	{
		if (collision.gameObject.tag.Equals("BoxAttack"))
		{
			return;
		}
		if (!collision.GetComponent<Health>())
		{
			return;
		}
		var collisionKindOfEnemy = collision.GetComponent<Character>()?.Data.KindOfEnemy;
		var currentKindOfEnemy = AiEnemy.Character.Data.KindOfEnemy;
		// A collider without a Character gives null here, so it is not skipped as the same kind of
		// enemy.
		if (collisionKindOfEnemy == currentKindOfEnemy || !AiEnemy.MultipleTargets.Contains(collision.transform))
		{
			return;
		}
		Singleton<SoundManager>.Instance.PlaySoundEffect(AudioSkill.Name, AudioSkill.Volume, AudioSkill.TimeDelay);
		if (!AiEnemy.IsDoingSkill)
		{
			AiEnemy.OnEndSkill();
		}
	}
}
