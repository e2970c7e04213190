public class PetVetNotificationNames
{
	// when the player chooses a pet to take care of from the office
	public static string PetSelected = "PetSelected";
	
	// when the player has determined where on the pet is damaged
	public static string PainPointDetermined = "PainPointDetermined";
	
	/// <summary>
	/// Sent when the game state changes; subscribers read
	/// PetVetGameManager.Instance.currentGameState instead of the parameters.
	/// </summary>
	public static string GameStateSwitched = "GameStateSwitched";

	/// <summary>
	/// Parameters must hold a "PetVetToolItem" entry, or the manager logs an error and keeps the
	/// previous tool.
	/// </summary>
	public static string ToolSelected = "ToolSelected";
}
