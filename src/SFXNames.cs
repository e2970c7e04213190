/*
 * Holds the exact AudioClip names that SoundManager.PlayFX looks up in its scene-dependent SFX
 * list, plus arrays that group several clips of one tool. Every field is a public static that can
 * be reassigned, so changing one at run time changes what later PlayFX calls search for.
 */
using UnityEngine;

public class SFXNames
{
    public static string GetPetSound(PetData pet, bool isHappy)
    {
        return string.Empty;
    }

    public static string AddDryIngredient2 = "SFX_CAR_PC_1_c_high";
	public static string EggCrack1 = "SFX_CAR_PC_2_b";
	public static string EggCrack4 = "SFX_CAR_PC_2_m";
	public static string Whisk1 = "SFX_CAR_PC_4_whisk_3_d";
	public static string Whisk2 = "SFX_CAR_PC_4_whisk_3_e";
	public static string Whisk3 = "SFX_CAR_PC_4_whisk_3_f";
	public static string Whisk4 = "SFX_CAR_PC_4_whisk_3_g";
	public static string Whisk5 = "SFX_CAR_PC_4_whisk_3_h";
	public static string TimerTickLoop = "SFX_CAR_PC_6_loop";
	public static string TimerFinish = "SFX_CAR_PC_7";
    public static string RollingDough1 = "SFX_CAR_PV_11_a";
	public static string RollingDough2 = "SFX_CAR_PV_11_b";
	public static string RollingDough3 = "SFX_CAR_PV_11_c";

	//Transitions and Gen error
	public static string ScreenSlideIn2 = "SFX_GEN_FLOW_2_c";
	public static string SlideSoft = "SFX_GEN_FLOW_2_b_soft";
	public static string SlideFast = "SFX_GEN_FLOW_2_b_fast";
	public static string TaskComplete = "SFX_GEN_FLOW_6_c";
	public static string Gliss = "Gliss6027A";
	public static string ButtonPress = "ui_button_9";
	/// <summary>
	/// SoundManager.volumenUpdate plays this clip each time the saved volume actually changes.
	/// </summary>
	public static string VolumeSlider = "tiles_slide";
    /// <summary>
    /// Holds the same clip name as TaskComplete, so both fields play the same sound.
    /// </summary>
    public static string GeneralCompletionFX = "SFX_GEN_FLOW_6_c";
    public static string CameraShutter = "camera-shutter";

    //Tool sets
    public static string[] ElectricMixerFx = { "SFX_CAR_PC_5_a", "SFX_CAR_PC_5_b", "SFX_CAR_PC_5_c" };
    /// <summary>
    /// Static initializers run in textual order, so these arrays copy the RollingDough and Whisk
    /// fields after those are assigned. Moving either array above those fields would fill it with
    /// nulls.
    /// </summary>
    public static string[] DryMixingSpoonFx = { RollingDough1, RollingDough2, RollingDough3 };
    public static string[] WetMixingFX = { Whisk1, Whisk2, Whisk3, Whisk4, Whisk5 };

    //Pet vet sound effects
    public static string XRayScan = "SFX_CAR_PV_XRay_beep";
    /// <summary>
    /// These names only resolve after SceneLoaded has filled SFX from the pet vet folders. In
    /// baking scenes, PlayFX finds no match and silently ignores them.
    /// </summary>
    public static string XRayScanLoop = "SFX_CAR_PV_1_-_x-ray_scan_loop";
    public static string HotSpot = "SFX_CAR_PV_2_-_hot_spot";
    public static string Bandage = "SFX_CAR_PV_3_-_bandage";
    public static string Stethoscope = "SFX_CAR_PV_4_-_stethoscope_loop";
    public static string ThermometerCompleted = "SFX_CAR_PV_5_-_thermometer";
    public static string IcePack = "SFX_CAR_PV_6_-_ice_pack";
    public static string IcePackLoop = "SFX_CAR_PV_6_-_ice_pack_loop";
    public static string Shampoo = "SFX_CAR_PV_7_-_shampoo";
    public static string Rinse = "SFX_CAR_PV_8_-_rinse";
    public static string Towel = "SFX_CAR_PV_9_-_towel";
    public static string HairDryer = "SFX_CAR_PV_10_-_hair_dryer";
    public static string Brush = "SFX_CAR_PV_11_-_brushing";
    public static string AddDecoration = "SFX_CAR_PV_12_-_decorations";
    public static string PetCured = "SFX_CAR_PV_13_-_pet_cured";
    public static string FantasyToolTwinkle = "SFX_CAR_PV_-_fantasy_twinkle";
    public static string XRayScanFantasy = "SFX_CAR_PV_1_-_x-ray_scan_loop_fantasy";
    public static string IcePackLoopFantasy = "SFX_CAR_PV_6_-_ice_pack_loop_fantasy";
    public static string BandageFantasy = "SFX_CAR_PV_3_-_bandage_fantasy";
    public static string StethoscopeFantasy = "SFX_CAR_PV_4_-_stethoscope_loop_fantasy";
    public static string ThermometerFantasyCompleted = "SFX_CAR_PV_5_-_thermometer_fantasy";
    public static string ThermometerLoopFantasy = "SFX_CAR_PV_5_-_thermometer_loop_fantasy";
}
