using UnityEngine;

/// <summary>
/// Photo path test - Use this to determine where the Pictures are.
/// </summary>
public class PhotoPathTest : MonoBehaviour {
	void OnGUI()
	{
		// Shows the OS folder paths as resolved on the running device.
		GUILayout.Label( "Pictures: " + System.Environment.GetFolderPath( System.Environment.SpecialFolder.MyPictures ) );
		GUILayout.Label( "Personal: " + System.Environment.GetFolderPath( System.Environment.SpecialFolder.Personal ) );
	}
}
