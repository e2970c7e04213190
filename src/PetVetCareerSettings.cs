/// <summary>
/// Maps a star count to one of five vet title tiers, each tier needing StarIncForTitle more stars
/// than the last, and maps each tier to a localization key; the current title is derived from the
/// stars stored in PetVetUserData.
/// </summary>
public class PetVetCareerSettings
{
	public enum ePetVetTitle
	{
		TIER_0,
        TIER_1,
        TIER_2,
        TIER_3,
        TIER_4,
        MAX
	}

    public static int StarIncForTitle = 2;
    private static int MaxStars = 8;

    // Get the number of pets completed to achieve every title
    public static int GetStarsForTitle(ePetVetTitle title)
	{
        // With the increment of 2, TIER_0 through TIER_4 need 0, 2, 4, 6 and 8 stars.
        return (int)title * StarIncForTitle;
    }

    public static ePetVetTitle GetTitleForStars(int stars)
    {
        ePetVetTitle finalLevel = ePetVetTitle.TIER_0;
        // Checks every tier below MAX and keeps the last one reached, so 5 stars gives TIER_2 and
        // a negative count stays TIER_0.
        for (var i = 0; i < (int)ePetVetTitle.MAX; i++)
        {
            if (stars >= GetStarsForTitle((ePetVetTitle)i))
                {
                    finalLevel = (ePetVetTitle)i;
                }
        }

        return finalLevel;
    }

    /// <summary>
    /// return the title for the current star count
    /// </summary>
    /// <returns></returns>
    public static ePetVetTitle GetCurrentTitle()
    {
        int stars = PetVetUserData.Instance.GetNumStars();
        return GetTitleForStars(stars);
    }

    public static int GetMaxStars()
    {
        return MaxStars;
    }

    public static string GetStringForTitle(ePetVetTitle title)
	{
        int newLevel = (int)title;
        string careerString = string.Empty;
		// MAX or any value without a case returns the empty string.
		switch(title)
		{
            case ePetVetTitle.TIER_0:
                careerString = "LOC_KEY_Professions_BeginnerVet";
                break;
            case ePetVetTitle.TIER_1:
                careerString = "LOC_KEY_Professions_VetAssistant";
                break;
            case ePetVetTitle.TIER_2:
                careerString = "LOC_KEY_Professions_ResidentVet";
                break;
            case ePetVetTitle.TIER_3:
                careerString = "LOC_KEY_Professions_SeniorVet";
                break;
            case ePetVetTitle.TIER_4:
                careerString = "LOC_KEY_Professions_HeadVeterinarian";
                break;
		}
		return careerString;
	}

	public static bool IsValidIncAmount(int val)
	{
        // True only for an exact threshold, so with the increment of 2 the valid amounts are 0, 2,
        // 4, 6 and 8.
        for (var i = 0; i < (int)ePetVetTitle.MAX; i++)
        {
            int starsToCompare = GetStarsForTitle((ePetVetTitle)i);
            if (val == starsToCompare)
            {
                return true;
            }
        }

        return false;
    }
}
