/*
 * Process-wide publish/subscribe hub keyed by event-name strings. Components register a callback
 * under a name; PostEvent calls every callback registered for that name with the optional
 * parameter dictionary. The unsubscribe methods drop a component's registrations, which
 * CSMonoBehaviour does on destroy. Every public operation runs under one static lock, and the map
 * exists only once Instance has created the singleton and run Init.
 */
using System.Collections.Generic;
using UnityEngine;

public class NotificationCenter  {
    /// <summary>
    /// C# locks are reentrant, so IsSubscribed inside SubscribeToEvent, and callbacks that
    /// subscribe or unsubscribe during PostEvent on the same thread, do not deadlock.
    /// </summary>
    private static object _lock = new object();

    /// <summary>
    /// Pairs a component with its callback; subscriptions are matched by reference equality on the
    /// component.
    /// </summary>
    private class NotificationRegistration {
        private MonoBehaviour registrant;
        private System.Action<Dictionary<string, object>> callback;

        public NotificationRegistration(MonoBehaviour reg, System.Action<Dictionary<string, object>> cb) {
            registrant = reg;
            callback = cb;
        }

        public MonoBehaviour Registrant {
            get { return registrant; }
        }

        public System.Action<Dictionary<string, object>> Callback {
            get { return callback; }
        }
    }

    /// <summary>
    /// Event name to its registrations, kept in subscription order.
    /// </summary>
    private Dictionary<string, List<NotificationRegistration>> eventsToSubscribers;

    public NotificationCenter() {

    }

    protected static NotificationCenter instance;
    public static NotificationCenter Instance {
        get {
            if(instance == null) {
                instance = new NotificationCenter();
                if(instance == null) {
                    Debug.LogError("Couldn't even allocate the notification center");
                    return null;
                }
                // Init runs only here, so only the instance handed out by Instance has its map
                // created.
                instance.Init();
            }
            return instance;
        }
    }

    void Init() {
        eventsToSubscribers = new Dictionary<string, List<NotificationRegistration>>();
    }

    public void SubscribeToEvent(string eventName, CSMonoBehaviour subscriber,
                                 System.Action<Dictionary<string, object>> callback) {
        lock(_lock) {
            // A second subscription by the same component to the same name is ignored even with a
            // new callback; the first callback stays.
            if(IsSubscribed(eventName, subscriber)) {
                return;
            }

            NotificationRegistration registration = new NotificationRegistration(subscriber, callback);

            List<NotificationRegistration> currentEvents;
            if(eventsToSubscribers.TryGetValue(eventName, out currentEvents)) {
                currentEvents.Add(registration);
            } else {
                currentEvents = new List<NotificationRegistration>();
                // The list for a name is created on its first subscription and is not removed when
                // it later empties.
                eventsToSubscribers[eventName] = currentEvents;
                currentEvents.Add(registration);
            }
        }
    }

    bool IsSubscribed(string eventName, CSMonoBehaviour subscriber) {
        lock(_lock) {
            List<NotificationRegistration> currentEvents;
            if(eventsToSubscribers.TryGetValue(eventName, out currentEvents)) {
                foreach(NotificationRegistration reg in currentEvents) {
                    if(reg.Registrant == subscriber) {
                        return true;
                    }
                }
            }

            return false;
        }
    }

    public void PostEvent(string eventName, object poster, Dictionary<string, object> eventParams = null) {
        lock(_lock) {
            string logMessage = "Posting notification: " + eventName;
            if(eventParams != null) {
                string paramString = "{";
                foreach(KeyValuePair<string, object> kvPair in eventParams) {
                    paramString += ("" + kvPair.Key + " = " + kvPair.Value + ", ");
                }
                paramString += ("}");

            }

            List<NotificationRegistration> currentEvents;
            if(eventsToSubscribers.TryGetValue(eventName, out currentEvents)) {
                // Iterates a copy, so callbacks that subscribe or unsubscribe do not break the
                // loop; such changes apply from the next post. Callbacks run synchronously in
                // subscription order, and an exception in one stops the rest.
                foreach(NotificationRegistration reg in new List<NotificationRegistration>(currentEvents)) {
                    reg.Callback(eventParams);
                }
            }
        }
    }

    /// <summary>
    /// Removes the component from every event. Matches are collected before removal because a list
    /// can't change while it is enumerated; the dictionary itself is not modified, so its
    /// enumeration stays valid.
    /// </summary>
    public void UnsubscribeFromEvents(CSMonoBehaviour subscriber) {
        lock(_lock) {
            foreach(KeyValuePair<string, List<NotificationRegistration>> kvPair in eventsToSubscribers) {
                List<NotificationRegistration> currentRegistrations = kvPair.Value;
                List<NotificationRegistration> removalRegistrations = new List<NotificationRegistration>();
                foreach(NotificationRegistration reg in currentRegistrations) {
                    if(reg.Registrant == subscriber) {
                        removalRegistrations.Add(reg);
                    }
                }
                foreach(NotificationRegistration removal in removalRegistrations) {
                    currentRegistrations.Remove(removal);
                }
            }
        }
    }

    public void UnsubscribeFromEvent(CSMonoBehaviour subscriber, string notificationName) {
        lock(_lock) {
            List<NotificationRegistration> currentRegistrations;
            // An unknown name does nothing; otherwise the same collect-then-remove as
            // UnsubscribeFromEvents.
            if(eventsToSubscribers.TryGetValue(notificationName, out currentRegistrations)) {
                List<NotificationRegistration> removalRegistrations = new List<NotificationRegistration>();
                foreach(NotificationRegistration reg in currentRegistrations) {
                    if(reg.Registrant == subscriber) {
                        removalRegistrations.Add(reg);
                    }
                }
                foreach(NotificationRegistration removal in removalRegistrations) {
                    currentRegistrations.Remove(removal);
                }
            }
        }
    }
}
