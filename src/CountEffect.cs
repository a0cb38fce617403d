/*
 * Empty component: Start and Update do nothing, and CountTo only waits one MEC frame without using
 * its target.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using MEC;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class CountEffect : MonoBehaviour {

    void Start () 
    {
        
	}
	
	void Update() 
    {
           
	}
    IEnumerator<float> CountTo(int target)
    {
        yield return Timing.WaitForOneFrame;
    }
    
}
