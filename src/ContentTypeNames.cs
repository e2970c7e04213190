/// <summary>
/// Content type names.
/// </summary>
/// Content types are made for game activities and other purposes that a level requires. 
/// Preferably use the constants instead of the strings, for this asset
/// Benefits: Saves developer's time if a typo is done and it's harder to find typos, it throws a compiler error
public static class ContentTypeNames
{
    /// <summary>
    /// Sent as the content type in analytics. The pet value is chosen by the pet's isFantasy flag.
    /// </summary>
    public const string cupcakes = "Cupcakes";
    public const string cakes = "Cakes";
    public const string normalPets = "Normal Pets";
    public const string FantasyPets = "Fantasy Pets";
}
