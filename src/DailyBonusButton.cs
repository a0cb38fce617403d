/*
 * Every tap shows the coming-soon popup, with no guards first.
 */
using Minevik;
using UnityEngine;
using UnityEngine.UI;

public class DailyBonusButton : BaseButton
{
    public override void TaskOnClick()
    {
       PopupImagniationController.Instance.CommingSoon();
    }
}
