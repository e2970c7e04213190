/*
 * Base class for game steps. On each game state change, a step calls Init when the manager's
 * current step number equals its step field. When Skip is set, Init advances the game state at
 * once.
 */
using UnityEngine;
using System.Collections.Generic;

public class PetVetGameStepBase : CSMonoBehaviour {
	public PetVetGameManager.eGameState desiredGameState;
	public int step;
	public bool Skip = false;
	public PetVetGameManager.GameSteps stepName;

	public int Step {
		get {
			return this.step;
		}
		set {
			step = value;
		}
	}
	
	public virtual void Awake(){
	}
	
	public virtual void Init () {
		if(Skip){
			PetVetGameManager.Instance.StepGameState ();
		}
	}
	
	public virtual void OnGameStateChanged(Dictionary<string, object> parms){
		if(PetVetGameManager.Instance.CurrentGameStepNumber == step){
			Init();
		}
	}
	
	public virtual void OnExit(){
		PetVetGameManager.Instance.StepGameState ();
	}

	public virtual void OnStepComplete(){
	}
}
