/// <summary>
/// Ability component with no members; all behavior comes from CharaterAbility.
/// </summary>
public class IdleControllerCharacter : CharaterAbility
{
}
