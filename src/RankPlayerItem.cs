using Minevik;
using TMPro;
using UnityEngine;

/// <summary>One player in the rank screen; tapping it asks the server for the player's profile.</summary>
public class RankPlayerItem : MonoBehaviour
{
    public TextMeshProUGUI RankText;
    public TextMeshProUGUI NameText;
    public TextMeshProUGUI ScoreText;
    public BaseButton Button;

    public void Setup(PlayerRank player)
    {
        RankText.text = player.rank.ToString();
        NameText.text = player.member;
        ScoreText.text = player.score.ToString();
        Button.TaskClick = () => ClientRequest.GetDataOtherUser(player.userId);
    }
}
