// The "loading" scene: what it holds, built when it loads.
using System.Collections.Generic;
using UnityEngine;

public static partial class Program
{
    public static void BuildLoading()
    {
        var roots = new List<GameObject>();
        SharedParts(roots);
        Wake(roots);
    }
}
