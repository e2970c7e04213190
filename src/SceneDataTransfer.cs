/*
 * Lazily created static holder that carries the chosen pet, two props, a custom step and a task id
 * across scene loads.
 */
using UnityEngine;

public class SceneDataTransfer {
	
	// singleton
	private static SceneDataTransfer instance;
	
	public PetData petData; 
	public PetProp req1;
	public PetProp req2;
	
	public PetVetGameManager.GameSteps customStep;
	
	
	public int taskId = -1;
	
	
	// getter
	public static SceneDataTransfer Instance {
		get {
			if( instance == null ){
				instance = new SceneDataTransfer();
			}
			return instance;
		}
	}
	
	/// <summary>
	/// Clearing the static makes the next Instance access build a fresh object with the default
	/// values.
	/// </summary>
	public void Destroy(){
		instance = null;
	}
}
