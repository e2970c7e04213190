/*
 * Runs the medication step. Unless Skip is set, Init shows a pill list. A pill arrives in one of
 * two ways: the list hides and passes a texture, and the bottle tweens in; or a drag starts from
 * the list, and the bottle snaps under the touch. Both paths aim the bottle at the parent of the
 * object named "HeadPoint", give it the pill texture and pick the particle texture.
 * MedicineApplied later shows the heal effect and advances after 0.75 s.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MedicationSequence : PetVetGameStepBase 
{
    public MedicationObject medicineBottle;
    public GameObject healEffect;
    public GenericItemSelectionDisplay PillSelection;
    public Color[] particlesColor;
    public Texture[] particlesTexture;
    float tweenDur = .75f;
	
	public override void OnGameStateChanged(Dictionary<string, object> parms)
	{
		base.OnGameStateChanged(parms);
		
        
       
	}
    
    public override void Init()
    {
        base.Init();
       
        if (!Skip)
        {
            ShowPillSelection();
        }
        
    }
    void ShowPillSelection()
    {
        PillSelection.Show();
        PillSelection.onHidePassTexture = PillSelected;
    }
    void PillSelected(Texture tex)
    {
        medicineBottle.target = GameObject.Find("HeadPoint").transform.parent.gameObject;
        medicineBottle.Show(this);
        medicineBottle.GetComponent<UITexture>().mainTexture = tex;

        ConfigureParticle(tex);
    }

    public void PillDragged(Texture tex , Transform dragSource)
    {
       
        medicineBottle.target = GameObject.Find("HeadPoint").transform.parent.gameObject;
        
        medicineBottle.GetComponent<UITexture>().mainTexture = tex;
        medicineBottle.SnapToMouse(this,  dragSource);
        
        PillSelection.SilentHide();

        ConfigureParticle(tex);
    }



    void ConfigureParticle(Texture refTexture)
    {
        Texture baseTexture = (Texture)Singleton<AssetManager>.Instance.GetAsset("PetVet_UI_Original Pill", "petvet/textures/pill");

        ParticleSystemRenderer pr = medicineBottle.GetComponentInChildren<ParticleSystemRenderer>();
        pr.material.mainTexture = baseTexture;

        ParticleSystem ps = pr.GetComponent<ParticleSystem>();
        ParticleSystem.MainModule main = ps.main;

        // The pill texture's name must end in a digit from 1 up to particlesTexture.Length; a name
        // ending in "3" gives index 2. int.Parse throws on a non-digit last character.
        int particleTextureIndex = int.Parse(refTexture.name[refTexture.name.Length - 1].ToString())  -1;
        pr.material.mainTexture = particlesTexture[particleTextureIndex];


    }
    public void MedicineApplied()
    {
        StartCoroutine(ApplyMedication());
    }
	IEnumerator ApplyMedication()
	{
		if(healEffect != null)
		   healEffect.SetActive(true);
		   
		// healEffect is optional, and the wait runs either way before the step completes.
		yield return new WaitForSeconds(tweenDur);
		
        OnStepComplete();
	}
    public override void OnStepComplete()
    {
        base.OnStepComplete();

        PetVetGameManager.Instance.StepGameState();
    }


}
