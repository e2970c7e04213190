/*
 * Compares the elapsed Stopwatch ticks of a for loop and a while loop, each of which calls the
 * same trivial function numLoops times. A button press runs one untimed pass of each, then
 * numTests timed passes of each in alternation, and logs the mean of each list. The two lists
 * persist across presses, so later averages include earlier runs.
 */
using System.Diagnostics;
using System.Collections.Generic;
using System;
using UnityEngine;

public class WhileVSFor : MonoBehaviour {

    public int numLoops = 500;
    public int numTests = 50;

    private List<float> whileTimes;
    private List<float> forTimes;

	private void Awake()
	{
	    whileTimes = new List<float>();
	    forTimes   = new List<float>();
	}

    private void ExecuteWhileLoop(bool includeTime)
    {
        // Collecting first lowers the chance that garbage from earlier work is collected inside
        // the timed section.
        GC.Collect();
        int i = 0;

        Stopwatch sw = new Stopwatch();
        sw.Start();
        while (i < numLoops)
        {
            TesterFunction();
            i++;
        }
        sw.Stop();

        if (includeTime)
        {
            // ElapsedTicks counts Stopwatch ticks, whose length depends on Stopwatch.Frequency, so
            // the logged means are not milliseconds.
            whileTimes.Add(sw.ElapsedTicks);
        }
    }

    private void ExecuteForLoop(bool includeTime)
    {
        GC.Collect();
        Stopwatch sw = new Stopwatch();
        sw.Start();
        for (int i = 0; i < numLoops; i++)
        {
            TesterFunction();
        }
        sw.Stop();

        if (includeTime)
        {
            forTimes.Add(sw.ElapsedTicks);
        }
    }

    private void TesterFunction()
    {
        int val = 0;
        // val starts at 0 and every operation keeps it at 0; nothing is returned, so each call is
        // only a fixed bit of work to time.
        val = val >> 1;
        val = val >> 1;
        val = val << 2;
        val = val | 0;
        val = val ^ 0;
    }

    private void TestAgainstEachother()
    {
        List<Action> allTests = new List<Action>();

        for (int i = 0; i < numTests * 2; i++)
        {
            // Even indices queue a for run and odd ones a while run, so a numTests of 50 gives 100
            // interleaved actions, 50 of each.
            if (i % 2 == 0)
            {
                allTests.Add(delegate() { ExecuteForLoop(true); } );
            }
            else
            {
                allTests.Add(delegate() { ExecuteWhileLoop(true); } );
            }
        }

        foreach (Action currAction in allTests)
        {
            currAction();
        }

        float totalFor = 0.0f;
        for (int i = 0; i < forTimes.Count; i++)
        {
            totalFor += forTimes[i];
        }
        // If numTests is 0 and no earlier runs exist, this is 0/0 and the average is NaN.
        totalFor /= forTimes.Count;

        float totalWhile = 0.0f;
        for (int i = 0; i < whileTimes.Count; i++)
        {
            totalWhile += whileTimes[i];
        }
        totalWhile /= whileTimes.Count;

        UnityEngine.Debug.Log(string.Format("Average For Loop Time: {0}, Average While Loop Time: {1}", totalFor, totalWhile));
    }

    private void OnGUI()
    {
        if (GUILayout.Button("TEST"))
        {
            // With includeTime false, each loop runs once without recording, as a warm-up before
            // the timed runs.
            ExecuteWhileLoop(false);
            ExecuteForLoop(false);

            TestAgainstEachother();
        }
    }
}
