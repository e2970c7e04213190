/*
 * Fills an NGUI grid with one selection entry per catalog pet, with Tiki first, then lays out the
 * grid and hides the click blocker. Start switches the music and runs the population coroutine.
 * Pets with no selection prefab whose nameText matches the pet name get no entry.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using System.Collections.Generic;

public class PetSelectionListPopulation : MonoBehaviour
{
	public GameObject   prefab;
	public UIScrollView scrollView;
	public UIGrid 		grid;
	public GameObject 	ClickBlocker;
	public bool 		petIsSelected = false;

	// Use this for initialization
	void Start()
	{
        NewMusicManager.Instance.stopAllMusic();
        NewMusicManager.Instance.playMusicByName("MT_CAR_PV_01_M1", true, 0);

        Init();
	}

	private void Init()
	{
		StartCoroutine(PopulateSelectionListRoutine());
	}

	private IEnumerator PopulateSelectionListRoutine()
	{
		List<PetData> petsData = PetDataCatalog.Instance.petData;
		List<PetControllerSelectionScreen> petSelectionPrefabs = PetVetAssetLoaderUtility.GetPetSelectionPrefabs();

		int index = 0;
		// Read before the move below; Remove then Insert leaves the count unchanged.
		int maxIndex = petsData.Count;
		PetData tiki = petsData.Find(x => x.petName == "Tiki");
		petsData.Remove(tiki);
		petsData.Insert(0, tiki);

		for ( ;index < maxIndex; index++) 
		{
			// Prefabs are matched to pets by name text, so a renamed pet or prefab gets no entry.
			PetControllerSelectionScreen foundPetSelectionPrefab = petSelectionPrefabs.Find(x => x.nameText == petsData[index].petName);

			if(foundPetSelectionPrefab != null)
			{
				GameObject newChild = NGUITools.AddChild(grid.gameObject, foundPetSelectionPrefab.gameObject);
				PetControllerSelectionScreen component = newChild.GetComponent<PetControllerSelectionScreen>();

				if ( newChild != null ) 
				{
					component.Init(petsData[index]);
				}
			}
		}

		grid.Reposition();
		grid.repositionNow = true;
		// Input stays blocked until every entry exists and the grid has been laid out.
		ClickBlocker.SetActive(false);
		yield return new WaitForEndOfFrame();
	}
}
