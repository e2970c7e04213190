// The "examRoomScene" scene: what it holds, built when it loads.
using System.Collections.Generic;
using UnityEngine;

public static partial class Program
{
    public static void BuildExamRoom()
    {
        var roots = new List<GameObject>();
        GameObject ui = SharedParts(roots);
        Wake(roots);
    }
}
