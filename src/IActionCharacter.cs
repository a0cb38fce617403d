/// <summary>
/// Marks the unit controllers (EnemyBaseController and its subclasses).
/// </summary>
public interface IActionCharacter
{
}
