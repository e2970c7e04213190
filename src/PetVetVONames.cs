/*
 * Builds voice-over clip keys as strings for the pet vet game. It covers fixed keys, keys for tool
 * purchases, keys from a pet's name, and ordered lists of keys for each game step, chosen from the
 * current pet, step, pain point and the manager's static init flags. StepDialogues is the public
 * entry for step keys. It reads PetVetGameManager.Instance, so the manager must exist and hold a
 * current pet and step. Keys requested in tutorial mode are gathered without duplicates into the
 * static tutorialVO list, and nothing in this class removes them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

public class PetVetVONames {
		public static string DressUp = "CAR_PV_NEW_Nikki_INFO_16";

		public static string AllPetsBundle = "CAR_PV_INFO_PETBUNDLE";
		public static string AllToolsBundle = "CAR_PV_INFO_TOOLSBUNDLE";

        /// <summary>
        /// StepDialogues fills this when isTut is true, and each distinct key is added once.
        /// </summary>
        public static List<string> tutorialVO = new List<string>();

        /// <summary>
        /// Matches the tool name exactly and case-sensitively to a numbered info key. For example,
        /// "Ice" gives CAR_PV_NEW_Nikki_INFO_3. Any other name gives an empty string, and a null
        /// tool throws.
        /// </summary>
        public static string GetIAPBlurb(string tool)
        {
            string baseStr = "CAR_PV_NEW_Nikki_INFO_";
            if (tool.Equals("XRay")) { return baseStr + "1"; }
            if (tool.Equals("Ice")) { return baseStr + "3"; }
            if (tool.Equals("Dryer")) { return baseStr + "4"; }
            if (tool.Equals("Brush")) { return baseStr + "5"; }
            return string.Empty;
        }

    public static string GetFunFact(PetData pet)
    {
        return string.Empty;
    }

    public static string GetPetNameVO(PetData pet)
    {
        // For example, a pet named Tiki gives CAR_PV_PETNAME_Tiki.
        return "CAR_PV_PETNAME_" + pet.petName;
    }

    /// <summary>
    /// With ints, Random.Range(1, 4) yields 1, 2 or 3, so every key here ends in 001 to 003. Pets
    /// not listed below use their upper-cased name, so Rex could give CAR_PV_REX_002.
    /// </summary>
    public static string GetRandomFact(PetData pet)
    {
        switch (pet.petName)
        {
            case "Blissa":
                // Random.value lies in [0, 1], so about half the calls return a cat key. The rest
                // break out to the generic key built from the name, such as CAR_PV_BLISSA_001.
                if (Random.value >= 0.5f)
                    return "CAR_PV_CATS_00" + Random.Range(1, 4);
                break;
            case "Tiki":
                return "CAR_PV_CATS_00" + Random.Range(1, 4);
            case "Butch":
                return "CAR_PV_BULLDOG_00" + Random.Range(1, 4);
            default:
                break;
        }
        return "CAR_PV_" + pet.petName.ToUpper() + "_00" + Random.Range(1, 4);
    }

    public static string[] StepDialogues(bool isTut = false)
    {
       // The current game step's steps value is used as the step.
       var vos = GetStepDialogueNames(PetVetGameManager.Instance.currentPet, PetVetGameManager.Instance.currentGameStep.steps);
        if(isTut)
        {
            // The Contains check keeps each key in the list only once.
            foreach(var vo in vos)
            {
                if (!tutorialVO.Contains(vo))
                    tutorialVO.Add(vo);
            }
        }
        return vos;
    }

    private static string FantasyToolSuffix(PetData pet)
    {
        if (pet.isFantasy)
            return "_Fantasy";
        return string.Empty;
    }

    /// <summary>
    /// Returns the keys for one step in play order. Some steps return an empty array when their
    /// init flag is off. Tool steps insert the enum member's name into the key. For example, XRay
    /// for a fantasy pet gives CAR_PV_TOOL_XRay_Fantasy and then CAR_PV_TOOL_XRay_Fantasy_Premium.
    /// </summary>
    private static string[] GetStepDialogueNames(PetData pet, PetVetGameManager.GameSteps step)
    {
        string gameName = "CAR_PV";
        List<string> dialogueNames = new List<string>();

        switch (step)
        {
            case PetVetGameManager.GameSteps.ChartFirst:
                dialogueNames.Add(gameName + "_NIKKI");
                dialogueNames.Add(gameName + "_CHART_" + pet.petName);
                dialogueNames.Add(gameName + "_ExamRoom_Pet_CHART_" + pet.petName);
                break;
            case PetVetGameManager.GameSteps.XRay:
            case PetVetGameManager.GameSteps.Thermosmeter:
            case PetVetGameManager.GameSteps.Stethoscope:
                dialogueNames.Add(gameName + "_TOOL_" + step + FantasyToolSuffix(pet));
                dialogueNames.Add(gameName + "_TOOL_" + step + FantasyToolSuffix(pet) + "_Premium");
                break;
            case PetVetGameManager.GameSteps.ChartXray:
                if (PetVetGameManager.XrayInitState)
                    dialogueNames.Add(gameName + "_ExamRoom_Pet_" + GetPainPoint() + "_" + pet.petName);
                break;
            case PetVetGameManager.GameSteps.ChartThermometer:
                if (PetVetGameManager.ThermometerInitState)
                    dialogueNames.Add(gameName + "_ExamRoom_Pet_FEVER_" + pet.petName);
                break;
            // This step can add up to three keys. The congestion key comes first, then the
            // vitamins key if x-ray or thermometer is also set. Then exactly one follow-up is
            // chosen in priority order: x-ray, thermometer, stethoscope. With all three flags true
            // the result is CONGESTION, VITAMINES, then BANDAGE plus the pain point.
            case PetVetGameManager.GameSteps.ChartDiagnosis:
                if (PetVetGameManager.StethescopeInitState)
                {
                    dialogueNames.Add(gameName + "_ExamRoom_Pet_CONGESTION_" + pet.petName);
                    if (PetVetGameManager.XrayInitState || PetVetGameManager.ThermometerInitState)
                        dialogueNames.Add(gameName + "_VITAMINES");
                }
                if (PetVetGameManager.XrayInitState)
                {
                    dialogueNames.Add(gameName + "_BANDAGE_" + GetPainPoint());
                }
                else if (PetVetGameManager.ThermometerInitState)
                {
                    dialogueNames.Add(gameName + "_ICE_001");
                }
                else if (PetVetGameManager.StethescopeInitState)
                {
                    dialogueNames.Add(gameName + "_ExamRoom_Pet_VITAMINS_HELP_" + pet.petName);
                }
                break;
            case PetVetGameManager.GameSteps.Bandage:
                dialogueNames.Add(gameName + "_CHOOSE_BANDAGE_" + GetPainPoint());
                break;
            // The bandage finish key always comes first. The follow-up then skips the x-ray
            // branch, trying ice and then vitamins.
            case PetVetGameManager.GameSteps.ChartBandage:
                dialogueNames.Add(gameName + "_BANDAGE_FINISH_" + GetPainPoint());
                if (PetVetGameManager.ThermometerInitState)
                {
                    dialogueNames.Add(gameName + "_ICE_001");
                }
                else if (PetVetGameManager.StethescopeInitState)
                {
                    dialogueNames.Add(gameName + "_ExamRoom_Pet_VITAMINS_HELP_" + pet.petName);
                }
                break;
            case PetVetGameManager.GameSteps.Ice:
                dialogueNames.Add(gameName + "_ICE_002");
                break;
            case PetVetGameManager.GameSteps.ChartIce:
                if (PetVetGameManager.StethescopeInitState)
                    dialogueNames.Add(gameName + "_ExamRoom_Pet_VITAMINS_HELP_" + pet.petName);
                break;
            case PetVetGameManager.GameSteps.VitaminPills:
                dialogueNames.Add(gameName + "_ExamRoom_Pet_CHOOSE_VITAMINS_" + pet.petName);
                break;
            case PetVetGameManager.GameSteps.ChartTreatment:
                dialogueNames.Add(gameName + "_FINISH_BETTER");
                dialogueNames.Add(gameName + "_START_GROOMING");
                dialogueNames.Add(gameName + "_ExamRoom_Pet_WASH_" + pet.petName);
                break;
            case PetVetGameManager.GameSteps.Shampoo:
                dialogueNames.Add(gameName + "_TOOL_" + step + FantasyToolSuffix(pet));
                dialogueNames.Add(gameName + "_TOOL_" + step + FantasyToolSuffix(pet) + "_Premium");
                break;
            case PetVetGameManager.GameSteps.Rinse:
                dialogueNames.Add(gameName + "_START_RINSE");
                dialogueNames.Add(gameName + "_TOOL_" + step + FantasyToolSuffix(pet));
                dialogueNames.Add(gameName + "_TOOL_" + step + FantasyToolSuffix(pet) + "_Premium");
                break;
            case PetVetGameManager.GameSteps.Dry:
                dialogueNames.Add(gameName + "_START_DRY");
                dialogueNames.Add(gameName + "_ExamRoom_Pet_DRY_" + pet.petName);
                dialogueNames.Add(gameName + "_TOOL_" + step + FantasyToolSuffix(pet));
                dialogueNames.Add(gameName + "_TOOL_" + step + FantasyToolSuffix(pet) + "_Premium");
                break;
            case PetVetGameManager.GameSteps.Brush:
                dialogueNames.Add(gameName + "_FINISH_DRY");
                dialogueNames.Add(gameName + "_START_BRUSH");
                dialogueNames.Add(gameName + "_TOOL_" + step + FantasyToolSuffix(pet));
                dialogueNames.Add(gameName + "_TOOL_" + step + FantasyToolSuffix(pet) + "_Premium");
                break;
            case PetVetGameManager.GameSteps.Petting:
                // Values above 0.5 pick the first variant, which happens about half the time.
                if (UnityEngine.Random.value > 0.5f)
                    dialogueNames.Add(gameName + "_FINISH_BRUSH");
                else
                    dialogueNames.Add(gameName + "_FINISH_BRUSH2");

                break;
            case PetVetGameManager.GameSteps.Popup:
                // Range(1, 9) with ints gives 1 to 8, so the keys run from CAR_PV_REQUEST_001 to
                // CAR_PV_REQUEST_008.
                dialogueNames.Add(gameName + "_REQUEST_00" + UnityEngine.Random.Range(1, 9));
                break;
            case PetVetGameManager.GameSteps.Dressup:
                dialogueNames.Add(gameName + "_ExamRoom_Pet_DRESSUP_" + pet.petName);
                break;
            case PetVetGameManager.GameSteps.ChartDressup:
                dialogueNames.Add(gameName + "_GRATZ_018");
                break;
            default:
                // Any other step logs an error and returns an empty array rather than throwing.
                Debug.LogError(step + " step not found");
                break;
        }

        return dialogueNames.ToArray();
    }

    public static string GetBandageStart()
    {
        // Builds the pet-specific bandage key from the manager's current pet. For example, an ARM
        // pain point gives CAR_PV_ExamRoom_Pet_BANDAGE_ARM_ followed by the pet's name.
        return "CAR_PV_ExamRoom_Pet_BANDAGE_" + GetPainPoint() + "_" + PetVetGameManager.Instance.currentPet.petName;
    }

    /// <summary>
    /// Collapses left and right limbs to ARM or LEG. Any other position falls through to the
    /// nullable's ToString, which gives the enum member name when set and an empty string when no
    /// pain point is set.
    /// </summary>
    private static string GetPainPoint()
    {
        var pp = PetVetGameManager.Instance.currentPainPoint;
        if (pp.HasValue)
        {
            switch (pp.Value)
            {
                case PetVetGameManager.ePainPosition.L_ARM:
                case PetVetGameManager.ePainPosition.R_ARM:
                    return "ARM";
                case PetVetGameManager.ePainPosition.L_LEG:
                case PetVetGameManager.ePainPosition.R_LEG:
                    return "LEG";
            }
        }
        return PetVetGameManager.Instance.currentPainPoint.ToString();
    }
}
