using UnityEngine;

/// <summary>The rows of the rank screen, one per player of the page received.</summary>
public class RankPlayerController : MonoBehaviour
{
    public Transform Content;
    public RankPlayerItem ItemPrefab;

    public void Reload(PlayerRank[] players)
    {
        UltiGenerics.RemoveChildOfTransform(Content);
        foreach (PlayerRank player in players)
        {
            Instantiate(ItemPrefab, Content, false).Setup(player);
        }
    }
}
