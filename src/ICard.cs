/// <summary>Marks the popups that show a single card.</summary>
public interface ICard
{
}
