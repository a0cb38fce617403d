/*
 * Shows one chest animation from a list: ActiveChest hides them all and then shows the indexed
 * one, and OpenChest plays the open animation, passing false, on every chest still active.
 */
using System.Collections.Generic;
using UnityEngine;

public class ChestImageAnimationController : MonoBehaviour
{
    public List<ChestAnimationController> ListChestAnimations;

    public void ActiveChest(int index)
    {
        // Hiding all chests first leaves only the chosen index visible.
        DeActiveChest();
        ListChestAnimations[index].gameObject.SetActive(true);
    }

    public void OpenChest()
    {
        foreach (var chest in ListChestAnimations)
        {
            if (chest.gameObject.activeSelf)
            {
                chest.PlayOpen(false);
            }
        }
    }

    public void DeActiveChest()
    {
        foreach (var chest in ListChestAnimations)
        {
            chest.gameObject.SetActive(false);
        }
    }
}
