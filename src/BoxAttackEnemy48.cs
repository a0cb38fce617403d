/*
 * Trigger that ends the owner's attack on touching any object with Health, unless it is tagged
 * BoxAttack or has the same KindOfEnemy.
 */
using UnityEngine;

public class BoxAttackEnemy48 : MonoBehaviour
{
    public AiEnemyController aiEnemy;
    public AttackControllerCharacter attackCharacter;
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag.Equals("BoxAttack") ||
            !collision.GetComponent<Health>() ||
            collision.GetComponent<Character>()?.Data.KindOfEnemy == aiEnemy.Character.Data.KindOfEnemy)
        {
            return;
        }

        attackCharacter.OnEndAttack(aiEnemy);
    }
}
