/*
 * Asset listing one pet's animation blocks. RenameElements, called from Update, sets each block's
 * name and each body-part entry's name to the text of its state or body part enum.
 */
using UnityEngine;
using System.Collections.Generic;
using AssetBundles;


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
        foreach (var block in animationBlocks)
        {
            block.name = block.animationStates.ToString();
            foreach (var partAnimation in block.bodyPartAnimation)
            {
                partAnimation.name = partAnimation.bodyPart.ToString();

            }
        }
    }
}
