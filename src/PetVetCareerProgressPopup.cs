/*
 * Builds a career chart with one step per star count, from 1 to the maximum, and then animates
 * progress up to the player's star count. Start instantiates and positions each step under origin,
 * labels the steps whose star count is a title increment, hides the rest, and records one progress
 * point per step. A step without a CareerGraphStep is destroyed before anything is added, so
 * points and stepList stay the same length. ProgressAnim then walks the steps in order, drawing
 * lines, star markers and finally the arrow at the player's step. It also triggers the sparkle,
 * fanfare and badge list when it reaches them.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PetVetCareerProgressPopup : MonoBehaviour 
{

	public GameObject stepPrefab;
	public Transform origin;
	public const int yspacing = 57;
	public const int xspacing = 26;

	public GameObject fanFare;
	public bool showFanfare;
	public PetVetBadgeListController badges;

	private int playerStars;

	private List<CareerGraphStep> stepList;
	private List<Vector3> points;

	// Use this for initialization
	void Start () 
	{
		points = new List<Vector3>();
		stepList = new List<CareerGraphStep>();

		playerStars = PetVetUserData.Instance.GetNumStars();

		int maxStars = PetVetCareerSettings.GetMaxStars();


		//we start at 1 star so
		for(int i = 1; i <= maxStars; i++)
		{
			//is this a valid star amount?
			bool valid = PetVetCareerSettings.IsValidIncAmount(i);
			//even if its not a title, put something so that we can show lines.
				//create the bar
				GameObject temp = GameObject.Instantiate(stepPrefab);
				temp.transform.parent = origin;
				temp.transform.localPosition = Vector3.zero;
				temp.transform.localScale = Vector3.one;
			
				//set its y axis position
				Vector3 tempPos = temp.transform.localPosition;
				tempPos.x = 160f;
				// Steps stack upward by yspacing: star count 1 sits at y 114 and star count 3 at y
				// 228.
				tempPos.y = yspacing*(i+1);
				temp.transform.localPosition = tempPos;
			
				CareerGraphStep graphStep = temp.GetComponent<CareerGraphStep>();
			if (graphStep == null) {
				Destroy (temp);
				continue;
			}

				//we cache the references
				stepList.Add(graphStep);

				if(valid)
				{
					graphStep.countLabel.text = "" + i;
					graphStep.titleLabel.text = I2.Loc.ScriptLocalization.Get(PetVetCareerSettings.GetStringForTitle(PetVetCareerSettings.GetTitleForStars(i)));

				}
				else
				{
					graphStep.HideStep();
				}

				graphStep.marker.SetActive(false);
				graphStep.lineR.gameObject.SetActive(false);

				//We calculate the progress spot
				Vector3 markerPos = graphStep.marker.transform.localPosition;
				// The point's x is the marker's local x plus i times xspacing, so each step's
				// point lies 26 further right than the one before it. Its y is left at 0.
				markerPos.x += (i*xspacing);
				points.Add(new Vector3(markerPos.x, 0, 0));

		}

		ShowProgress();
	}
	
	public void ShowProgress()
	{
		StartCoroutine(ProgressAnim(points));
	}
	
	IEnumerator ProgressAnim(List<Vector3> points)
	{
		if(points == null)
		{
			yield break;
		}

		yield return new WaitForSeconds(1f);


		for(int i = 0; i < points.Count; i++)
		{
			if(i >= stepList.Count)
			{
				break;
			}
			// Only steps below the player's star count are drawn, and with 0 stars the loop ends
			// at once.
			if(i >= playerStars)
			{
				break;
			}
			CareerGraphStep step = stepList[i];

			step.lineR.gameObject.SetActive(true);
			
			//move the line 
			Vector3 linePos = points[i];
			// Each line is placed 11 to the left of its point and tilted 65.5 degrees.
			linePos.x -= 11f;
			linePos.y = linePos.y;
			step.lineR.transform.localPosition = linePos;
			
			Quaternion q = step.lineR.transform.localRotation;
			q.eulerAngles = new Vector3(0 ,0, 65.5f);
			step.lineR.transform.localRotation = q;


			//Move the line with the Widget Component
			UIWidget widget = step.lineR.GetComponent<UIWidget>();
			

			float t = 0;
			widget.width = 0;
			int width = 57;
			
			// Index i stands for star count i+1, and star markers appear only on title steps.
			if(PetVetCareerSettings.IsValidIncAmount(i+1))
			{
				step.marker.SetActive(true);
				Vector3 starPos = points[i];
				starPos.x -= 8;
				starPos.y = 5;
				step.marker.transform.localPosition = starPos;

				// When this title step equals the player's star count, the code waits half a
				// second, then shows the sparkle, the fanfare if showFanfare is set, and the
				// badges.
				if(i+1 == playerStars)
				{
					yield return new WaitForSeconds(.5f);
					step.titleSparkle.SetActive(true);
					if(showFanfare)
					{
						ShowFanfare();
					}
					badges.ShowBadges();
				}
			}
			
			// Lines grow only on steps before the player's last step. t rises by 2.3 per second,
			// so the width goes from 0 to about 63 (57 × 1.1 × t) in roughly 0.43 s, updated once
			// per frame.
			if(i < playerStars-1)
			{
				while(t <= 1)
				{
					t += Time.deltaTime * 2.3f;
					widget.width = (int)(width * t * 1.1f);
					yield return new WaitForEndOfFrame();
				}
			}

			// The player's last step gets the arrow, with the line's rotation, at 11.2 left of its
			// point and y 7.5. ShowBadges is called here whether or not that step is a title step.
			if(i == playerStars - 1)
			{
				step.arrowMarker.transform.localRotation = q;
				Vector3 temp = points[i];
				temp.y = 7.5f;
				temp.x -= 11.2f;
				step.arrowMarker.transform.localPosition = temp;
				step.arrowMarker.SetActive(true);
				badges.ShowBadges();
			}

		}
	}

	private void ShowFanfare()
	{
		// The fanfare shows only when the player's star count is itself a title increment.
		if(PetVetCareerSettings.IsValidIncAmount(playerStars))
		{
			fanFare.SetActive(true);
		}
	}

	public void CloseMenu()
	{
		PetVetMenuLoader.RemoveCurrentMenu();
	}



}
