using Minevik;
using UnityEngine;

/// <summary>
/// The in-battle emote picker. Each button sends the emote in the same slot of the player's emote
/// deck through GamePlayDataController.RequestMessage and closes the popup; slots past the deck are
/// hidden.
/// </summary>
public class ChatPopUp : Singleton<ChatPopUp>
{
    [SerializeField]
    private BaseButton[] emoteButtons;
    [SerializeField]
    private BaseButton closeButton;

    private void Start()
    {
        var deck = UserDatabaseController.GetEmoteDeck();
        for (int i = 0; i < emoteButtons.Length; i++)
        {
            if (i >= deck.Count)
            {
                emoteButtons[i].gameObject.SetActive(false);
                continue;
            }
            var emote = deck[i];
            emoteButtons[i].TaskClick += () => Send(emote.packId, emote.emotionId);
        }
        closeButton.TaskClick += Close;
    }

    private void Send(int packId, int emoteId)
    {
        GamePlayDataController.Instance.RequestMessage(packId, emoteId);
        Close();
    }

    private void Close()
    {
        Destroy(gameObject);
    }
}
