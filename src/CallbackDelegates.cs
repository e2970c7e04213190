/// <summary>
/// Callback signatures: one reports failure with an error code and detail, the other success.
/// </summary>
public delegate void OnError(string errorCode, string detail);

public delegate void OnSuccess();
