/// <summary>
/// How badly a ship is damaged, the score 0 (intact) to 4 that AIUtils.AssessDamage casts to
/// this type.
/// </summary>
public enum Damage
{
}
