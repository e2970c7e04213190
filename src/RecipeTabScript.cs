/*
 * Shows the recipe popup on request, except once the session has reached the completed phase.
 */
using UnityEngine;

public class RecipeTabScript : MonoBehaviour 
{
    public GameObject popUpPrefab;

    public void Show()
    {
        if (Singleton<GameSessionManager>.Instance.gameState != GameStates.CompletedPhase)
            RecipeDisplayCheck.ShowRecipe();
    }





}
