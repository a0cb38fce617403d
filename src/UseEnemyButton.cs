/// <summary>
/// Handles the use button of the card view. A tap that is neither suppressed nor a drag only
/// registers UseCardInInformation on TaskClick and ExitViewCard on TaskCLickComplete, and these run
/// when those events are raised. SetUp sets IsCanUse and the sprite from whether the card is
/// already in the current deck; while IsCanUse is false both handlers do nothing.
/// </summary>
public class UseEnemyButton : SelectItemController
{
    [UnityEngine.SerializeField]
    private UnityEngine.UI.Image buttonImage;
    /// <summary>
    /// True by default, so until SetUp runs both handlers act on a tap.
    /// </summary>
    bool isCanUse = true;
    public bool IsCanUse { get => isCanUse; set => isCanUse = value; }
    public override void TaskOnClick()
    {
        if (SkipTaskOnClickMethod)
            return;

        if (CheckingTouch && TempGesture != null && (System.Math.Abs(TempGesture.GetTouchToWorldPoint(100).x - PositionOnTouch.x) > 1 || System.Math.Abs(TempGesture.GetTouchToWorldPoint(100).y - PositionOnTouch.y) > 1))
        {
            IsSkipPlaySound = true;
            return;
        }

        // The handlers are removed before being added on every accepted tap, so each is
        // registered only once.
        TaskClick -= UseCardInInformation;
        TaskClick += UseCardInInformation;
        TaskCLickComplete -= ExitViewCard;
        TaskCLickComplete += ExitViewCard;
    }

    private void ExitViewCard()
    {
        if (IsCanUse)
            Singleton<GuiMenuController>.Instance.ViewCardUI.Exit();
    }

    public void UseCardInInformation()
    {
        if (!IsCanUse)
        {
            return;
        }

        ViewCardController view = Singleton<GuiMenuController>.Instance.ViewCardUI;

        // The view is disabled before CardUI starts the swap, which receives the view's level, id,
        // card counts and kinds plus the mana and subtype looked up in Gamemanager's Enemydata for
        // the same id.
        view.UnEnable();

        Singleton<GuiMenuController>.Instance.CardUI.SetupSwapUseCard(view.Level, view.EnemyId, view.CurrentCard, view.TargetCard, Singleton<Gamemanager>.Instance.Enemydata[view.EnemyId].Mana, view.KindCard, view.CharacterType, Singleton<Gamemanager>.Instance.Enemydata[view.EnemyId].CharacterSubType);
    }


    /// <summary>
    /// The sprite set needs at least two entries: entry 1 is shown when the card is already in the
    /// current deck and use is blocked, entry 0 otherwise.
    /// </summary>
    public void SetUp(SpriteData sprite, int enemyId = -1)
    {
        if (UserDatabaseController.IsCardInDeck(UserDatabaseController.GetCurrentDeckID(), enemyId))
        {
            buttonImage.sprite = sprite.Data[1];
            IsCanUse = false;
        }
        else
        {
            buttonImage.sprite = sprite.Data[0];
            IsCanUse = true;
        }
    }
}
