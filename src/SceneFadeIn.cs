/*
 * Fades this overlay out and destroys it: after 1.8 seconds its alpha tweens to zero over one
 * second, the configured message goes to objectToMessage, and 1.8 seconds later the object is
 * destroyed. Outside the intro splash, or when the splash is skipped, the logo and label are shown
 * first.
 */
using UnityEngine;
using System.Collections;

public class SceneFadeIn : MonoBehaviour
{

    public GameObject logo;
    public GameObject label;

    public bool introScene;
    public GameObject objectToMessage;
    public string messageToSend;

    void Start()
    {
        if (introScene && !Constants.skipSplashScreen)
        {
            StartCoroutine("SelfDestruct");
        }
        else
        {
            logo.SetActive(true);
            label.SetActive(true);
            StartCoroutine("SelfDestruct");
        }

    }

    IEnumerator SelfDestruct()
    {
        yield return new WaitForSeconds(1.8f);

        TweenAlpha.Begin(this.gameObject, 1.0f, 0.0f);

        SendCompleteMesage();

        yield return new WaitForSeconds(1.8f);

        Destroy(this.gameObject);
    }

    private void SendCompleteMesage()
    {
        if (objectToMessage != null)
        {
            // RequireReceiver makes Unity log an error when the target has no method with that
            // name.
            objectToMessage.SendMessage(messageToSend, SendMessageOptions.RequireReceiver);
        }
    }
}
