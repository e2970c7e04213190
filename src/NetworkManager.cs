/*
 * Keeps one persistent NetworkManager and runs delayed connectivity checks that report back by
 * method name. The first instance to wake is kept across scene loads, and Instance finds or
 * creates one when none is set.
 */
using System.Net.Sockets;
using System.Collections;
using UnityEngine;

public class NetworkManager : MonoBehaviour
{
	static NetworkManager instance = null;
	bool simulateNoInternetConnection = false;
	bool hasInternetConnection = true;

	void Start()
	{

	}

	void Awake()
	{
		if (instance == null)
		{
			instance = this;
			DontDestroyOnLoad(transform.gameObject);
		}
	}

	public static NetworkManager Instance()
	{
		if (instance == null)
		{
			instance = (NetworkManager) FindObjectOfType(typeof(NetworkManager));
			if (instance == null)
			{
				instance = new GameObject("NetworkManager").AddComponent<NetworkManager>();
			}
		}
		return instance;
	}

	/// <summary>
	/// Both overloads start the same coroutine. Results arrive through SendMessage, so the target
	/// object needs a method with exactly that name.
	/// </summary>
	public void YieldForConnection(GameObject objectToCall, string functionToCallAfter, string functionToCallOnFail = null)
	{
		StartCoroutine(YieldForConnectionIEnumerator("www.google.com", objectToCall, functionToCallAfter, functionToCallOnFail));	
	}

	public void YieldForConnection(string connection, GameObject objectToCall, string functionToCallAfter, string functionToCallOnFail = null)
	{
		StartCoroutine(YieldForConnectionIEnumerator(connection, objectToCall, functionToCallAfter, functionToCallOnFail));	
	}

	public IEnumerator YieldForConnectionIEnumerator(string connection, GameObject objectToCall, string functionToCallAfter, string functionToCallOnFail = null)
	{
		yield return new WaitForSeconds(.1f);

		// Only the device's reported reachability is checked here.
		if (Application.internetReachability == NetworkReachability.NotReachable) 
			hasInternetConnection = false;
		else
			hasInternetConnection = true;

		// If no failure name was given, a failed check calls nothing.
		if(hasInternetConnection){
			objectToCall.SendMessage(functionToCallAfter);
		}else if(functionToCallOnFail != null) {
			objectToCall.SendMessage(functionToCallOnFail);
		}
	}

}
