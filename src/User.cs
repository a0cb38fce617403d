using System;

/// <summary>
/// "user" of the login payload.
/// </summary>
[Serializable]
public class User
{
    public int id;
    public string sparkId;
    public string displayName;
}
