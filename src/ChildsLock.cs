using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Parental gate (prefab Prefabs/menus/ChildsLock) put in front of purchases, restores and outside
/// links. It asks a multiplication with random operands and shows one right and several wrong
/// answers on the answer buttons. Only a tap on the right one lets the opener carry on: IAPManager's
/// pending purchase or restore, StoreController's restore, or the calling object's link. A wrong
/// answer, the close button or the back key (ControllerAndroidInput) cancels.
/// </summary>
public class ChildsLock : MonoBehaviour
{
	public UILabel questionLabel;
	public UIButton[] answerButtons;
	public UIButton closeButton;
	/// <summary>The address a calling object's GoToURL gets once the gate is passed: the privacy page, which both link openers show.</summary>
	public string url = CalvirelURLs.PrivacyPolicy;

	/// <summary>Opened from the main menu: the calling object stayed visible, so it is not re-shown.</summary>
	public bool MainMenuAccess = false;
	/// <summary>The object that opened the gate for a link (null for purchases and restores).</summary>
	public GameObject callingObj;

	int correctIndex;
	bool closed = false;

	void Awake()
	{
		int a = Random.Range(2, 10);
		int b = Random.Range(2, 10);
		int answer = a * b;
		questionLabel.text = a + " x " + b + " = ?";

		correctIndex = Random.Range(0, answerButtons.Length);
		List<int> shown = new List<int>() { answer };
		for (int i = 0; i < answerButtons.Length; i++)
		{
			int value = answer;
			if (i != correctIndex)
			{
				do { value = answer + Random.Range(-9, 10); } while (value <= 0 || shown.Contains(value));
				shown.Add(value);
			}
			answerButtons[i].GetComponentInChildren<UILabel>().text = value.ToString();

			int index = i;
			answerButtons[i].onClick.Clear();
			answerButtons[i].onClick.Add(new EventDelegate(() => Answer(index)));
		}

		if (closeButton != null)
		{
			closeButton.onClick.Clear();
			closeButton.onClick.Add(new EventDelegate(() => CloseWindow()));
		}
	}

	void Answer(int index)
	{
		if (index == correctIndex)
			Passed();
		else
			CloseWindow();
	}

	void Passed()
	{
		if (closed) return;
		closed = true;
		NotificationCenter.Instance.PostEvent(NotificationNames.ChildLockSuccess, this, null);

		if (callingObj != null)
		{
			callingObj.SetActive(true);
			if (!string.IsNullOrEmpty(url))
				callingObj.BroadcastMessage("GoToURL", url, SendMessageOptions.DontRequireReceiver);
		}
		else
		{
			IAPManager iap = FindObjectOfType<IAPManager>();
			StoreController store = FindObjectOfType<StoreController>();
			if (iap != null && iap.isProcessing && iap.transaction == IAPManager.TransactionType.Purchase)
				iap.Purchase();
			else if (iap != null && iap.isProcessing && iap.transaction == IAPManager.TransactionType.RestoreTransactions)
				iap.RestoreTransactions();
			else if (store != null && store.isProcessing && store.transactionType == 1)
				store.RestorePurchases();
		}
		Destroy(gameObject);
	}

	/// <summary>
	/// Cancels: a pending purchase or restore is dropped, and a calling object that was hidden for
	/// the gate is shown again.
	/// </summary>
	public void CloseWindow()
	{
		if (closed) return;
		closed = true;
		NotificationCenter.Instance.PostEvent(NotificationNames.ChildLockCancelled, this, null);

		if (callingObj != null)
		{
			if (!MainMenuAccess)
				callingObj.SetActive(true);
		}
		else
		{
			IAPManager iap = FindObjectOfType<IAPManager>();
			StoreController store = FindObjectOfType<StoreController>();
			if (iap != null && iap.isProcessing && iap.transaction != IAPManager.TransactionType.None)
				iap.FinishProcess();
			else if (store != null && store.isProcessing)
				store.isProcessing = false;
		}
		Destroy(gameObject);
	}
}
