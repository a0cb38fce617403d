using Spine.Unity;
using UnityEngine;

/// <summary>
/// Spine data per id (characters, or emotes), in id order from id 1.
/// </summary>
[CreateAssetMenu(fileName = "SkeletonCharacterData", menuName = "ConfigGamePlay/SkeletonCharacterData", order = 2)]
public class SkeletonCharacterData : ScriptableObject
{
    public SkeletonDataAsset[] Data;

    public SkeletonDataAsset GetSkeletonDataWithIdEnemy(int idEnemy)
    {
        return Data[idEnemy - 1];
    }
}
