/*
 * At start, assigns one fixed egg-drop frame loaded from Resources to the sprite.
 */
using UnityEngine;

public class EggAnimation : MonoBehaviour {

	public UI2DSprite sprite;

	void Start () 
	{
		sprite.sprite2D = (Sprite) Resources.Load("Animation/Animator/New Egg/EggDrop_014", typeof(Sprite)) ;
	}
	
	void Update () {
	
	}
}
