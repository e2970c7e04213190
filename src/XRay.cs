/*
 * Sets up the cutout shader on the X-ray tool. It points the shader at the UI root, adds the
 * UITexture of each direct child named "PainPoint" under the object tagged PetXRay, and
 * initializes the shader with that object's own texture. timeToFinish gives the premium or
 * standard base time.
 */
using UnityEngine;
using System.Collections.Generic;

public class XRay : MonoBehaviour
{
    public bool isPremium;
    public float timeToFinish
    {
        get
        {
            return isPremium ? TreatmentConstants.premiumItemBaseTime : TreatmentConstants.standardItemBaseTime;
        }
    }
    
    void Start()
    {
        Setup();
    }

    void Setup()
    {
        CutoutShaderInterface csi = GetComponentInChildren<CutoutShaderInterface>();
        csi.root = PetVetGameManager.Instance.UIRoot.transform;
        Transform petXRay = GameObject.FindGameObjectWithTag("PetXRay").transform;
        List<Transform> pps = new List<Transform>();
        //Resolve the painpoints reuired for the CutoutShader
        if (csi.TargetTextures == null)
        {
            csi.TargetTextures = new List<UITexture>();
        }
        // Only direct children are checked, so pain points nested deeper are not added.
        for (int i = 0; i < petXRay.childCount; i++)
        {
            if (petXRay.GetChild(i).name == "PainPoint")
                csi.TargetTextures.Add(petXRay.GetChild(i).GetComponent<UITexture>());
        }

        csi.Init(petXRay.GetComponent<UITexture>());
    }
}
