/*
 * Turns the device's sideways tilt into a rotation of this object. While the object is tipped past
 * 97% of rotationMax, it counts pouring progress, drains the source objects, fades in targets and
 * plays particles. A positive rotationMax pours on one tilt direction and a negative one on the
 * other. The negative side can also move the parent between cupcake cups through iTween, with
 * doneMoving blocking input until ReadyToPour fires. Input is ignored for 0.75 s after Start, and
 * once percentageComplete reaches percentageToReach the component posts an off notice and disables
 * itself.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GyroTilt : MonoBehaviour
{
		/// <summary>
		/// Objects switched on at every pour start and off at every pour stop, before the other
		/// particles are handled.
		/// </summary>
		public GameObject[] particlesToForceStop;

		float currentGyro;
		public bool isRightRotating;
		Vector3 rotationToSet = Vector3.zero;
		public float rotationMax=60f;
		/// <summary>
		/// Tilt times forty, truncated. Dividing it by 10 gives currentGyro in steps of 0.1.
		/// </summary>
		float tiltTenths;
		/// <summary>
		/// Added to once per frame while pouring and not scaled by time, so the default 2 against
		/// 200 needs 100 pouring frames.
		/// </summary>
		public double percentageComplete;
		public double percentageCompleteSpeed = 2;
		public double percentageToReach = 200;
		public Material materialToUpdate;
		public GameObject objectToScaleDown;
		public GameObject objectToScaleDownOther;

		public GameObject targetObjectToFadeIn;
		public List<GameObject> multiTargetObjectToFadeIn;
		/// <summary>
		/// Index of the cup now being filled in multiTargetObjectToFadeIn.
		/// </summary>
		int targetFadeInCurrent;

		public float yValueToShrinkIncrement = 0.12f;
		public float yValueToRaiseIncrement = 0.12f;
		public float rotationSpeed=5f;

		bool playingParticles;
		public List<GameObject> objectsToActivateWhenTilted;

		public string loopingSoundName;
		public string AwardAtEnd;

		private bool readyForInput;

		public Transform particleGroup;

		private bool isInEditor;

		/// <summary>
		/// False while the parent is moving to the next cup. During that time tilt reads as zero
		/// and particles stay stopped, until ReadyToPourRoutin sets it again.
		/// </summary>
		private bool doneMoving=true;

		// Use this for initialization
		void Start ()
		{
				readyForInput = false;
				if (objectToScaleDown != null)
					objectToScaleDown.SetActive (true);

				// The ShowPouring notice carries the pour direction as the string True or False.
				Dictionary<string, object> noticeData = new Dictionary<string, object> ();
				noticeData.Add ("isRightRotating", isRightRotating.ToString ());

				GetComponent<BoxCollider> ().enabled=false;

				NotificationCenter.Instance.PostEvent (NotificationNames.ShowPouring, this, noticeData);

				StartCoroutine(delayInputListening());
		}

		void OnDisable()
		{
				// Schedules one more particle stop half a second after the component is disabled.
				StartCoroutine (SanityCheckDisableParticles ());
		}

		IEnumerator delayInputListening()
		{
            // Just in case we started ouring before delaying for input
            StopParticlePouring();
				yield return new WaitForSeconds (0.75f);
				readyForInput = true;
		}

		// Update is called once per frame
		void Update ()
		{
				// Only the x axis of Input.acceleration drives the tilt; the gyroscope's own
				// values are not read.
				if (Input.gyro != null && readyForInput)
				{
						if (rotationMax > 0)
						{
								// A negative x is the pouring side when rotationMax is positive.
								// For example, x = -0.3 gives tiltTenths 12 and currentGyro 1.2.
								if (Input.acceleration.x < 0 && doneMoving)
								{
										tiltTenths = (int)(-Input.acceleration.x*40f);
										currentGyro = tiltTenths / 10;
							
								}
								else
								{
										currentGyro = 0;
								}
						}
						else
						{
								// With a negative rotationMax the pouring side is positive x. Any
								// other x, or doneMoving false, reads as no tilt.
								if (Input.acceleration.x > 0 && doneMoving)
								{
										tiltTenths = (int)(Input.acceleration.x*40);
										currentGyro = tiltTenths / 10;
							
								}
								else
								{
										currentGyro = 0;
								}
						}

						// Mathf.Lerp clamps its factor to 0..1, so any currentGyro of 0.7 or more
						// gives the full rotationMax. A currentGyro of 0.4 gives 0.6 of it, which
						// is 36 with rotationMax 60.
						float targetZRotation = Mathf.Lerp(0, rotationMax, currentGyro*1.5f);

						// Eases toward the target each frame, so the object keeps turning for a
						// while after the tilt changes.
						rotationToSet = Vector3.Lerp(rotationToSet, new Vector3(0,0, targetZRotation), Time.deltaTime * rotationSpeed);

						// The space key jumps the rotation to 1080 degrees, which is past the
						// positive threshold at once and then eases back.
						if (Input.GetKeyDown (KeyCode.Space))
						{
								rotationToSet=new Vector3(0,0,1080);
								isInEditor = true;
						}

						if (rotationMax > 0)
						{
								// Pouring happens only past 97% of the maximum; with rotationMax
								// 60 that means above 58.2 degrees.
								if (rotationToSet.z > rotationMax * 0.97f)
								{
										percentageComplete += percentageCompleteSpeed;

										// Audio plays at the sound manager's effects volume while
										// pouring and is muted when effects are off or pouring
										// stops.
										if (GetComponent<AudioSource> () != null)
										{
												if (SoundManager.sfxOn)
												{
														GetComponent<AudioSource> ().volume = SoundManager.sfxVolumen;
												}
												else
												{
														GetComponent<AudioSource> ().volume = 0;
												}
										}

										if (objectToScaleDown != null)
										{
												// Each pouring frame shrinks the source by 0.1% and
												// lowers it by yValueToShrinkIncrement.
												objectToScaleDown.transform.localScale = objectToScaleDown.transform.localScale * .999f;
												objectToScaleDown.transform.localPosition = new Vector3 (objectToScaleDown.transform.localPosition.x, objectToScaleDown.transform.localPosition.y - yValueToShrinkIncrement, objectToScaleDown.transform.localPosition.z);
										}

										if (objectToScaleDownOther != null)
										{
												objectToScaleDownOther.transform.localScale = objectToScaleDownOther.transform.localScale * .999f;
												objectToScaleDownOther.transform.localPosition = new Vector3 (objectToScaleDownOther.transform.localPosition.x, objectToScaleDownOther.transform.localPosition.y - yValueToShrinkIncrement, objectToScaleDownOther.transform.localPosition.z);
										}

										if (targetObjectToFadeIn != null)
										{
												// Alpha follows overall progress. This side uses
												// UIBasicSprite, while the negative side reads
												// UITexture.
												targetObjectToFadeIn.GetComponent<UIBasicSprite> ().alpha = (float)percentageComplete / (float)percentageToReach;
												targetObjectToFadeIn.transform.localPosition = new Vector3 (targetObjectToFadeIn.transform.localPosition.x, targetObjectToFadeIn.transform.localPosition.y + yValueToRaiseIncrement, targetObjectToFadeIn.transform.localPosition.z);
										}

										if (multiTargetObjectToFadeIn != null && multiTargetObjectToFadeIn.Count > 0)
										{
												// Progress is measured against the threshold for the
												// current cup. With 200 total and 4 cups, cup 0 is
												// full at 50 and cup 1 at 100, so cupFillRatio reaches 1 at
												// each cup's own threshold.
												float cupFillRatio=((float)percentageComplete/((float)percentageToReach/multiTargetObjectToFadeIn.Count*(targetFadeInCurrent+1)));

												multiTargetObjectToFadeIn [targetFadeInCurrent].GetComponent<UIBasicSprite> ().alpha = cupFillRatio;

												if(cupFillRatio>=1)
												{
														// On this side the next cup starts at once, with no
														// move.
														targetFadeInCurrent++;
														
												}
										}

										// Called on every pouring frame, and each call starts a
										// new routine. The isStopped checks in that routine keep
										// running systems from being restarted.
										StartParticlePouring ();
								}
								else
								{
										if (GetComponent<AudioSource> () != null)
										{
												GetComponent<AudioSource> ().volume = 0;
										}
										StopParticlePouring ();
								}
						}
						else
						{
								// rotationMax is negative here, so pouring needs the rotation to
								// be more negative than 97% of it, e.g. below -58.2 for -60.
								if (rotationToSet.z < rotationMax * 0.97f)
								{
										percentageComplete += percentageCompleteSpeed;

										if (GetComponent<AudioSource> () != null)
										{
												if (SoundManager.sfxOn)
												{
														GetComponent<AudioSource> ().volume = SoundManager.sfxVolumen;
												}
												else
												{
														GetComponent<AudioSource> ().volume = 0;
												}
										}
										
										if (objectToScaleDown != null)
										{
												objectToScaleDown.transform.localScale = objectToScaleDown.transform.localScale * .999f;
												objectToScaleDown.transform.localPosition = new Vector3 (objectToScaleDown.transform.localPosition.x, objectToScaleDown.transform.localPosition.y - yValueToShrinkIncrement, objectToScaleDown.transform.localPosition.z);
										}

										if (objectToScaleDownOther != null)
										{
												objectToScaleDownOther.transform.localScale = objectToScaleDownOther.transform.localScale * .999f;
												objectToScaleDownOther.transform.localPosition = new Vector3 (objectToScaleDownOther.transform.localPosition.x, objectToScaleDownOther.transform.localPosition.y - yValueToShrinkIncrement, objectToScaleDownOther.transform.localPosition.z);
										}

										if (targetObjectToFadeIn != null)
										{
												targetObjectToFadeIn.GetComponent<UITexture> ().alpha = (float)percentageComplete / (float)percentageToReach;
												targetObjectToFadeIn.transform.localPosition = new Vector3 (targetObjectToFadeIn.transform.localPosition.x, targetObjectToFadeIn.transform.localPosition.y + yValueToRaiseIncrement, targetObjectToFadeIn.transform.localPosition.z);
										}

										// Cup filling on this side applies only when the current
										// product type contains cupcake.
										if (multiTargetObjectToFadeIn != null && multiTargetObjectToFadeIn.Count > 0 && Singleton<GameSessionManager>.Instance.currentProduct.Type.Contains("cupcake"))
										{
												float cupFillRatio=((float)percentageComplete/((float)percentageToReach/multiTargetObjectToFadeIn.Count*(targetFadeInCurrent+1)));

												// Alpha stays 0 until 75% of the cup's threshold and
												// then only rises toward 0.25. For example, with 200
												// over 4 cups, 40 gives a ratio of 0.8 and an alpha
												// of 0.05.
												if(cupFillRatio>.75f)
														multiTargetObjectToFadeIn [targetFadeInCurrent].GetComponent<UITexture> ().alpha = (cupFillRatio-.75f);

												if(cupFillRatio>=1)
												{
														// A full cup is snapped to opaque before the move
														// starts.
														multiTargetObjectToFadeIn [targetFadeInCurrent].GetComponent<UITexture> ().alpha = 1;

														Debug.Log(targetFadeInCurrent);
														// This can fire on every frame while cupFillRatio stays at
														// or above 1. Each call starts another move
														// coroutine, and targetFadeInCurrent only advances
														// 0.5 s after the tween ends.
														StopAndMove(targetFadeInCurrent);
												}
										}

										// While the parent is moving, the particles are stopped
										// even though progress is still counted.
										if(doneMoving)
												StartParticlePouring();
										else
												StopParticlePouring();
								}
								else
								{
										if (GetComponent<AudioSource> () != null)
										{
												GetComponent<AudioSource> ().volume = 0;
										}
										StopParticlePouring ();
								}
						}

						// The angle is kept in rotationToSet and never read back from the
						// transform.
						transform.localEulerAngles = rotationToSet;
				}

				// The end check runs outside the input block and resets progress to 0 before the
				// component disables itself.
				if (percentageComplete >= percentageToReach)
				{
						// Particles are stopped here only if the activation list exists.
						if (objectsToActivateWhenTilted != null)
						{
								StopParticlePouring ();
						}

						if (GetComponent<AudioSource> () != null)
						{
								GetComponent<AudioSource> ().volume = 0;
						}

						percentageComplete = 0;

						Dictionary<string, object> noticeData = new Dictionary<string, object> ();
						noticeData.Add ("off", "nothing");

						NotificationCenter.Instance.PostEvent (NotificationNames.ShowPouring, this, noticeData);

						// Disabling triggers OnDisable, which stops the particles again half a
						// second later.
						this.enabled = false;
				}
		}

		void StartParticlePouring()
		{
            StartCoroutine(StartParticlePouringRoutin());
        }
        IEnumerator StartParticlePouringRoutin()
        {
            // Force-stopped objects come back on before the pour particles are restarted.
            for (int i = 0; i < particlesToForceStop.Length; i++)
            {
                particlesToForceStop[i].SetActive(true);
            }

            // We yield return null before Starting the pour,
            // to make sure Stop() has propagated in engine
            foreach (GameObject objectToActivate in objectsToActivateWhenTilted)
            {
                if (objectToActivate != null)
                {
                    objectToActivate.SetActive(true);
                    if (objectToActivate.GetComponent<ParticleSystem>() != null)
                    {
                        objectToActivate.GetComponent<ParticleSystem>().time = 0;
                        yield return null;
                        if (objectToActivate.GetComponent<ParticleSystem>().isStopped)
                        {
                            objectToActivate.GetComponent<ParticleSystem>().Play(true);
                        }
                    }

                    // GetComponentsInChildren includes the object's own system, so a root still
                    // stopped is played here too. Play(true) also starts its children.
                    ParticleSystem[] allPs = objectToActivate.GetComponentsInChildren<ParticleSystem>();
                    foreach (ParticleSystem p in allPs)
                    {
                        if (p.isStopped)
                        {
                            p.time = 0;
                            p.Play(true);
                        }
                    }
                }
            }


            playingParticles = true;
            yield return null;
        }

		void StopParticlePouring()
		{
            StartCoroutine(StopParticlePouringRoutin());
        }
        IEnumerator StopParticlePouringRoutin()
        {
            // First force stop any other particles that were requested to be forced off
            for (int i = 0; i < particlesToForceStop.Length; i++)
            {
                particlesToForceStop[i].SetActive(false);
            }

            // playingParticles is cleared at once, before the rest are stopped a frame later.
            playingParticles = false;

            // Then Wait for propagation before Starting to Stop the rest
            yield return null;

            // Now Stop the rest
            foreach (GameObject objectToActivate in objectsToActivateWhenTilted)
            {
                if (objectToActivate != null)
                {
                    // I Hope here it is safe to enable them at each call...
                    objectToActivate.SetActive(true);

                    // The objects stay active and only their particle systems are stopped, with
                    // Stop(true) also covering children.
                    if (objectToActivate.GetComponent<ParticleSystem>() != null)
                    {
                        objectToActivate.GetComponent<ParticleSystem>().time = 0;

                        if (!objectToActivate.GetComponent<ParticleSystem>().isStopped)
                        {
                            objectToActivate.GetComponent<ParticleSystem>().Stop(true);
                        }
                    }

                    ParticleSystem[] allPs = objectToActivate.GetComponentsInChildren<ParticleSystem>();
                    foreach (ParticleSystem p in allPs)
                    {
                        if (!p.isStopped)
                        {
                            p.time = 0;

                            p.Stop(true);
                        }
                    }
                }
            }
        }

		void StopAndMove(int targetCurrent)
		{
				// doneMoving goes false at once, so tilt is ignored and particles stop until the
				// move and ReadyToPourRoutin finish.
				doneMoving = false;
                StartCoroutine(StopAndMoveRoutin(targetCurrent));
        }
        IEnumerator StopAndMoveRoutin(int targetCurrent)
        {
            Debug.Log("Moving Bowl to pour...");

            yield return new WaitForSeconds(.25f);

            // Each case moves the parent to a fixed local position for the next cup over 0.55 s.
            // iTween then sends ReadyToPour to this object.
            switch (targetCurrent)
            {
                case 0:
                    Debug.Log("Move to pour 2");

                    iTween.MoveTo(transform.parent.gameObject, iTween.Hash("position", new Vector3(148.31f, 184.908f, 0),
                                                                           "time", .55f,
                                                                           "islocal", true,
                                                                           "easeType", "easeOutBack",
                                                                           "oncompletetarget", gameObject,
                                                                           "oncomplete", "ReadyToPour"));
                    break;
                case 1:
                    Debug.Log("Move to pour 3");

                    // Cases after the first wait one extra frame before starting the tween.
                    yield return null;

                    iTween.MoveTo(transform.parent.gameObject, iTween.Hash("position", new Vector3(247.5f, 186.88f, 0),
                                                                           "time", .55f,
                                                                           "islocal", true,
                                                                           "easeType", "easeOutBack",
                                                                           "oncompletetarget", gameObject,
                                                                           "oncomplete", "ReadyToPour"));
                    break;
                case 2:
                    Debug.Log("Move to pour 4");

                    yield return null;

                    iTween.MoveTo(transform.parent.gameObject, iTween.Hash("position", new Vector3(188.22f, 211.58f, 0),
                                                                       "time", .55f,
                                                                       "islocal", true,
                                                                       "easeType", "easeOutBack",
                                                                       "oncompletetarget", gameObject,
                                                                       "oncomplete", "ReadyToPour"));
                    break;
                case 3:
                    Debug.Log("Move to pour 5");

                    yield return null;

                    iTween.MoveTo(transform.parent.gameObject, iTween.Hash("position", new Vector3(293.56f, 211.59f, 0),
                                                                       "time", .55f,
                                                                       "islocal", true,
                                                                       "easeType", "easeOutBack",
                                                                       "oncompletetarget", gameObject,
                                                                       "oncomplete", "ReadyToPour"));
                    break;
                case 4:
                    Debug.Log("Move to pour 6");
                    yield return null;

                    iTween.MoveTo(transform.parent.gameObject, iTween.Hash("position", new Vector3(234.521f, 235.501f, 0),
                                                                       "time", .55f,
                                                                       "islocal", true,
                                                                       "easeType", "easeOutBack",
                                                                       "oncompletetarget", gameObject,
                                                                       "oncomplete", "ReadyToPour"));
                    break;
                // An index past 4 starts no tween, so ReadyToPour is not called from here and
                // doneMoving stays false.
                default:
                    print("More cupcakes than case for movement");
                    break;
            }
        }

		void ReadyToPour()
		{
                StartCoroutine(ReadyToPourRoutin());
        }
        IEnumerator ReadyToPourRoutin()
        {
            Debug.Log("Ready to Pour again");

            // Half a second after the tween ends, input resumes and the next cup becomes the
            // target.
            yield return new WaitForSeconds(.5f);

            doneMoving = true;
            targetFadeInCurrent++;
        }

        IEnumerator SanityCheckDisableParticles()
        {
            // Runs StopParticlePouring once more after a 0.5 s wait.
            yield return new WaitForSeconds(.5f);
            StopParticlePouring();
        }
}
