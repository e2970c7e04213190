/*
 * Gathers all XRayOverlapZone children and splits them into possible pain points and other bones.
 * When the game manager's XrayInitState is set, it marks one random pain point as the tracked zone
 * and records it as the current pain point.
 */
using UnityEngine;
using System.Collections.Generic;

public class PetPainPointController : MonoBehaviour
{
    public Vector3 Location;
    public List<XRayOverlapZone> points;

    public bool painPointExist;

    private List<XRayOverlapZone> painPoints = new List<XRayOverlapZone>();
    private List<XRayOverlapZone> otherBones = new List<XRayOverlapZone>();

    // Use this for initialization
    void Awake()
    {
        points = new List<XRayOverlapZone>(GetComponentsInChildren<XRayOverlapZone>());

        foreach (XRayOverlapZone point in points)
        {
            if (point.isPossiblePainPoint)
                painPoints.Add(point);
            else
                otherBones.Add(point);

            point.controller = this;
        }

        SetupPaintPointMeter();
    }

    void SetupPaintPointMeter()
    {
        foreach (XRayOverlapZone point in painPoints)
            point.isTrackedZone = false;

        if (PetVetGameManager.XrayInitState)
        {
            // Random.Range with ints excludes the maximum, so with 4 pain points the index runs
            // from 0 to 3; an empty list would make painPoints[0] throw.
            int ppIndex = UnityEngine.Random.Range(0, painPoints.Count);
            painPoints[ppIndex].isTrackedZone = true;
            painPointExist = true;

            PetVetGameManager.Instance.currentPainPoint = painPoints[ppIndex].painPoint;
        }
        else
            painPointExist = false;
    }

    public bool CheckAllBonesScanned()
    {
        return points.TrueForAll(p => p.isAlreadyScanned == true);
    }
}
