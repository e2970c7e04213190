/*
 * Holds voice-over clip names, grouped into a tutorial list and an encouragement list, and answers
 * membership and customer lookups for SoundManager. IsVOTutorial decides which finished clips
 * SoundManager remembers for replay and whether a replay is blocked. IsEncouragement decides which
 * clips are dropped when the VO queue is busy. GetRequestNameByCustomerName maps a customer name
 * to the clip name of that customer's order line.
 */
using UnityEngine;

public class VONames
{
    // Gameplay Tutorial Dialog
    public static string DryPhase = "CAR_PC_NEW_RALVOVIK_INFO_1";
    public static string DryMixPhase = "CAR_PC_TUT_Ralvovik_Flow_1B";
    public static string WetPhase = "CAR_PC_NEW_RALVOVIK_INFO_2";
    public static string WetMixPhase = "CAR_PC_TUT_Ralvovik_Flow_1D";
    public static string AddWetToDryPhase = "CAR_PC_TUT_Ralvovik_Flow_2A";
    public static string MixWetDryPhase = "CAR_PC_TUT_Ralvovik_Flow_2B";
    public static string CakePanPhase = "CAR_PC_TUT_Ralvovik_Flow_3A";
    public static string PourPanPhase = "CAR_PC_TUT_Ralvovik_Flow_3B";
    public static string CupcakeLinerPhase = "CAR_PC_TUT_Ralvovik_Flow_12A";
    public static string PourLinerPhase = "CAR_PC_TUT_Ralvovik_Flow_12B";
    public static string FlavorPhase = "CAR_PC_TUT_Ralvovik_Flow_16";
    public static string PlaceInOvenPhase = "CAR_PC_TUT_Ralvovik_Flow_4";
    public static string SetTimer35Phase = "CAR_PC_TUT_Ralvovik_Flow_5";
    public static string SetTimer15Phase = "CAR_PC_TUT_Ralvovik_Flow_20";
    public static string FrostingPhase = "CAR_PC_TUT_Ralvovik_Flow_21";
    public static string DecorPhase = "CAR_PC_TUT_Ralvovik_Flow_22";

    /// <summary>
    /// This array copies fields assigned above it, because static initializers run in textual
    /// order; moving it above them would fill it with nulls. Only membership is tested, so the
    /// order of the two timer entries has no effect.
    /// </summary>
    public static string[] TutorialVOs =
    {
        DryPhase,
        DryMixPhase,
        WetPhase,
        WetMixPhase,
        AddWetToDryPhase,
        MixWetDryPhase,
        CakePanPhase,
        PourPanPhase,
        CupcakeLinerPhase,
        PourLinerPhase,
        FlavorPhase,
        PlaceInOvenPhase,
        SetTimer15Phase,
        SetTimer35Phase,
        FrostingPhase,
        DecorPhase
    };


    // Random Encouragements (for Ralvovik)
    public static string Encouragement1 = "CAR_PV_GRATZ_001";
    /// <summary>
    /// Only the first 18 encouragement names go into EncouragementsVO. Names 19 through 30
    /// therefore return false from IsEncouragement and queue like any other VO.
    /// </summary>
    public static string Encouragement2 = "CAR_PV_GRATZ_002";
    public static string Encouragement3 = "CAR_PV_GRATZ_003";
    public static string Encouragement4 = "CAR_PV_GRATZ_004";
    public static string Encouragement5 = "CAR_PV_GRATZ_005";
    public static string Encouragement6 = "CAR_PV_GRATZ_006";
    public static string Encouragement7 = "CAR_PV_GRATZ_007";
    public static string Encouragement8 = "CAR_PV_GRATZ_008";
    public static string Encouragement9 = "CAR_PV_GRATZ_009";
    public static string Encouragement10 = "CAR_PV_GRATZ_010";

    public static string Encouragement11 = "CAR_PV_GRATZ_011";
    public static string Encouragement12 = "CAR_PV_GRATZ_012";
    public static string Encouragement13 = "CAR_PV_GRATZ_013";
    public static string Encouragement14 = "CAR_PV_GRATZ_014";
    public static string Encouragement15 = "CAR_PV_GRATZ_015";
    public static string Encouragement16 = "CAR_PV_GRATZ_016";
    public static string Encouragement17 = "CAR_PV_GRATZ_017";
    public static string Encouragement18 = "CAR_PV_GRATZ_018";
    public static string Encouragement19 = "GEN_Ralvovik_Encourage_19";
    public static string Encouragement20 = "GEN_Ralvovik_Encourage_20";

    public static string Encouragement21 = "GEN_Ralvovik_Encourage_21";
    public static string Encouragement22 = "GEN_Ralvovik_Encourage_22";
    public static string Encouragement23 = "GEN_Ralvovik_Encourage_23";
    public static string Encouragement24 = "GEN_Ralvovik_Encourage_24";
    public static string Encouragement25 = "GEN_Ralvovik_Encourage_25";
    public static string Encouragement26 = "CAR_PC_TUT_Ralvovik_Encourage_1";
    public static string Encouragement27 = "CAR_PC_TUT_Ralvovik_Encourage_2";
    public static string Encouragement28 = "CAR_PC_TUT_Ralvovik_Encourage_3";
    public static string Encouragement29 = "CAR_PC_TUT_Ralvovik_Encourage_4";
    public static string Encouragement30 = "CAR_PC_TUT_Ralvovik_Encourage_5";

    /// <summary>
    /// This array relies on the same initialization order as TutorialVOs.
    /// </summary>
    public static string[] EncouragementsVO = { Encouragement1, Encouragement2, Encouragement3, Encouragement4, Encouragement5,
                                        Encouragement6, Encouragement7, Encouragement8, Encouragement9, Encouragement10,
                                        Encouragement11, Encouragement12, Encouragement13, Encouragement14, Encouragement15,
                                        Encouragement16, Encouragement17, Encouragement18 };

    // Customer Info
    public static string LetsGetStarted = "CAR_PC_TUT_Ralvovik_Start_1";
    /// <summary>
    /// SoundManager loads these names from whichever VO folder the current scene set.
    /// </summary>
    public static string Instructions1 = "CAR_PC_NEW_RALVOVIK_INFO_4";
    public static string Instructions2 = "CAR_PC_NEW_RALVOVIK_INFO_5";
    public static string ToFulfill = "CAR_PC_NEW_RALVOVIK_INFO_6";
    public static string UseTheElectricMixer = "CAR_PC_NEW_RALVOVIK_INFO_7";
    public static string UseKenOven = "CAR_PC_NEW_RALVOVIK_INFO_8";
    public static string UseSpecialFrostingBag = "CAR_PC_NEW_RALVOVIK_INFO_9";
    public static string GetParentsPermission = "CAR_PC_NEW_RALVOVIK_INFO_13";
    public static string SkipperOrder = "CAR_PC_NEW_RALVOVIK_INFO_14";
    public static string KenOrder = "CAR_PC_NEW_RALVOVIK_INFO_15";
    public static string ChelsieOrder = "CAR_PC_NEW_RALVOVIK_INFO_16";
    public static string StacieOrder = "CAR_PC_NEW_RALVOVIK_INFO_17";
    public static string TeresaOrder = "CAR_PC_NEW_RALVOVIK_INFO_18";
    public static string NikkiOrder = "CAR_PC_NEW_RALVOVIK_INFO_19";
    public static string RaquelOrder = "CAR_PC_NEW_RALVOVIK_INFO_20";
    public static string RyanOrder = "CAR_PC_NEW_RALVOVIK_INFO_21";
    public static string GenericOrder = "CAR_PC_NEW_RALVOVIK_INFO_22";
    public static string TheAllPastriesBundle = "CAR_PC_NEW_RALVOVIK_INFO_24";
    /// <summary>
    /// StarEarned is not in EncouragementsVO, so it is never dropped from a busy queue.
    /// </summary>
    public static string StarEarned = "GEN_Ralvovik_Encourage_26";
    public static string WelcomeToRalvovik = "Ralvovik_Line_67_Welcome_To_Ralvovik";

    /// <summary>
    /// Uses an exact, case-sensitive scan of TutorialVOs. A null voName throws, because Equals is
    /// called on it.
    /// </summary>
    public static bool IsVOTutorial(string voName)
    {
        for(int i = 0; i < TutorialVOs.Length; i++)
        {
            if(voName.Equals(TutorialVOs[i]))
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Uses the same exact scan over EncouragementsVO. For example, "CAR_PV_GRATZ_018" returns true
    /// and "GEN_Ralvovik_Encourage_19" returns false.
    /// </summary>
    public static bool IsEncouragement(string voName)
    {
        for(int i = 0; i < EncouragementsVO.Length; i++)
        {
            if (voName.Equals(EncouragementsVO[i]))
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Checks substrings case-sensitively in the order written and returns the first match, so a
    /// name containing two keys gets the earlier key's order line. A name matching no key,
    /// including an empty one, gets GenericOrder; a null name throws.
    /// </summary>
    public static string GetRequestNameByCustomerName(string customerName)
    {
        if(customerName.Contains("Skipper"))
        {
            return SkipperOrder;
        }
        else if (customerName.Contains("Ken"))
        {
            return KenOrder;
        }
        else if (customerName.Contains("Chelsea"))
        {
            return ChelsieOrder;
        }
        else if (customerName.Contains("Stacie"))
        {
            return StacieOrder;
        }
        else if (customerName.Contains("Theresa"))
        {
            return TeresaOrder;
        }
        else if (customerName.Contains("Nikki"))
        {
            return NikkiOrder;
        }
        else if (customerName.Contains("Raquelle"))
        {
            return RaquelOrder;
        }
        else if (customerName.Contains("Ryan"))
        {
            return RyanOrder;
        }
        else
        {
            return GenericOrder;
        }
    }
}
