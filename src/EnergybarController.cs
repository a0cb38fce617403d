/*
 * Drives the player's energy bar UI from the EnergyPlayer values held by Gamemanager. Start lays
 * out the unit icons and fill from the current count, and EnergyStart subscribes a per-frame tick
 * that slides the fill right and adds one unit each time the scaled timer reaches
 * TimeChargeOneEnergy. The same tick charges EnergyEnemy on its own timer, with no UI.
 * DecreaseEnergy spends units by hiding icons, moving the fill left and animating the number,
 * while InitEnergyControl sets an exact count and restarts the tick. When the player bar is full,
 * a floating image starts after TimeDelayFloating seconds, and spending or resetting stops it.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using MEC;
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UniRx;

public class EnergybarController : MonoBehaviour
{
    public RectTransform EnergyForceBackground;
    /// <summary>
    /// EnergyForce slides horizontally inside EnergyForceBackground; a local x of zero is the full
    /// position, and each missing unit shifts it left by one unit's share of the background width.
    /// </summary>
    public RectTransform EnergyForce;
    public TextMeshProUGUI NumberEnergy;
    [NaughtyAttributes.BoxGroup("")]
    [SerializeField]
    private GameObject energyDecreaseprefab;
    /// <summary>
    /// One object per energy unit, with index i active when unit i+1 is owned. The tick activates
    /// index CurrentEnergy while below max, so the array needs at least MaxEnergy entries.
    /// </summary>
    public GameObject[] EnergyArray;

    [SerializeField]
    private AudioSEStruct Audio;
    /// <summary>
    /// Scaled seconds accumulated toward the next player unit; the tick subtracts one charge time
    /// instead of zeroing it, so leftover time carries over.
    /// </summary>
    private float _count;
    public FloatingImage Floating;
    public float TimeDelayFloating = 1;
    public bool AllowFloating;
    private Vector3 _increase;
    private float _maxValue, _minvalue;
    private float _countOfEnemy;
    CoroutineHandle CoHandle;
    /// <summary>
    /// Set while a delayed floating start is pending or playing, so repeated ticks at full energy
    /// start only one coroutine until DecreaseEnergy or InitEnergyControl clears it.
    /// </summary>
    bool IsFloating;
    SlidingNumber numberEnergySliding;

    void Start()
    {
        numberEnergySliding = NumberEnergy.GetComponent<SlidingNumber>();
        NumberEnergy.text = Singleton<Gamemanager>.Instance.EnergyPlayer.CurrentEnergy + "";
        for (int i = 0; i < Singleton<Gamemanager>.Instance.EnergyPlayer.CurrentEnergy; i++)
        {
            EnergyArray[i].gameObject.SetActive(true);
        }
        for (int i = (int)Singleton<Gamemanager>.Instance.EnergyPlayer.CurrentEnergy; i < EnergyArray.Length; i++)
        {
            EnergyArray[i].gameObject.SetActive(false);
        }
        _maxValue = EnergyForceBackground.localPosition.x;
        _minvalue = EnergyForceBackground.localPosition.x - EnergyForceBackground.rect.width;
        // One unit's width on the bar, for example 400 / 8 = 50 when MaxEnergy is 8.
        _increase = new Vector3(EnergyForceBackground.rect.width / Singleton<Gamemanager>.Instance.EnergyPlayer.MaxEnergy, 0, 0);
        // This shifts the fill left by the missing share of the full bar. For example, 3 of 8
        // energy on a 400-wide bar moves it (8-3)/8*400 = 250 left.
        var distance = (float)(Singleton<Gamemanager>.Instance.EnergyPlayer.MaxEnergy - Singleton<Gamemanager>.Instance.EnergyPlayer.CurrentEnergy) / Singleton<Gamemanager>.Instance.EnergyPlayer.MaxEnergy;
        var deltaPos = new Vector3(distance * EnergyForceBackground.rect.width, 0, 0);
        EnergyForce.localPosition -= deltaPos;

    }

    /// <summary>
    /// Holds the per-frame subscription; EnergyStart disposes the previous one first so repeated
    /// calls never stack two ticks.
    /// </summary>
    IDisposable dispose;
    public void EnergyStart()
    {
        _count = 0;
        dispose?.Dispose();
        dispose = Observable.EveryUpdate().Subscribe(_ => { MyUpdateEnergy(); }).AddTo(gameObject);
    }

    private void MyUpdateEnergy()
    {
        // While paused, neither the player timer nor the enemy timer advances.
        if (StaticDatagame.IsPause)
            return;

        if (_count < Singleton<Gamemanager>.Instance.EnergyPlayer.TimeChargeOneEnergy)
        {
            if (Singleton<Gamemanager>.Instance.EnergyPlayer.CurrentEnergy == Singleton<Gamemanager>.Instance.EnergyPlayer.MaxEnergy)
            {
                RunFloating();
            }
            else
            {
                _count += StaticDatagame.GetScaleTime() * Time.deltaTime;
                try
                {
                    // Each frame adds a slice of one unit's width, so over TimeChargeOneEnergy
                    // seconds the slices sum to one _increase. With a 2 second charge and 50 per
                    // unit, the fill moves 25 per second.
                    EnergyForce.localPosition += _increase * StaticDatagame.GetScaleTime() * Time.deltaTime / Singleton<Gamemanager>.Instance.EnergyPlayer.TimeChargeOneEnergy;
                }
                catch (Exception) { }
            }
        }
        else
        {
            if (Singleton<Gamemanager>.Instance.EnergyPlayer.CurrentEnergy == Singleton<Gamemanager>.Instance.EnergyPlayer.MaxEnergy)
            {
                // Snaps to zero, the full position that InitEnergyControl also computes at max
                // (-width + width/max*max).
                EnergyForce.localPosition = Vector2.zero;
                RunFloating();
            }
            else
            {
                // The icon at the old count is the one for the unit being gained, so it is
                // activated before the increment, and the number slides from the old count to the
                // new one.
                EnergyArray[(int)Singleton<Gamemanager>.Instance.EnergyPlayer.CurrentEnergy].SetActive(true);
                Singleton<Gamemanager>.Instance.EnergyPlayer.CurrentEnergy++;
                UpdateNumberDisplay((int)Singleton<Gamemanager>.Instance.EnergyPlayer.CurrentEnergy, (int)(Singleton<Gamemanager>.Instance.EnergyPlayer.CurrentEnergy - 1));
                Singleton<GuiLevelController>.Instance.EnemyButtonControllerSixMode.UpdateEnemyButton();
                Singleton<ELRERIA.SoundManager>.Instance.PlaySoundEffect(Audio.Name, Audio.Volume, Audio.TimeDelay);
            }
            _count -= Singleton<Gamemanager>.Instance.EnergyPlayer.TimeChargeOneEnergy;
        }

        // The enemy timer stops at max; any time already at or past one charge is used up without
        // adding energy.
        if (_countOfEnemy < Singleton<Gamemanager>.Instance.EnergyEnemy.TimeChargeOneEnergy)
        {
            if (Singleton<Gamemanager>.Instance.EnergyEnemy.CurrentEnergy != Singleton<Gamemanager>.Instance.EnergyEnemy.MaxEnergy)
            {
                _countOfEnemy += StaticDatagame.GetScaleTime() * Time.deltaTime;
            }
        }
        else
        {
            if (Singleton<Gamemanager>.Instance.EnergyEnemy.CurrentEnergy != Singleton<Gamemanager>.Instance.EnergyEnemy.MaxEnergy)
            {
                Singleton<Gamemanager>.Instance.EnergyEnemy.CurrentEnergy++;
            }
            _countOfEnemy -= Singleton<Gamemanager>.Instance.EnergyEnemy.TimeChargeOneEnergy;
        }
    }

    private void RunFloating()
    {
        if (!IsFloating && AllowFloating)
        {
            IsFloating = true;
            CoHandle =
                Timing.RunCoroutine(WaitForStartFloating().CancelWith(gameObject), StaticDatagame.GetTagFloatingEnergybar());
        }

    }
    /// <summary>
    /// Moves the fill left by point/MaxEnergy of the width and lowers CurrentEnergy by the same
    /// amount; spending 2 of 8 on a 400-wide bar moves it 100.
    /// </summary>
    private Vector3 DistanceDecrease(float point)
    {
        var deltaPos = new Vector3(point / Singleton<Gamemanager>.Instance.EnergyPlayer.MaxEnergy * EnergyForceBackground.rect.width, 0, 0);
        EnergyForce.localPosition -= deltaPos;
        Singleton<Gamemanager>.Instance.EnergyPlayer.CurrentEnergy -= (int)point;
        return deltaPos;
    }

    /// <summary>
    /// Hides icons from CurrentEnergy - point up to CurrentEnergy - 1, so it must run while
    /// CurrentEnergy still holds the old count. Spending 2 from 5 hides indices 3 and 4.
    /// </summary>
    private void Disable(int point)
    {
        for (int i = (int)Singleton<Gamemanager>.Instance.EnergyPlayer.CurrentEnergy - point; i < (int)Singleton<Gamemanager>.Instance.EnergyPlayer.CurrentEnergy; i++)
        {
            EnergyArray[i].SetActive(false);
        }
    }
    public void DecreaseEnergy(float point)
    {
        // Spawns a "-N" popup beside the energy number.
        if (energyDecreaseprefab != null)
        {
            GameObject go = Instantiate(energyDecreaseprefab);
            go.transform.SetParent(NumberEnergy.transform.parent, false);
            go.GetComponentInChildren<TextMeshProUGUI>().text = "-" + point + "";
        }
        // The bar is no longer full, so any pending or playing float is stopped.
        if (AllowFloating)
        {
            Floating.Stop();
            Timing.KillCoroutines(CoHandle);
            IsFloating = false;
        }
        // Disable must come before DistanceDecrease, because DistanceDecrease lowers
        // CurrentEnergy, which Disable reads.
        Disable((int)point);
        DistanceDecrease(point);
        UpdateNumberDisplay((int)Singleton<Gamemanager>.Instance.EnergyPlayer.CurrentEnergy, (int)Singleton<Gamemanager>.Instance.EnergyPlayer.CurrentEnergy + (int)point);
    }
    /// <summary>
    /// Animates the displayed number from init to des.
    /// </summary>
    public void UpdateNumberDisplay(int des, int init)
    {
        numberEnergySliding.SetNum(des, init);
    }
    public IEnumerator<float> WaitForStartFloating()
    {
        yield return Timing.WaitForSeconds(TimeDelayFloating);
        // Checked again because AllowFloating may change during the wait.
        if (AllowFloating)
        {
            Floating.Play();
        }
    }
    public void InitEnergyControl(int numberEnergy)
    {
        Floating.Stop();
        Timing.KillCoroutines(CoHandle);
        IsFloating = false;
        // Counts above MaxEnergy are clamped.
        if (numberEnergy > Singleton<Gamemanager>.Instance.EnergyPlayer.MaxEnergy)
        {
            numberEnergy = (int)Singleton<Gamemanager>.Instance.EnergyPlayer.MaxEnergy;
        }
        Singleton<Gamemanager>.Instance.EnergyPlayer.CurrentEnergy = numberEnergy;
        NumberEnergy.text = Singleton<Gamemanager>.Instance.EnergyPlayer.CurrentEnergy + "";
        for (int i = 0; i < (int)Singleton<Gamemanager>.Instance.EnergyPlayer.CurrentEnergy; i++)
        {
            EnergyArray[i].gameObject.SetActive(true);
        }
        for (int i = (int)Singleton<Gamemanager>.Instance.EnergyPlayer.CurrentEnergy; i < EnergyArray.Length; i++)
        {
            EnergyArray[i].gameObject.SetActive(false);
        }
        float width = EnergyForceBackground.rect.width;
        // Places the fill absolutely, dropping any partial charge progress. For example, width
        // 400, max 8 and 3 units gives x = -250, matching Start's offset.
        EnergyForce.localPosition = new Vector3(-width + (width / Singleton<Gamemanager>.Instance.EnergyPlayer.MaxEnergy) * numberEnergy, 0, 0);
        // Resets the player timer to zero; the enemy timer keeps its value.
        EnergyStart();
        Singleton<GuiLevelController>.Instance.EnemyButtonControllerSixMode.UpdateEnemyButton();
    }
}

/// <summary>
/// Plain holder for one side's energy numbers. The last constructor argument becomes
/// TimeChargeOneEnergy, and SpeedChargeEnergy is not read in this code.
/// </summary>
public class Energy
{
    public ObscuredInt MaxEnergy;
    public ObscuredInt CurrentEnergy;
    public ObscuredFloat SpeedChargeEnergy;
    public ObscuredFloat TimeChargeOneEnergy;
    public Energy(ObscuredInt maxEnergy, ObscuredInt currentEnergy, ObscuredFloat speedChargeEnergy, ObscuredFloat timeHaveOneEnergy)
    {
        MaxEnergy = maxEnergy;
        CurrentEnergy = currentEnergy;
        SpeedChargeEnergy = speedChargeEnergy;
        TimeChargeOneEnergy = timeHaveOneEnergy;
    }
}
