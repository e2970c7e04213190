/*
 * Sends gameplay analytics events through the TreasureData client from one long-lived Unity
 * component. Awake calls Init, which builds the client once, turns on automatic appending of app,
 * locale, model, record UUID and unique id fields, and starts a global session. Each TD_Event_
 * method builds a dictionary that names the event, adds its arguments under fixed keys, and passes
 * it to AddEvent with the same two names, "bestjobever" and "all_events_live". OnApplicationPause
 * sends queued events with UploadEvents when the app comes back to the foreground. The td field is
 * the shared state, and every event method needs Init to have run first.
 */
using System.Collections.Generic;
using UnityEngine;

public class MyTreasureDataPlugin : Singleton<MyTreasureDataPlugin>
{
    /// <summary>
    /// Client shared by every event method. It stays null until Init runs. OnApplicationPause
    /// checks it for null before uploading, but the TD_Event_ methods do not.
    /// </summary>
    private TreasureData td;
    private static OnSuccess successCallback = null;
    private static OnError errorCallback = null;
    /// <summary>
    /// Makes Init run its setup only once. It is set before the setup runs, so any later call to
    /// Init returns at once.
    /// </summary>
    private bool isInit = false;

    // Use this for initialization
    void Awake()
    {
        SetUniqueAndIndestructible();
        // Building the client in Awake rather than Start means it exists before the Start methods
        // of other components that were loaded with it. Unity runs their Awake calls before any of
        // their Start calls, so those Start methods can already log events.
        Init();
    }

    void Start()
    {
    }

    /// <summary>
    /// Public so a caller can force setup early. Repeated calls do nothing because of isInit, so
    /// one client and one global session are created at most.
    /// </summary>
    public void Init()
    {
        if (!isInit)
        {
            isInit = true;

            // The endpoint is set on the TreasureData class before the instance is built, so the
            // new client picks it up.
            TreasureData.InitializeApiEndpoint("https://in.treasuredata.com");
            td = new TreasureData("YOUR_TREASURE_DATA_API_KEY");
            // Each EnableAutoAppend call makes the client add its own fields to every later
            // record. That is why the event methods below send only their event-specific keys.
            td.EnableAutoAppendAppInformation();
            td.EnableAutoAppendLocaleInformation();
            td.EnableAutoAppendModelInformation();
            td.EnableAutoAppendRecordUUID();
            td.EnableAutoAppendUniqId();

            // Starts a session that belongs to the TreasureData class rather than to td. It sits
            // inside the isInit guard, so it starts only once.
            TreasureData.StartGlobalSession();
        }
    }

    void OnApplicationPause(bool pauseStatus)
    {
        // Unity passes true when the app goes to the background and false when it returns. Only
        // the return triggers an upload, and only after Init has built td.
        if (!pauseStatus && td != null)
        {
            // Sends the events that AddEvent has queued. Both callbacks only log, and the error
            // callback includes the code and message the client reports.
            td.UploadEvents(
                       delegate () {
                           Debug.LogWarning("UploadEvents Success!!! ");
                       },
                       delegate (string errorCode, string errorMsg) {
                           Debug.LogWarning("UploadEvents Error!!! errorCode=" + errorCode + ", errorMsg=" + errorMsg);
                       }
                    );
        }
    }

    public void TD_Event_new_install()
    {
        var database = "all_events_live";
        var action = "new_install";

        // Unlike every other event here, this record stores its value under the key new_install
        // and has no event_name key. Queries that filter on event_name will not find installs.
        Dictionary<string, object> record = new Dictionary<string, object> {
                                                                           {"new_install", "new_install"}
                                                                        };
        // Like every TD_Event_ method, this throws a NullReferenceException if td is still null,
        // that is, if it is called before Init.
        td.AddEvent("bestjobever", database, record);
    }
    public void TD_Event_ad_canceled()
    {
        var database = "all_events_live";
        var action = "ad_canceled";

        // Carries only the event name. The app, locale, model, UUID and id fields come from the
        // auto-append settings made in Init.
        Dictionary<string, object> record = new Dictionary<string, object> {{"event_name", "ad_canceled"}
         };
        td.AddEvent("bestjobever", database, record);
    }

    public void TD_Event_ad_clicked()
    {
        var database = "all_events_live";   // live db
        var action = "ad_clicked";

        // Has the same shape as ad_canceled: a single event_name entry sent to the same two names.
        Dictionary<string, object> record = new Dictionary<string, object> {
                                                                           {"event_name", "ad_clicked"}
                                                                                                   };
        td.AddEvent("bestjobever", database, record);
    }
    public void TD_Event_childlock_cancel(string locationTo, string content_id)
    {
        var database = "all_events_live";
        var action = "childlock_cancel";

        // Stores where the player was headed as locationTo. The fail and success variants store
        // locationFrom in that slot instead.
        Dictionary<string, object> record = new Dictionary<string, object> { {"event_name", "childlock_cancel"},
                                                                            {"locationTo", locationTo},
                                                                            {"content_id", content_id}
        };
        td.AddEvent("bestjobever", database, record);
    }
    public void TD_Event_childlock_fail(string locationFrom, string content_id)
    {
        var database = "all_events_live";
        var action = "childlock_fail";

        // Has the same three keys as childlock_success, so only event_name tells a failed attempt
        // from a passed one.
        Dictionary<string, object> record = new Dictionary<string, object> { {"event_name", "childlock_fail"},
                                                                            {"locationFrom", locationFrom },
                                                                            { "content_id", content_id}
        };
        td.AddEvent("bestjobever", database, record);
    }
    public void TD_Event_childlock_success(string locationFrom, string content_id)
    {
        var database = "all_events_live";
        var action = "childlock_success";

        Dictionary<string, object> record = new Dictionary<string, object> { {"event_name", "childlock_success"},
                                                                            {"locationFrom", locationFrom },
                                                                            { "content_id", content_id}
        };
        td.AddEvent("bestjobever", database, record);
    }
    public void TD_Event_enter(string locationTo, string locationFrom)
    {
        var database = "all_events_live";
        var action = "enter";

        // Records both ends of a navigation step. The exit event sends the same pair and adds the
        // time spent.
        Dictionary<string, object> record = new Dictionary<string, object> {{"event_name", "enter"},
                                                                            { "locationTo", locationTo},
                                                                            {"locationFrom", locationFrom}
        };
        td.AddEvent("bestjobever", database, record);
    }
    public void TD_Event_exit(string locationTo, string locationFrom, float time_spend)
    {
        var database = "all_events_live";
        var action = "exit";

        // time_spend is boxed as a float, so it is stored as a number while the location fields
        // stay strings.
        Dictionary<string, object> record = new Dictionary<string, object> {
                                                                            {"event_name", "exit"},
                                                                            { "locationTo", locationTo},
                                                                            {"locationFrom", locationFrom},
                                                                            { "time_spend", time_spend}
        };
        Debug.Log(td + " -> " + record);
        td.AddEvent("bestjobever", database, record);
    }
    public void TD_Event_video_started(string video_id, string video_name, string launched_from)
    {
        var database = "all_events_live";
        var action = "video_started";

        // Passes the caller's strings through unchanged. The same three video keys appear in
        // video_quit and video_completed.
        Dictionary<string, object> record = new Dictionary<string, object> { {"event_name", "video_started"},
                                                                            {"video_id", video_id},
                                                                            {"video_name", video_name},
                                                                            {"launched_from", launched_from}
        };
        td.AddEvent("bestjobever", database, record);
    }
    public void TD_Event_video_quit(string video_id, string video_name, string launched_from, float time_when_quit)
    {
        var database = "all_events_live";
        var action = "video_quit";

        // Has the video_started keys plus the float time_when_quit.
        Dictionary<string, object> record = new Dictionary<string, object> { {"event_name", "video_quit"},
                                                                            {"video_id", video_id},
                                                                            {"video_name", video_name},
                                                                            {"launched_from", launched_from},
                                                                            {"time_when_quit", time_when_quit}
        };
        td.AddEvent("bestjobever", database, record);
    }
    public void TD_Event_video_completed(string video_id, string video_name, string launched_from, float time_when_quit)
    {
        var database = "all_events_live";
        var action = "video_completed";

        // Has exactly the keys of video_quit, including time_when_quit, so event_name is the only
        // field that separates a completed video from a quit one.
        Dictionary<string, object> record = new Dictionary<string, object> {
                                                                            {"event_name", "video_completed"},
                                                                            {"video_id", video_id},
                                                                            {"video_name", video_name},
                                                                            {"launched_from", launched_from},
                                                                            {"time_when_quit", time_when_quit}
        };
        td.AddEvent("bestjobever", database, record);
    }

    public void TD_Event_level_started(string Selection_ID, string PlayType, string career, string content_type)
    {
        var database = "all_events_live";
        var action = "level_started";

        // PlayType is stored under the key level_id here and in level_over. challenge_complete,
        // content_clicked and content_unlocked store it under PlayType.
        Dictionary<string, object> record = new Dictionary<string, object> { {"event_name", "level_started"},
                                                                            {"Selection_ID", Selection_ID},
                                                                            {"level_id", PlayType},
                                                                            {"career", career},
                                                                            {"content_type", content_type}
        };
        td.AddEvent("bestjobever", database, record);
    }

    public void TD_Event_level_over(string Selection_ID, string PlayType, string career, string content_type, string reason_code, float time_spend)
    {
        var database = "all_events_live";
        var action = "level_over";

        // Extends the level_started keys with reason_code and the float time_spend.
        Dictionary<string, object> record = new Dictionary<string, object> { {"event_name", "level_over" },
                                                                            { "Selection_ID", Selection_ID },
                                                                            {"level_id", PlayType },
                                                                            {"career", career },
                                                                            {"content_type", content_type },
                                                                            {"reason_code", reason_code },
                                                                            { "time_spend", time_spend} };
        td.AddEvent("bestjobever", database, record);
    }

    public void TD_Event_challenge_complete(string Selection_ID, string PlayType, string career, string Step)
    {
        var database = "all_events_live";
        var action = "challenge_complete";

        // Step stays a string under its own capitalised key. Selection_ID and PlayType also keep
        // the parameter names as keys.
        Dictionary<string, object> record = new Dictionary<string, object> {
                                                                                        { "event_name", "challenge_complete" },
                                                                                    {"Selection_ID", Selection_ID},
                                                                                    {"PlayType", PlayType},
                                                                                    {"career", career},
                                                                            {"Step", Step}
        };
        td.AddEvent("bestjobever", database, record);
    }

    public void TD_Event_content_clicked(string Selection_ID, string PlayType, string career, string location, string content_id, string content_type)
    {
        var database = "all_events_live";
        var action = "content_clicked";

        // Carries the PlayType value under the PlayType key, not level_id as in the level events.
        Dictionary<string, object> record = new Dictionary<string, object> { {"event_name", "content_clicked" },
                                                                            { "Selection_ID", Selection_ID },
                                                                      {"PlayType", PlayType},
                                                                            { "career", career },
                                                                            { "location", location },
                                                                            { "content_id", content_id},
                                                                            { "content_type", content_type} };
        td.AddEvent("bestjobever", database, record);
    }

    public void TD_Event_content_unlocked(string Selection_ID, string PlayType, string career, string location, string content_id, string content_type)
    {
        var database = "all_events_live";
        var action = "content_unlocked";

        // Uses exactly the keys of content_clicked, so event_name alone distinguishes an unlock
        // from a click.
        Dictionary<string, object> record = new Dictionary<string, object> { {"event_name", "content_unlocked" },
                                                                            {"Selection_ID", Selection_ID},
                                                                            {"PlayType", PlayType},
                                                                            { "career", career },
                                                                            { "location", location },
                                                                            { "content_id", content_id},
                                                                            { "content_type", content_type} };
        td.AddEvent("bestjobever", database, record);
    }

    public void TD_Event_tutorial_watched(string minigame_id)
    {
        var database = "all_events_live";
        var action = "tutorial_watched";

        // Carries only the minigame id besides the event name.
        Dictionary<string, object> record = new Dictionary<string, object> { {"event_name", "tutorial_watched"},
                                                                            { "minigame_id", minigame_id} };
        td.AddEvent("bestjobever", database, record);
    }

    public void TD_Event_snapshot(string location)
    {
        var database = "all_events_live";
        var action = "snapshot";

        // Records the location passed by the caller with no other event data.
        Dictionary<string, object> record = new Dictionary<string, object> { {"event_name", "snapshot"},
                                                                            { "location", location} };
        td.AddEvent("bestjobever", database, record);
    }

    public void TD_Event_currency_received(string reason_code, string quantity)
    {
        var database = "all_events_live";
        var action = "currency_received";

        // quantity arrives as a string and is stored as text, unlike the float durations in the
        // exit and level events.
        Dictionary<string, object> record = new Dictionary<string, object> {
                                                                           {"event_name", "currency_received" },
                                                                               { "reason_code", reason_code },
                                                                                  { "quantity", quantity} };
        td.AddEvent("bestjobever", database, record);
    }

    public void TD_Event_currency_spent(string content_id, string quantity)
    {
        var database = "all_events_live";
        var action = "currency_spent";

        // Identifies what the currency paid for by content_id. currency_received puts reason_code
        // in that place.
        Dictionary<string, object> record = new Dictionary<string, object> { {"event_name", "currency_spent"},
                                                                            { "content_id", content_id },
                                                                            { "quantity", quantity} };
        td.AddEvent("bestjobever", database, record);
    }
}
