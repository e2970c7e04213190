using UnityEngine;

/// <summary>
/// Used to control what stage of the process in mixing and preparing for cooking cupcake
/// </summary>
public enum GameStates {

	/// <summary>
	/// Declaration order gives the values 0 to 7. Reordering changes them.
	/// </summary>
	StartPhase,
	DryPhase,
	WetPhase,
	FlavorPhase,
	BakingPhase,
	FrostingPhase, 
	DecorPhase,
	CompletedPhase

};
