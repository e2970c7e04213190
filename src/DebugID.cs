using UnityEngine;


/// <summary>
/// Debug flag ID, use to enable which sets of info should be loggedf
/// </summary>
[System.FlagsAttribute]
public enum DebugID : uint
{
    /// <summary>
    /// Powers of two so that sets combine with bitwise OR. NONE is zero.
    /// </summary>
    NONE = 0,
    DEFAULT = 1,
    WARNING = 2,
    ERROR = 4,
    EXCEPTION = 8,
    DEPENDENCYCHECK = 16,
    RAY = 32,
    TASKS = 64,
    QUICK = 128
}
