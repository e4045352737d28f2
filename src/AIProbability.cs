/// <summary>
/// Likelihood of a hit or collision, from lowest to highest. AIUtils casts the band index 0 to 3
/// to this type, and the AI compares and steps the values, so the order must stay.
/// </summary>
public enum AIProbability
{
    LOW = 0,
    MEDIUM = 1,
    HIGH = 2,
    CERTAIN = 3
}
