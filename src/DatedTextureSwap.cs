using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Class to schedule when a certain texture should be used
/// based off the date
/// </summary>
[System.Serializable]
public class DatedTexture {
	public int startMonth;
	public int startDay;
	public int endMonth;
	public int endDay;
	public Texture2D textureToUse;
}

/// <summary>
/// To use, attach a script to a UITexture and give a List of DatedTextures and where you want to display it
/// Upon start, it will check the current date against the specified dates and end dates to see if
/// it's time to swap to a new texture - save a lot of buttons!
/// </summary>
public class DatedTextureSwap : MonoBehaviour {

	public List<DatedTexture> datedTextures;
	public UITexture textureDest;

	void Awake() {
		System.DateTime today = System.DateTime.Now;

		int count = datedTextures.Count;

		for (int i = 0; i < count; ++i) {
			// Dates use the current year, so a range that crosses the new year (end before start)
			// never matches. Invalid month or day values throw.
			System.DateTime startDate = new System.DateTime(today.Year, datedTextures[i].startMonth, datedTextures[i].startDay);
			System.DateTime endDate = new System.DateTime(today.Year, datedTextures[i].endMonth, datedTextures[i].endDay);

			if (today >= startDate && today.Date <= endDate) {
				textureDest.mainTexture = datedTextures[i].textureToUse;
				// Stops at the first match, so earlier entries win when ranges overlap.
				i = count;
			}
		}
	}

}
