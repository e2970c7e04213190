/*
 * Counts ovenTime seconds down on a label, updating once a frame, and hides the dialog at zero.
 */
using UnityEngine;
using System.Collections;

public class OvenDialog : BaseDialog
{
    public UILabel timeLabel;
    public int ovenTime = 3;

    void Start()
    {
        base.Start();

        StartCoroutine("OvenTimer");
    }

    IEnumerator OvenTimer()
    {
        float target = 0f;
        float curr = (float)ovenTime;

        while (curr > target)
        {
            curr -= Time.deltaTime;
            // Shows the rounded seconds left; for example, 2.6 remaining shows 3. The final step
            // forces 0.
            SetTime((int)Mathf.Round(curr));
            yield return null;
        }

        curr = target;
        SetTime((int)Mathf.Round(curr));

        Hide();
    }

    private void SetTime(int time)
    {
        this.timeLabel.text = string.Empty + time;
    }
}
