using I2.Loc;

/// <summary>
/// Career names - use constant strings whenever referencing these
/// </summary>
public static class CareerNames
{
    /// <summary>
    /// These strings are passed as the career name in analytics events.
    /// </summary>
    public const string PastryChef = "PastryChef";
    public const string PetVet = "PetVet";
}
