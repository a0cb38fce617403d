/*
 * Free reward options: whether a reward is free or needs a video, and reward steps numbered 0 to
 * 4.
 */
using UnityEngine;

public enum TypeGetFreeReward
{
    Free = 0,
    WatchVideo = 1
}

public enum StepFreeReward
{
    FreeChestOne = 0,
    FreeCoin = 1,
    FreeGem = 2,
    FreeChestSecond = 3,
    Done = 4
}
