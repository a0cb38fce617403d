/// <summary>
/// Loading phases, in order from connecting to the server to almost done.
/// </summary>
public enum LoadingStatus
{
    CONNECTING_SERVER,
    AUTHENTICATING,
    DOWNLOADING,
    ALMOST_DONE
}
