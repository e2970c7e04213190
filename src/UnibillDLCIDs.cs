/// <summary>
/// For alternate plans, should know this, you need to activate a sub dlc and then expire it programatically in order
/// for it to work on the store
/// </summary>
public static class UnibillDLCIDs
{
    /// <summary>
    /// These IDs have the same values as the CareerNames constants.
    /// </summary>
    public const string PastryChef = "PastryChef";
    public const string PetVet = "PetVet";
}
