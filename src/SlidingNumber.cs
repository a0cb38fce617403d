/*
 * Counts a TextMeshPro number toward a target in fixed steps, one step per wait, by starting
 * SetupText again through MEC's Timing after each step. SetNum picks the step size and starts the
 * count.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using MEC;

public class SlidingNumber : MonoBehaviour
{

    [Range(0,1)]
    public float animationTime = 0.005f;
    public int valueRange = 20;
    private int seed = 5;
    private TextMeshProUGUI numberText;

    private int currentNum;
    
    public void SetNum(int desire_value, int current = 0)
    {

        numberText = GetComponent<TextMeshProUGUI>();
        currentNum = current;
        // The step is the distance split into valueRange parts with integer division. For example,
        // 0 to 100 gives 5, which is not above seed, so the step stays 5 and animationTime becomes
        // 0.04, giving 20 steps. 0 to 1000 gives 50 and leaves animationTime unchanged. A target
        // at or below the start gives 1 here, and SetupText then jumps straight to the target.
        int newValue = (desire_value - currentNum) / valueRange;
        if(newValue <= 0)
        {
            newValue = 1;
        }else if ((desire_value - currentNum) / valueRange <= seed)
        {
            newValue = seed;
            // This change to animationTime stays in effect for later calls.
            animationTime = 0.04f;
        }
        Timing.RunCoroutine(SetupText(desire_value, newValue).CancelWith(this.gameObject));

    }

    IEnumerator<float> SetupText(int des, int add)
    {
        if (currentNum == des)
        {
            yield return Timing.WaitForOneFrame;
        }
        else
        {
            currentNum += add;
            if (add > 0)
            {
                if (currentNum > des)
                {
                    currentNum = des;
                    numberText.text = currentNum.ToString("0");
                    yield return Timing.WaitForOneFrame;
                }
                else
                {
                    numberText.text = currentNum.ToString("0");
                    yield return Timing.WaitForSeconds(animationTime);
                    Timing.RunCoroutine(SetupText(des, add).CancelWith(this.gameObject));
                }
            }
            else
            {
                if (currentNum < des)
                {
                    currentNum = des;
                    numberText.text = currentNum.ToString("0");
                    yield return Timing.WaitForOneFrame;
                }
                else
                {
                    numberText.text = currentNum.ToString("0");
                    yield return Timing.WaitForSeconds(animationTime);
                    Timing.RunCoroutine(SetupText(des, add).CancelWith(this.gameObject));
                }
            }
        }
    }
}
