/*
 * Shows the oven's countdown popup. On first activation it scales in and counts ovenTime seconds
 * down frame by frame, then scales out. It then stops all audio, plays the finish sound and ends
 * the phase two seconds later.
 */
using UnityEngine;
using System.Collections;

public class OvenPopUp : MonoBehaviour {

    public UILabel timeLabel;
    public int ovenTime = 3;

	// Use this for initialization
	void Start () {
        Show();
        StartCoroutine("OvenTimer");
	}

    IEnumerator OvenTimer() {
        SoundManager.Instance.PlayVO(VONames.GetParentsPermission);
        float target = 0.0f;

        float current = ovenTime;
        while (current > target) {
            current -= Time.deltaTime;
            // Rounding keeps 15 on the label until less than 14.5 s remain, and the label always
            // ends on 0.
            SetTime((int)Mathf.Round(current));
            yield return null;
        }
        current = target;
        SetTime((int)Mathf.Round(current));

        Hide();
    }

    private void SetTime(int time) {
        timeLabel.text = string.Empty + time;
    }

    public void Show() {
        iTween.ScaleTo(gameObject, iTween.Hash("islocal", true, "x", 1.0f, "y", 1.0f, "z", 1, 
            "time", 0.25, "easeType", "easeInOutQuad", "onComplete", "OnShowFinish"));
    }

    public void OnShowFinish() { }

    private void Hide() {
        iTween.ScaleTo(gameObject, iTween.Hash("x", 0.0f, "y", 0.0f, "z", 0.0f, "time", 0.25,
            "easeType", "easeInOutQuad", "onComplete", "OnHideFinish"));
    }

    public void OnHideFinish() {
        SoundManager.Instance.StopAudio();
        StartCoroutine("OnFinishSequence");
    }

    public IEnumerator OnFinishSequence() {
        SoundManager.Instance.PlayFX(SFXNames.TimerFinish , false);
        yield return new WaitForSeconds(2.0f);
        GameSessionManager.Instance.EndPhase();
    }     
	
    
}
