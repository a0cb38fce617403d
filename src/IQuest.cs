/// <summary>
/// Quest handlers implement Init, which receives the Quest they work on.
/// </summary>
public interface IQuest
{
    void Init(Quest quest);
}
