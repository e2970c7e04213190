using System;
using System.Collections.Generic;

/// <summary>
/// One entry of a pet's animation collection (PetsAnimationInfo): an animation state and the body
/// parts it animates. The names are kept equal to the enum values for the inspector.
/// </summary>
[Serializable]
public class AnimationBlock
{
	public string name;
	public PetController.PetAnimationStates animationStates;
	public List<BodyPartAnimation> bodyPartAnimation = new List<BodyPartAnimation>();

	[Serializable]
	public class BodyPartAnimation
	{
		public string name;
		public PetController.PetBodyParts bodyPart;
	}
}
