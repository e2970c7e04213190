using UnityEngine;

/// <summary>
/// The eye animation of Ralvovik, the figure on the town menu. MenuUIController holds it in
/// eyeAnim; nothing is called on it.
/// </summary>
public class RalvovikEyesMove : MonoBehaviour
{
}
