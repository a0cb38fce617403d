using System;

/// <summary>
/// The player's battle chat state (nothing is kept yet).
/// </summary>
[Serializable]
public class UserChat
{
}
