/*
 * The rinse tool. Show tweens it to local x 45 and then enables its collider. Presses on it loop
 * the rinse sound and run the water particles until release. Hide forces a release, blocks further
 * input, tweens back to startPos and only then calls OnStepComplete on the RinseSequence passed to
 * Show.
 */
using UnityEngine;
using System.Collections;

public class ShowerHead : MonoBehaviour 
{
    RinseSequence rinseSequence;
    Vector3 startPos;
    
    public Collider waterCollider;
    public ParticleSystem waterEffect;
    bool isSoundPlaying; 
    
    float tweenDur = .75f;
    
    void Awake()
    {
        startPos = transform.localPosition;
        
        // Water stays off until the first press.
        waterEffect.Stop(true);
    }
    
    public void Show(RinseSequence controller)
    {
        this.rinseSequence = controller;
        StartCoroutine(ShowRoutine());       
    }
    IEnumerator ShowRoutine()
    {
        //Tween to target position	
        Vector3 tweenDest = startPos;
        tweenDest.x = 45;
        iTween.MoveTo(gameObject, iTween.Hash("position", tweenDest, "time", tweenDur, "delay", 0f, "islocal", true, "easeType", "easeOutBack" ) );
        yield return new WaitForSeconds(tweenDur);
        
        //Enable hit collider
        GetComponent<Collider>().enabled = true;
    }
    public void Hide()
    {
        // Calling OnPress(false) stops the sound and water even if the finger is still down when
        // the last bubble goes.
        OnPress(false);
        GetComponent<Collider>().enabled = false;
		GetComponent<UIDragObject>().enabled = false;
        StartCoroutine(HideRoutine());
    }
    IEnumerator HideRoutine()
    {   
        iTween.MoveTo(gameObject, iTween.Hash("position", startPos, "time", tweenDur, "delay", 0f, "islocal", true, "easeType", "easeOutBack" ) );
        yield return new WaitForSeconds(tweenDur);
        rinseSequence.OnStepComplete();
    }
    void OnPress(bool val)
    {
        if(val)
        {
            // isSoundPlaying keeps repeated press messages from starting a second looped sound.
            if(!isSoundPlaying)
            {
                Singleton<SoundManager>.Instance.PlayFX(SFXNames.Rinse, true);
                isSoundPlaying = true;
            }
              
            waterEffect.Play(true);
        }
        else
        {
            
            if(isSoundPlaying)
            {
                Singleton<SoundManager>.Instance.StopFX(SFXNames.Rinse);
                isSoundPlaying = false;
            }
               
            waterEffect.Stop(true);
        }
    }
}
