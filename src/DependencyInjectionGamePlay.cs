/*
 * Holds shared gameplay assets in one ScriptableObject reached through its singleton base: health
 * bar and deploy clock prefabs, phase, notification and countdown sounds, damage text and crown
 * prefabs, a card cooldown sprite and an opponent fade wait time.
 */
using UnityEngine;
using ELRERIA;

[CreateAssetMenu(fileName = "DependencyInjectionGamePlay", menuName = "ConfigGamePlay/DependencyInjectionGamePlay", order = 1)]

public class DependencyInjectionGameplay : SingletonScriptableObject<DependencyInjectionGameplay>
{
    public ProgressBar HealthBarPrefab;
    public SpineEventHandlerDeployClock DeployClockPrefab;
    public AudioSEStruct AudioPhaseOne;
    public AudioSEStruct AudioPhaseTwo;
    public AudioSEStruct AudioPhaseThree;
    public AudioSEStruct AudioNotificationDoubleEnergy;
    public AudioSEStruct AudioNotificationMatchOver;
    public AudioSEStruct AudioTenCountDown;
    public GameObject DamageText;
    public GameObject CrownPrefab;
    public float TimeFadeWaitOpponent;

    public Sprite CooldownCardSprite;
}
