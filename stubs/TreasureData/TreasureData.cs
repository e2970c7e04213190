// Stand-in for the TreasureData Unity SDK's client: keeps every record it is given (with the fields the
// EnableAutoAppend* switches add) and, on UploadEvents, moves them to TreasureData.Uploaded and reports success.
// Nothing is sent anywhere.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public class TreasureData
{
	public class Event
	{
		public string Database, Table;
		public Dictionary<string, object> Record;
	}

	public static string ApiEndpoint { get; private set; }
	public static string GlobalSessionId { get; private set; }
	/// <summary>Every record "uploaded" so far, in order.</summary>
	public static readonly List<Event> Uploaded = new List<Event>();

	public readonly string ApiKey;
	public readonly List<Event> Pending = new List<Event>();
	bool appInfo, locale, model, recordUuid, uniqId;

	public TreasureData(string apiKey) { ApiKey = apiKey; }

	public static void InitializeApiEndpoint(string apiEndpoint) { ApiEndpoint = apiEndpoint; }
	public static void StartGlobalSession() { GlobalSessionId = Guid.NewGuid().ToString(); }

	public void EnableAutoAppendAppInformation() { appInfo = true; }
	public void EnableAutoAppendLocaleInformation() { locale = true; }
	public void EnableAutoAppendModelInformation() { model = true; }
	public void EnableAutoAppendRecordUUID() { recordUuid = true; }
	public void EnableAutoAppendUniqId() { uniqId = true; }

	public void AddEvent(string database, string table, Dictionary<string, object> record)
	{
		var r = new Dictionary<string, object>(record);
		if (appInfo) r["td_app_ver"] = Application.version;
		if (locale) r["td_locale_lang"] = CultureInfo.CurrentCulture.Name;
		if (model) r["td_model"] = SystemInfo.deviceModel;
		if (recordUuid) r["record_uuid"] = Guid.NewGuid().ToString();
		if (uniqId)
		{
			if (!PlayerPrefs.HasKey("td_sdk_uuid")) PlayerPrefs.SetString("td_sdk_uuid", Guid.NewGuid().ToString());
			r["td_uuid"] = PlayerPrefs.GetString("td_sdk_uuid");
		}
		if (GlobalSessionId != null) r["td_session_id"] = GlobalSessionId;
		Pending.Add(new Event { Database = database, Table = table, Record = r });
	}

	/// <summary>
	/// The onError argument is ignored and never called here, unlike the SDK, which reports an
	/// upload that fails through onError; this stub always takes the success path.
	/// </summary>
	public void UploadEvents(OnSuccess onSuccess, OnError onError)
	{
		Uploaded.AddRange(Pending);
		Pending.Clear();
		if (onSuccess != null) onSuccess();
	}
}
