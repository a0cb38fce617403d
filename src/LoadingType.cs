/// <summary>
/// This is a list describing loading screen's behaviour
/// </summary>
public enum LoadingType
{
    /// <summary>
    /// LOADING is 0, so an unset LoadingType is LOADING rather than DEFAULT.
    /// </summary>
    LOADING,
    FIRSTLOAD,
    DEFAULT,
}
