// The "bakingScene_v3" scene: what it holds, built when it loads.
using System.Collections.Generic;
using UnityEngine;

public static partial class Program
{
    public static void BuildKitchen()
    {
        var roots = new List<GameObject>();
        GameObject ui = SharedParts(roots);
        Wake(roots);
    }
}
