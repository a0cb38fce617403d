/*
 * Forwards clicks on its button to the battle deck controller with this button's id, and switches
 * between showing the lock object and showing the image.
 */
using UnityEngine;
using UnityEngine.UI;

using Minevik;

public class BattleSelectButton : MonoBehaviour
{

    public GameObject Lock;
    public int ButtonId;

    [SerializeField] private Image image;
    [SerializeField] private BaseButton Button;

    private void Start()
    {
        // Subscribed in Start, so the forwarding begins only once this component has started.
        Button.TaskClick += TaskOnClick;
    }

    private void TaskOnClick()
    {
        Singleton<GuiMenuController>.Instance.CardUI.BattleDeckController.OnButtonClick(ButtonId);
    }

    public void SpriteOff()
    {
        Lock.SetActive(false);
        image.enabled = true;
    }

    public void SpriteOn()
    {
        Lock.SetActive(true);
        image.enabled = false;
    }
}
