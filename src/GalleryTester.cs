using UnityEngine;

/// <summary>
/// Gallery tester.
/// 
/// Simple GUI class to test the functionality of the Gallery Scroll.
/// </summary>
public class GalleryTester : MonoBehaviour {

	/// <summary>
	/// Gets the singleton in Awake, so GalleryRollController must set Instance before then.
	/// </summary>
	GalleryRollController galleryRoll;

	void Awake()
	{
		galleryRoll = GalleryRollController.Instance;
	}

	void OnGUI()
	{
	}
}
