using UnityEngine;

/// <summary>
/// The mouth animation of Ralvovik, the figure on the town menu. MenuUIController holds it in
/// mouthAnim; nothing is called on it.
/// </summary>
public class RalvovikMouthMove : MonoBehaviour
{
}
