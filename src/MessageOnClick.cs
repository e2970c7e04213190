/*
 * When clicked, sends methodName to objectToMessage, passing this button's GameObject as the
 * argument.
 */
using UnityEngine;

public class MessageOnClick : MonoBehaviour {
	
	public GameObject objectToMessage;
	public string methodName;
	
	void OnClick () 
	{
		Debug.Log("button clicked");
		if(objectToMessage != null)
		{
		
			objectToMessage.SendMessage(methodName, gameObject);			
		}
	}
}
