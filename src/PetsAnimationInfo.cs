using UnityEngine;
using System.Collections.Generic;
using AssetBundles;


/// <summary>
/// Runs in edit mode so the list entries are named after their enums in the inspector.
/// </summary>
[ExecuteInEditMode]
public class PetsAnimationInfo : ScriptableObject
{
	// A Pet's Animation Collection
	public string PetName;
	public List<AnimationBlock> animationBlocks;

    void Update()
    {
        RenameElements();
    }

    private void RenameElements()
    {
        foreach (var i in animationBlocks)
        {
            i.name = i.animationStates.ToString();
            foreach (var j in i.bodyPartAnimation)
            {
                j.name = j.bodyPart.ToString();

            }
        }
    }
}
