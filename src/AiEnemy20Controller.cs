/*
 * Reduces the candidates gathered by GetMultipleTargets to one target: they are sorted by x
 * descending, then by GenID, towers are removed if more than one candidate remains, and the Player
 * side keeps the first entry while the other side keeps the last.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class AiEnemy20Controller : AiEnemyController
{
    protected override void GetTarget(IECharacterLand[] characterTargetAttacks, ref List<Transform> targets, KindOfEnemy kindOfEnemy)
    {
        GetMultipleTargets(characterTargetAttacks, ref targets, kindOfEnemy);

        targets = targets.Select(thing => thing).OrderByDescending(x => x.position.x)
                        .ThenBy(y => y.GetComponent<Character>().GenID).ToList();


        if (targets.Count == 0)
        {
            return;
        }

        Transform targetTemp = null;
        // With a single candidate nothing is removed, so a lone tower stays the target.
        if (targets.Count > 1)
        {
            var towerList = targets.Select(x => x.transform).Where(t => t.gameObject.tag == "Tower").ToList();

            var towerListCount = towerList.Count;
            if (towerListCount > 0)
            {
                for (int i = 0; i < towerListCount; i++)
                {
                    targets.Remove(towerList[i]);
                }
            }
        }



        // Example: candidates at x 9, 5, 2 after sorting; the Player side takes 9, the other side
        // takes 2.
        if (KindOfEnemy.Player == kindOfEnemy)
        {
            targetTemp = targets.First();
            targets.Clear();
        }
        else
        {
            targetTemp = targets.Last();
            targets.Clear();
        }

        if (targetTemp != null)
        {
            targets.Add(targetTemp);
        }
    }
}
