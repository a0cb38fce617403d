/// <summary>
/// Random whole numbers with both ends included: GenerateRandom(0, 2) gives 0, 1 or 2.
/// </summary>
public static class RandomNumber
{
    public static int GenerateRandom(int min, int max)
    {
        return UnityEngine.Random.Range(min, max + 1);
    }
}
