/*
 * A scene singleton holding one SkeletonCharacterData reference for other code to read.
 */
using UnityEngine;


public class SkeletonCharacterManager : Singleton<SkeletonCharacterManager>
{
    #region Fields

    public SkeletonCharacterData SkeletonData;
    #endregion



}
