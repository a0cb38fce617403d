using System;

/// <summary>
/// "free_reward" of the login payload: time (ms since 1970) the current round started and the
/// step reached in it.
/// </summary>
[Serializable]
public class FreeReward
{
    public long time;
    public int state;
}
