/*
 * A one-shot popup that shows a received card with its count. Setup stores a close callback, fits
 * the canvas to the camera, fills the card and restarts the particle effect. Hide runs the
 * callback and then destroys the popup.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class OpenCardUI : MonoBehaviour
{
    public Button Exit;
    public Canvas canvas;
    public CardButtonController CardButton;
    public Action CloseAction;
    public TextMeshProUGUI Number;
    public ParticleSystem Effect;

    public void Setup(Action action, int number, int enemyLevel, int enemyId, int currentCard, int targetCard, int energy, IECharacterCard kindCard, IECharacterType characterType, IECharacterSubType characterSubType, bool isGameplan = true)
    {
        CloseAction = action;
        Config.UpdateCamera(canvas);
        // A count of 3, for example, displays as "x3".
        Number.text = "x" + number;
        CardButton.InitialCardDrag(enemyLevel, enemyId, currentCard, targetCard, energy, kindCard, characterType, characterSubType, isGameplan);
        Effect.gameObject.SetActive(true);
        Effect.Play();

    }
    public void Hide()
    {
        // The callback runs before the object is destroyed, while the popup still exists.
        CloseAction?.Invoke();
        Destroy(gameObject);
    }



}
