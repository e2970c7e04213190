/*
 * Moves background layers toward offsets driven by the arrow keys and device acceleration, each
 * layer at its own speed, giving a parallax effect. Awake records each layer's start position, and
 * CalculateSpeeds gives each layer a speed. Every FixedUpdate, GetTilt builds a tilt vector of
 * length at most 1. That vector is scaled by maxDistFromStart, restricted to the axes chosen by
 * tiltDirection, and eased toward from the start position.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class ParralaxTiltTextures : MonoBehaviour {

  public enum eTiltDirection { FREE, HORIZONTAL, VERTICAL }
  public List<GameObject> backgrounds;
  public eTiltDirection tiltDirection;
  public float maxDistFromStart;
  public float topSpeed;
  public float speedDifference;
	
  Vector3 currentTiltVec = Vector3.zero;
  List<float> movementSpeeds;
  List<Vector3> startPositions;

  void Awake() {
	  startPositions = new List<Vector3>();
    
    for(int i = 0; i < backgrounds.Count; i++) {
    	if(backgrounds[i] == null) continue;
      startPositions.Add(backgrounds[i].transform.localPosition);
    }

    CalculateSpeeds();
  }

  void CalculateSpeeds() {
    movementSpeeds = new List<float>();
    movementSpeeds.Add(topSpeed);

    for(int i = 1; i < backgrounds.Count; i++) {
      // Speeds fall off with index: topSpeed 4 and speedDifference 0.5 give 4, 2, 1 and 0.67 for
      // four layers.
      movementSpeeds.Add(topSpeed * (speedDifference/ i));
    }
  }

	// Update is called once per frame
	void FixedUpdate () {

    GetTilt();

    // don't mess with the background, it's located back at start
    // otherwise there is no movement to perform
    if(currentTiltVec.sqrMagnitude == 0) {
      return;
    }

    for(int i = 0; i < backgrounds.Count; i++) {

      Vector3 distFromStart = Vector3.zero;

      // Free movement direction
      switch(tiltDirection) {
        case eTiltDirection.FREE:
          distFromStart = new Vector3(currentTiltVec.x * maxDistFromStart,
                                      currentTiltVec.y * maxDistFromStart,
                                      0.0f);
          break;

        // X movement only
        case eTiltDirection.HORIZONTAL:
          distFromStart = new Vector3(currentTiltVec.x * maxDistFromStart,
                                      0.0f,
                                      0.0f);
          break;

        // Y movement only
        case eTiltDirection.VERTICAL:
          distFromStart = new Vector3(0.0f,
                                      currentTiltVec.y * maxDistFromStart,
                                      0.0f);
          break;
      }

      Vector3 desiredPos = startPositions[i] + distFromStart;

      // The Lerp factor is speed times the step time. At speed 4 and a 0.02 s step, a layer covers
      // 8% of its remaining gap per step; a factor of 1 or more snaps it to the target.
      backgrounds[i].transform.localPosition = Vector3.Lerp(backgrounds[i].transform.localPosition, desiredPos, movementSpeeds[i] * Time.deltaTime);
    }
	}

  void GetTilt() {

    Vector3 tilt = Vector3.zero;

    // use keyboard arrows
    if(Input.GetKey(KeyCode.LeftArrow)) {
      tilt.x -= 1.0f;
    }

    if(Input.GetKey(KeyCode.RightArrow)) {
      tilt.x += 1.0f;
    }

    // use phone orientation in device
    tilt += (Input.acceleration * 15);

    // Acceleration is scaled by 15, and its z also counts toward the length. A device lying flat,
    // with z near -1, is therefore normalized so that x and y shrink about fifteenfold. When
    // acceleration is zero, one arrow alone gives (±1, 0, 0), and both arrows cancel.
    currentTiltVec = tilt;

    // normalize to 1.0f
    if(currentTiltVec.sqrMagnitude > 1.0f) {
      // Caps the length at 1, so no layer targets a point more than maxDistFromStart from its
      // start.
      currentTiltVec.Normalize();
    }
  }
}
