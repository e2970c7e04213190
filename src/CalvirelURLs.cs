using UnityEngine;

/// <summary>
/// Calvirel UR ls - recommended to use constants for these types of strings to avoid typos
/// </summary>
public static class CalvirelURLs
{
    /// <summary>
    /// A single constant for the privacy page, shared wherever it is opened.
    /// </summary>
    public const string PrivacyPolicy = "http://corporate.calvirel.com/privacy-statement.aspx";
}
