/// <summary>
/// Texture file paths - recommended to use these constants instead of strings to avoid typos
/// </summary>
public static class TextureFilePaths
{
    /// <summary>
    /// Both paths end with a slash, so file names are appended directly.
    /// </summary>
    public const string PastryChefStoreBanners = "Textures/UI/Store/PastryChef/";
    public const string PetVetStoreBanners = "Textures/UI/Store/PetVet/";
}
