/*
 * Builds a vertical career graph with one step per star up to the allowed maximum. Steps that
 * match a title threshold are labeled and the rest are hidden. A line is then animated from step
 * to step up to the player's star count. Start fills stepList and points in parallel and then
 * starts the animation, so ProgressAnim depends on Start having run first. Reaching the player's
 * current title shows a sparkle, an optional fanfare and the badges.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CareerGraphController:MonoBehaviour{	
		public GameObject stepPrefab;
		public Transform origin;
		public const int yspacing = 57;
		public const int xspacing = 26;
		
		public  GameObject fanFare;
		public bool showFanfare;
		
		public BadgeListController badges;
		
		int playerStars;
		List<CareerGraphStep> stepList;
		List<Vector3> points;
		
		void Start ()
		{
				points = new List<Vector3> ();
		
				//instantitate gameObjects to complete path
				
				stepList=new List<CareerGraphStep>();
				playerStars = User.Instance.Stars;
				
				int count=PastryCareerSettings.Instance.GetMaxAllowedStars();
				int titleIndex=1;
				
				// Star counts are 1-based. Step i sits at local y 57*(i+1), so star 1 is at 114
				// and star 2 at 171.
				for ( int i = 1; i <= count ; ++i)
				{
						bool isTitleDefined = PastryCareerSettings.Instance.IsValidIncAmount(i);
						
						
						//Position star count
						GameObject countStep = Instantiate (stepPrefab);
						countStep.transform.parent = origin;
						countStep.transform.localPosition=Vector3.zero;
						countStep.transform.localScale=Vector3.one;
						Vector3 pos = countStep.transform.localPosition;
						
						pos.x = 160;
						pos.y = yspacing * (i + 1);
						
						countStep.transform.localPosition = pos;
						
						//build list of marks for path
						CareerGraphStep step=countStep.GetComponent<CareerGraphStep>();
						// A prefab without CareerGraphStep is dropped before anything is added to
						// either list, which keeps stepList and points index-aligned.
						if(step==null)
						{
								Destroy (countStep);
								continue;
						}
						stepList.Add (step);
			
						// titleIndex advances only on threshold steps, so the nth star count that
						// is a valid threshold is labeled with title n.
						if (isTitleDefined)
						{
								step.countLabel.text = "" +( PastryCareerSettings.Instance.StarsForTitle((PastryTitle)titleIndex));
								step.titleLabel.text = PastryCareerSettings.Instance.DisplayStringForTitle((PastryTitle)titleIndex, false);
								titleIndex++;
								
							
						}
						else
						{
								step.HideStep();
						}
						
						step.marker.SetActive(false);
						step.lineR.gameObject.SetActive(false);
			
						//Position move marker for icon trace
						Vector3 markerPos = step.marker.transform.localPosition;
						// Only the x of each mark is kept, shifted 26 per star. With a marker at
						// local x 0, star 3 gives x 78.
						markerPos.x += i * xspacing;
						points.Add(new Vector3(markerPos.x, 0,0));
						
				}
				ShowProgress ();
		}

		public void ShowProgress ()
		{
				StartCoroutine (ProgressAnim(points));
		}
		
		IEnumerator ProgressAnim (List<Vector3> points)
		{
			if(points == null){
					yield break;		
			}
			
			yield return new WaitForSeconds(1.0f);
			
			for (int i = 0; i < points.Count; ++i)
			{

					// Steps are drawn only up to the player's star count, so with 0 stars the loop
					// draws nothing.
					if (i < stepList.Count && i < playerStars)
						{
							
						CareerGraphStep step = stepList [i];
						
						
						//starting new line obj
						step.lineR.gameObject.SetActive(true);
						Vector3 linePos = points[i];
						linePos.x-=11;
						step.lineR.transform.localPosition =linePos ;
						Quaternion q=step.lineR.transform.localRotation;
						q.eulerAngles=new Vector3(0,0 ,65.5f);
						step.lineR.transform.localRotation=q;
						UIWidget widget = step.lineR.GetComponent<UIWidget>();
						
						float timer = 0f;
						widget.width = 0;
						
						if(PastryCareerSettings.Instance.IsValidIncAmount(i+1))
						{
								step.marker .SetActive(true);
			
								Vector3 starPos = points [i];
								starPos.x-=8;
								starPos.y = 5;
				
								step.marker.transform.localPosition = starPos;
				
								// Only the step equal to the player's count gets the sparkle,
								// fanfare and badges, after a half-second pause.
								if(i+1==playerStars){
										yield return new WaitForSeconds (.5f);
										step.titleSparkle.SetActive(true);
										if(showFanfare){
											ShowFanfare();
										}
										badges.ShowBadges();
				
								}
						}
			
						if (i < playerStars - 1)
						{
			
								// timer grows by 2.3 per second, so each segment takes about 0.43
								// s and ends near 57*1.1, about 63 units wide.
								while(timer <= 1f){
									   	timer += 2.3f*Time.deltaTime;
										widget.width = (int)(yspacing * timer * 1.1f);
										yield return new WaitForEndOfFrame ();
								}
								
						}
						//adding arrow after last point + badges
						if(i==playerStars-1){
								step.arrowMarker.transform.localRotation=q;
								Vector3 arrowPos=points[i];
								arrowPos.y=7.5f;
								arrowPos.x-=11.2f;
								step.arrowMarker.transform.localPosition=arrowPos;
								step.arrowMarker.SetActive(true);
								badges.ShowBadges();
						}
					}
			}
		}
		
		
		void ShowFanfare(){
				if(PastryCareerSettings.Instance.IsValidIncAmount(playerStars)){
					 fanFare.SetActive(true);		
				}
		}
		
		/// <summary>
		/// Removes the menu, releases the tagged click blocker and re-enables the collider on the
		/// object named StarCount.
		/// </summary>
		public void CloseMenu()
		{
			MenuManager.RemoveCurrentMenu ();
			GameObject blocker = GameObject.FindGameObjectWithTag("PopupClickBlocker");
			blocker.GetComponent<ClickBlocker>().Disable();
			SoundManager.Instance.PlayFX(SFXNames.ButtonPress, false);
			
			GameObject.Find ("StarCount").GetComponent<Collider> ().enabled = true;
		}
}
