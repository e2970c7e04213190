/*
 * On each collision, sends functionName to objectToMessage with the other object; a missing
 * receiver is not an error.
 */
using UnityEngine;

public class MessageOnCollision : MonoBehaviour {

	public GameObject objectToMessage;
	public string functionName;
	
	void OnCollisionEnter(Collision other)
	{
		objectToMessage.SendMessage(functionName, other.gameObject, SendMessageOptions.DontRequireReceiver);
	}
}
