/*
 * Builds one emote button under RootFindEmoteController for each entry from
 * UserDatabaseController.GetEmoteNotFounds(), then fills the buttons in the same order. Init
 * clears the old children, creates the buttons and refreshes the grid and root layouts.
 * Initialization calls Init before filling, so the button array and the data list have the same
 * length. Awake is overridden with an empty body, so the base Awake does not run.
 */
using UnityEngine;

public class EmoteNotFoundController : EmoteController
{
    protected override void Awake()
    {

    }
    public override void Init()
    {
        UltiGenerics.RemoveChildOfTransform(RootFindEmoteController);
        Count = UserDatabaseController.GetEmoteNotFounds().Count;
        EmoteButtons = new EmoteButtonController[Count];
        for (int i = 0; i < Count; i++)
        {
            EmoteButtons[i] = Instantiate(EmotePrefabs, Vector3.zero, Quaternion.identity);
            EmoteButtons[i].transform.SetParent(RootFindEmoteController, false);
        }
        Singleton<GuiMenuController>.Instance.EmoteUI.GridRefresh.Refresh();
        Singleton<GuiMenuController>.Instance.EmoteUI.RootRefresh.Refresh();
    }

    public override void Initialization()
    {
        Init();
        int i = 0;
        foreach (EmoteData item in UserDatabaseController.GetEmoteNotFounds())
        {
            // The lock sprite is looked up at emotionId - 1, so emotion ids are taken to start at
            // 1.
            EmoteButtons[i].InitEmote(item.emotionId, item.packId, true, Singleton<CharacterAssets>.Instance.EmoteSpriteLockData.Data[item.emotionId - 1]);
            i++;
        }
    }
}
