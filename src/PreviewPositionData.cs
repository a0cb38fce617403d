using UnityEngine;

/// <summary>Height and scale of each character in the card view's preview, in id order from id 1.</summary>
[CreateAssetMenu(fileName = "PreviewPositionData", menuName = "ConfigGamePlay/PreviewPositionData")]
public class PreviewPositionData : ScriptableObject
{
    public EnemyPreviewData[] EnemyPreviews;
}
