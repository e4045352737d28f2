/// <summary>
/// Graphics quality, from lowest to highest. The settings slider maps Low to High onto 1 to 3,
/// and the level is saved as an int under "GFXLevel".
/// </summary>
public enum FXLevel
{
    Low = 1,
    Medium = 2,
    High = 3,
    VeryHigh = 4
}
