/*
 * Carries a message, an optional options dictionary and a parameterless completion callback for a
 * notification to be acted on later. The constructors set all fields, and the properties only read
 * them.
 */
using System.Collections.Generic;
using UnityEngine;

// Basic request for notification, contains metadata necessary 
// to act on at the next convenience
public class NotificationRequest {
    /// <summary>
    /// Takes no arguments, so completion carries no result back.
    /// </summary>
    public delegate void NotificationCompleteCallback();

    private NotificationCompleteCallback completeCallback;

    // Parameters
    private string message;
    private Dictionary<string, object> options;

    /******************************************/

    // Constructor
    public NotificationRequest(string _message,
                               NotificationCompleteCallback _completeCallback) {
        message = _message;
        completeCallback = _completeCallback;
    }

    // Constructor
    public NotificationRequest(string _message,
                               Dictionary<string, object> _parms,
                               NotificationCompleteCallback _completeCallback) : this(_message, _completeCallback) {
        // The shorter constructor leaves Options null, so readers must check for null.
        options = _parms;
    }

    /******************************************/

    public Dictionary<string, object> Options {
        get { return options; }
    }

    public string Message {
        get { return message; }
    }

    public NotificationCompleteCallback CompleteCallback {
        get { return completeCallback; }
    }

    /******************************************/

    // Debug info
    public override string ToString() {
        // Returns only the message, so options and callback do not appear in logs.
        return message;
    }
}
