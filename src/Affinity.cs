/// <summary>
/// Which side a combatant is on, as seen from the player. MainGame keeps one ship list for each.
/// </summary>
public enum Affinity
{
    FRIENDLY,
    HOSTILE,
    NEUTRAL
}
