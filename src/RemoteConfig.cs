using System;

/// <summary>
/// "remote_config_2" of the login payload (also sent by the maintenance notice). VERSION_ACTIVE is
/// a '#'-separated list of active app versions; MAINTAIN_* tell whether a branch is under
/// maintenance and until when.
/// </summary>
[Serializable]
public class RemoteConfig
{
    public string VERSION_ACTIVE;
    public bool MAINTAIN_DEVELOP;
    public bool MAINTAIN_PRODUCTION;
    public string MAINTAIN_TIME_DEVELOP;
    public string MAINTAIN_TIME_PRODUCTION;
}
