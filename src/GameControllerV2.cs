using UnityEngine;

/// <summary>
/// Sits on the baking scene's "GameController" object and says how the game was entered;
/// TutorialManager runs the dry-mix tutorial when it is start_Certificate.
/// </summary>
public class GameControllerV2 : MonoBehaviour
{
	public enum GameState
	{
		start_Certificate
	}

	public GameState gameStateStart;
}
