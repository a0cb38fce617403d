/*
 * Sets up a use button and an icon preview. Clearing TaskClick first means only the latest
 * actionUse runs when the button is clicked.
 */
using System;
using Minevik;
using UnityEngine;

public class EmoteSelectData : MonoBehaviour
{
    public BaseButton ButtonUse;
    public EmoteButtonController EmoteData;

    public void Setup(Action actionUse, Sprite icon)
    {
        ButtonUse.TaskClick = null;
        ButtonUse.TaskClick += actionUse;
        this.EmoteData.Icon.sprite = icon;
    }
}
