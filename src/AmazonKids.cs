/// <summary>
/// Store build flags. ChangeLanguage switches them; both start off (a regular Google Play build).
/// isAmazonKids also makes User.HasIAP treat every pack as owned.
/// </summary>
public static class AmazonKids
{
	public static bool isAmazon = false;
	public static bool isAmazonKids = false;
}
