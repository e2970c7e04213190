using UnityEngine;

/// <summary>
/// Play type names.
/// </summary>
/// Play types are task modes of play that you want to measure (ie: are they colearning with their pets etc)
/// Preferably use the constants instead of the strings, for this asset
/// Benefits: Saves developer's time if a typo is done and it's harder to find typos, it throws a compiler error
public static class PlayTypeNames
{
    /// <summary>
    /// Sent as the play type in analytics. Free-play products and pet-mania tasks both count as
    /// free play.
    /// </summary>
    public const string regular = "Regular";
    public const string freePlay = "Free Play";
}
