/*
 * Adds a lightning bolt effect to the inherited damage hit. The bolt points at the first target
 * and is turned off 0.7 seconds later.
 */
using MEC;
using UnityEngine;
using System;

public class AttackEnemy43Controller : AttackControllerCharacter
{
    public override void OnDamage(AiEnemyController aiEnemy)
    {
        base.OnDamage(aiEnemy);
        Lightning(aiEnemy);
    }
    public void Lightning(AiEnemyController aiEnemy)
    {
        // Any failure, such as an empty target list, is caught here, so the damage already dealt
        // by base.OnDamage still stands.
        try
        {
            if (aiEnemy.Character.CharacterUI.startLightning != null)
            {
                aiEnemy.Character.CharacterUI.startLightning.gameObject.SetActive(true);
                GetComponentInChildren<DigitalRuby.ThunderAndLightning.LightningBoltPrefabScript>().Destination = aiEnemy.MultipleTargets[0].GetComponent<CharacterUI>().endLightning.gameObject;
                Timing.CallDelayed(0.7f, () => {
                    TurnOffLightning(aiEnemy);
                });
            }
        }
        catch (Exception)
        {

        }

    }
    private void TurnOffLightning(AiEnemyController aiEnemy)
    {
        if (aiEnemy.Character.CharacterUI.startLightning != null)
        {
            GetComponentInChildren<DigitalRuby.ThunderAndLightning.LightningBoltPrefabScript>().Destination = null;
            // Deactivates the child named LightningBoltPrefab, not startLightning itself.
            transform.Find("LightningBoltPrefab").gameObject.SetActive(false);
        }
    }
}
