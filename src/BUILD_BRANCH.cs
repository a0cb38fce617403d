/// <summary>
/// Build branch choices: production, develop and canary.
/// </summary>
public enum BUILD_BRANCH
{
    production,
    develop,
    canary
}
