/*
 * Shares the current game state as a static string, one of three named values.
 */
using UnityEngine;

public class GameState {
	public static string miniGameSelection = "miniGameSelection";
	public static string miniGamePlaying = "miniGamePlaying";
	public static string miniGameEnding = "miniGameEnding";

	public static string currentGameState;
}
