/*
 * Picks this object's texture from the choices recorded for the current product. It maps a chosen
 * value through parallel lists to a texture name, and can append a second choice for a combined
 * name. It builds the bundle path with the current resolution type, loads the texture, assigns it
 * to the UITexture and hides the object when the path matches blankChoiceName.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using GarviVel;

public class VariableTexture : MonoBehaviour {

    public string basePath = "PastryChef/Cake_Items/";
    public string subPath = "CakePans/";
    public string subPathTwo = "Cakes/";
    public string choiceString = "cakepans";
    public string choiceStringTwo = "cakepans"; 
    public int choiceIndexNumber;
    public int choiceIndexNumber2;
    public bool hasCompoundInfluence;
    public bool canBeBlank;
    public string blankChoiceName;
    public List<string> variables;
    public List<string> variablesTwo;
    public List<string> variableTextures;
    public List<string> variableTexturesTwo;
    
    private void Start ()
    {
        StartSwitching();
    }

    // separate method so that it can be called externally
    public void StartSwitching()
    {
        // Builds the full base path locally, so basePath stays the same between calls.
        string fullBasePath = "Textures/" + basePath+subPath + "/";

        string path = string.Empty;
        string pathTwo = string.Empty;
        
        // The chosen value at choiceIndexNumber is matched against variables; the last match sets
        // choiceString from variableTextures at the same index, and no match leaves choiceString
        // unchanged.
        if(GameSessionManager.Instance.currentProductItemChoices[choiceIndexNumber] != null)
        {
            for(int i=0;i<variables.Count;i++)
            {
                if(variables[i] == GameSessionManager.Instance.currentProductItemChoices[choiceIndexNumber])
                {
                    choiceString = variableTextures[i];
                }
            }
        }
        
        // E.g. choiceString round gives fullBasePath + round_ followed by the resolution type
        // name.
        path = fullBasePath + choiceString + "_" + ResolutionManager.CurrentResolutionType().ToString();
        // The comparison is made against the whole built path, so blankChoiceName must hold the
        // full path; deactivating the object does not stop the texture from loading below.
        if(path == blankChoiceName)
        {
            this.gameObject.SetActive(false);
        }
        
        if(!hasCompoundInfluence)
        {
            SwitchTexture(fullBasePath + choiceString + "_" + ResolutionManager.CurrentResolutionType().ToString());
        }
        else
        {
            // The second choice works like the first, using choiceIndexNumber2, variablesTwo and
            // variableTexturesTwo.
            if(GameSessionManager.Instance.currentProductItemChoices[choiceIndexNumber2] != null)
            {
                for(int i=0;i<variablesTwo.Count;i++)
                {
                    if(variablesTwo[i] == GameSessionManager.Instance.currentProductItemChoices[choiceIndexNumber2])
                    {
                        choiceStringTwo = variableTexturesTwo[i];
                    }
                }
            }
            
            Debug.LogWarning("Loaded choice of " + path);
            // The two names are joined with no separator, e.g. round and choc give fullBasePath +
            // roundchoc_ followed by the resolution type name.
            path = fullBasePath + choiceString + choiceStringTwo + "_" + ResolutionManager.CurrentResolutionType().ToString();
            
            if(path == blankChoiceName)
            {
                this.gameObject.SetActive(false);
            }
            
            SwitchTexture(path);
        }
    }

    /// <summary>
    /// Loads a texture from the asset bundle; if the result is null, the current texture stays and
    /// an error is logged.
    /// </summary>
    public void SwitchTexture(string graphicPath)
    {
        Debug.LogWarning("Loading texture of " + graphicPath);

        Texture2D texToUse = (Texture2D)Singleton<AssetManager>.Instance.GetAssetFromBundle(graphicPath);
        if (texToUse != null) 
        {
            gameObject.GetComponent<UITexture>().mainTexture = texToUse;
                                  
            // After each new texture, a PotentiallyBlankTexture on the object re-checks whether it
            // is blank.
            if (GetComponent <PotentiallyBlankTexture>() != null)
            {
                GetComponent <PotentiallyBlankTexture>().DetermineIfBlank();
            }
        }
        else
        {
            Debug.LogError("Could not Loading texture of " + graphicPath);
        }
    }
}
