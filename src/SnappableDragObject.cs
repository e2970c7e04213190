using System.Collections;
using UnityEngine;

/// <summary>
/// The frosting tool (spatula or bag). Show pops it in at startPosition. When the player lets go
/// (NGUI's OnPress(false)) or ForcedRelease is called, it glides back to startPosition and then
/// messages functionToCallAfter on its own object: ReActivateObject readies it for another drag,
/// DeActivateObject puts it away.
/// </summary>
public class SnappableDragObject : MonoBehaviour
{
	public Vector3 startPosition;
	public string functionToCallAfter;
	public float snapTime = 0.25f;

	bool snapping;

	public IEnumerator Show()
	{
		GetComponent<Collider>().enabled = false;
		Vector3 scale = transform.localScale;
		transform.localPosition = startPosition;
		for (float t = 0f; t < snapTime; t += Time.deltaTime)
		{
			transform.localScale = scale * (t / snapTime);
			yield return null;
		}
		transform.localScale = scale;
		GetComponent<Collider>().enabled = true;
	}

	void OnPress(bool pressed)
	{
		if (!pressed)
			ForcedRelease();
	}

	public void ForcedRelease()
	{
		if (!snapping)
			StartCoroutine(SnapBack());
	}

	IEnumerator SnapBack()
	{
		snapping = true;
		GetComponent<Collider>().enabled = false;
		Vector3 from = transform.localPosition;
		for (float t = 0f; t < snapTime; t += Time.deltaTime)
		{
			transform.localPosition = Vector3.Lerp(from, startPosition, t / snapTime);
			yield return null;
		}
		transform.localPosition = startPosition;
		snapping = false;
		// Read at the end, so a ForcedRelease during a snap still gets the latest callback.
		if (!string.IsNullOrEmpty(functionToCallAfter))
			SendMessage(functionToCallAfter);
	}

	void ReActivateObject()
	{
		GetComponent<Collider>().enabled = true;
	}

	void DeActivateObject()
	{
		gameObject.SetActive(false);
	}
}
