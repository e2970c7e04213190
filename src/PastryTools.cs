/// <summary>
/// Tools used in pastry play, from Whisk to FrostingBag.
/// </summary>
public enum PastryTools
{
    Whisk,
    ElectricMixer,
    Over,
    SuperOver,
    DrySpoon,
    Spatula,
    FrostingBag
}
