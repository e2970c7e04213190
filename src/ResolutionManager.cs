using UnityEngine;

/// <summary>
/// All state is static; Start, run on the scene object that holds it, fills the calculated values.
/// </summary>
public class ResolutionManager : MonoBehaviour {
	public enum CSAspectRatio {SixteenNine,FourByThree,ThreeByTwo, Default};
	public enum CSResolutionType {SuperHD, HD, SD};

	// if we'd like to simulate a Resolution type for the workspace
	public static bool useSimulatedResolution = true;
	public static CSResolutionType SimulatedResolutionType = CSResolutionType.SD;


	public static CSAspectRatio CalculatedAspectRatio;
	public static CSResolutionType CalculatedResolutionType;


	// We may use a simulated aspect ratio for either deadval purposes, or if we need to force a screen aspect ratio over 
	// and above what this device would normally give us.
	public static bool useSimulatedAspectRatio = false;
	public static CSAspectRatio SimulatedAspectRatio = CSAspectRatio.FourByThree;

	/// <summary>
	/// The ratio is width over height. For example, 1136/640 = 1.775 is within 0.02 of 1.778, so it
	/// counts as 16:9.
	/// </summary>
	public static float SixteenNineFloat = 1.778f; //(16.0f, 9.0f);
	public static float FourByThreeFloat = 1.333f; //(4.0f, 3.0f);
	public static float ThreeByTwoFloat = 1.5f; //(3.0f, 2.0f);
	/// <summary>
	/// Default shares the 3:2 value.
	/// </summary>
	public static float DefaultFloat = 1.5f; //(3.0f, 2.0f);

	public static float AR_differenceValue = .02f;

	public static UnityEngine.iOS.DeviceGeneration iPhoneGenerationFound;

	public static bool isLowMemoryDevice;


	// Use this for initialization
	public void Start () {

		// This section is used while running on editor to detect what ratio must be used.
		CalculatedAspectRatio = CurrentAspectRatio();

		// useSimulatedResolution starts true, so by default the screen width is ignored.
		if( useSimulatedResolution == false )
		{
			CalculatedResolutionType = CurrentResolutionType();
		}
		else 
		{
			CalculatedResolutionType = SimulatedResolutionType;
		}

		isLowMemoryDevice = isCurrentlyLowMemoryDevice();

	}

	public static bool isCurrentlyLowMemoryDevice()
	{
		return isLowMemoryDevice;
	}

	// This function returns the current aspect ratio based on the current screen dimensions.
	public static CSAspectRatio CurrentAspectRatio()
	{
		float screenWidth = (float)Screen.width;
		float screenHeight = (float)Screen.height;

		// Portrait screens give a ratio below 1, such as 768/1024 = 0.75, and fall through to
		// Default.
		float aspectRatioFloat = screenWidth / screenHeight;

		// The checks run in order 16:9, 4:3, 3:2. Each window is 0.02 either side and the windows
		// don't overlap, e.g. 1.353 vs 1.48.
		if ( aspectRatioFloat <= (SixteenNineFloat + AR_differenceValue) && aspectRatioFloat >= (SixteenNineFloat - AR_differenceValue) )
		{
			return (CSAspectRatio.SixteenNine);
		}
		else if ( aspectRatioFloat <= (FourByThreeFloat + AR_differenceValue) && aspectRatioFloat >= (FourByThreeFloat - AR_differenceValue) )
		{
			return (CSAspectRatio.FourByThree);
		}
		else if ( aspectRatioFloat <= (ThreeByTwoFloat + AR_differenceValue) && aspectRatioFloat >= (ThreeByTwoFloat - AR_differenceValue) )
		{
			return (CSAspectRatio.ThreeByTwo);
		}
		return(CSAspectRatio.Default);
	}

	// My function to return the current Resolution by just using the screen dimensions.
	public static CSResolutionType TrueCurrentResolutionType()
	{
		// Widths from 1900 to 3000 are HD. Every other width gives SD, including above 3000, and
		// SuperHD is never returned.
		if ((Screen.width >= 1900) && (Screen.width <= 3000))
		{
			return (CSResolutionType.HD);
		}
		else if ((Screen.width >= 900) && (Screen.width < 1900))
		{
			return (CSResolutionType.SD);
		}
		else
		{
			return (CSResolutionType.SD);
		}
	}

	// Returns the current screen Resolution - independent of current aspect ratio.
	public static CSResolutionType CurrentResolutionType()
	{
		// This uses the same width bands as TrueCurrentResolutionType, but the simulated type wins
		// when it is enabled.
		if ( useSimulatedResolution == true )
		{
			return (SimulatedResolutionType);
		}

		if ((Screen.width >= 1900) && (Screen.width <= 3000))
		{
			return (CSResolutionType.HD);
		}
		else if ((Screen.width >= 900) && (Screen.width < 1900))
		{
			return (CSResolutionType.SD);
		}
		else
		{
			return (CSResolutionType.SD);
		}
	}
}
