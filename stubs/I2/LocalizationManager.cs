// Stand-in for I2 Localization's LocalizationManager: the current language (saved in PlayerPrefs "I2 Language";
// at first the device's language if the data has it, else the first one) and
// real term lookup in the language data the game ships as the TextAsset Resources/I2Languages.json:
//   {"languages":[{"name":"English","code":"en"},...], "terms":{"TERM":["English text",...],...}}
// (one translation per language, in the order of "languages"). A term or translation the data lacks gives "".
// {[NAME]} parameters are filled from the parameter managers. Arabic glyph shaping (FixForRTL) is not rebuilt.
using System;
using System.Collections.Generic;
using System.Globalization;
using LitJson;
using UnityEngine;

namespace I2.Loc
{
	public static class LocalizationManager
	{
		public delegate void OnLocalizeCallback();
		public static event OnLocalizeCallback OnLocalizeEvent;
		public static List<ILocalizationParamsManager> ParamManagers = new List<ILocalizationParamsManager>();

		static TextAsset source;
		static List<string> names = new List<string>(), codes = new List<string>();
		static Dictionary<string, string[]> terms;
		static string current;
		static bool changeCulture;

		/// <summary>Reads the language data (again when Resources hands out a different asset, e.g. after a host reset).</summary>
		static void Load()
		{
			TextAsset asset = Resources.Load<TextAsset>("I2Languages");
			if (terms != null && ReferenceEquals(asset, source)) return;
			source = asset; current = null;
			names = new List<string>(); codes = new List<string>(); terms = new Dictionary<string, string[]>();
			if (asset == null) return;
			JsonData data = JsonMapper.ToObject(asset.text);
			JsonData langs = data["languages"];
			for (int i = 0; i < langs.Count; i++)
			{
				names.Add((string)langs[i]["name"]);
				codes.Add(langs[i].ContainsKey("code") ? (string)langs[i]["code"] : "");
			}
			JsonData t = data["terms"];
			foreach (string key in t.Keys)
			{
				var row = new string[names.Count];
				for (int i = 0; i < row.Length && i < t[key].Count; i++) row[i] = t[key][i] == null ? null : t[key][i].ToString();
				terms[key] = row;
			}
		}

		public static string CurrentLanguage
		{
			get
			{
				Load();
				if (current == null && names.Count > 0)
				{
					string saved = PlayerPrefs.GetString("I2 Language", "");
					string system = Application.systemLanguage.ToString();
					current = names.Contains(saved) ? saved : names.Find(n => Plain(n) == Plain(system)) ?? names[0];
					ApplyCulture();
				}
				return current ?? "";
			}
			set
			{
				Load();
				int i = names.IndexOf(value);
				if (i < 0) i = names.FindIndex(n => Plain(n) == Plain(value));
				if (i < 0 || names[i] == current) return;
				current = names[i];
				PlayerPrefs.SetString("I2 Language", current);
				ApplyCulture();
				LocalizeAll(true);
			}
		}

		public static string CurrentLanguageCode
		{
			get { string lang = CurrentLanguage; int i = names.IndexOf(lang); return i < 0 ? "" : codes[i]; }
			set
			{
				Load();
				int i = codes.FindIndex(c => string.Equals(c, value, StringComparison.OrdinalIgnoreCase));
				if (i < 0 && value != null && value.Contains("-")) i = codes.FindIndex(c => string.Equals(c, value.Split('-')[0], StringComparison.OrdinalIgnoreCase));
				if (i >= 0) CurrentLanguage = names[i];
			}
		}

		public static bool IsRight2Left
		{
			get { string code = CurrentLanguageCode.Split('-')[0].ToLowerInvariant(); return code == "ar" || code == "he" || code == "fa" || code == "ur"; }
		}

		public static bool HasLanguage(string Language, bool AllowDiscartingRegion = true, bool Initialize = true, bool SkipDisabled = true)
		{
			Load();
			return names.Contains(Language) || (AllowDiscartingRegion && names.Exists(n => Plain(n) == Plain(Language)));
		}

		/// <summary>The language name without a region, e.g. "English (Canada)" -> "english".</summary>
		static string Plain(string name)
		{
			if (name == null) return "";
			int cut = name.IndexOfAny(new[] { '(', '[' });
			return (cut < 0 ? name : name.Substring(0, cut)).Trim().ToLowerInvariant();
		}

		public static string GetTermTranslation(string Term, bool FixForRTL = true, int maxLineLengthForRTL = 0, bool ignoreRTLnumbers = true)
		{
			int lang = names.IndexOf(CurrentLanguage);
			if (Term == null || lang < 0 || !terms.TryGetValue(Term, out var row)) return string.Empty;
			return row[lang] ?? string.Empty;
		}

		/// <summary>Replaces each {[NAME]} whose value a parameter manager on root, or a global one, knows.</summary>
		public static void ApplyLocalizationParams(ref string translation, GameObject root)
		{
			if (string.IsNullOrEmpty(translation)) return;
			int start = 0;
			while ((start = translation.IndexOf("{[", start, StringComparison.Ordinal)) >= 0)
			{
				int end = translation.IndexOf("]}", start, StringComparison.Ordinal);
				if (end < 0) break;
				string value = GetParam(translation.Substring(start + 2, end - start - 2), root);
				if (value == null) { start = end + 2; continue; }
				translation = translation.Substring(0, start) + value + translation.Substring(end + 2);
				start += value.Length;
			}
		}

		static string GetParam(string param, GameObject root)
		{
			if (root != null)
				foreach (var c in root.GetComponents<MonoBehaviour>())
					if (c is ILocalizationParamsManager m && m.GetParameterValue(param) is string local) return local;
			foreach (var m in ParamManagers)
				if (m.GetParameterValue(param) is string global) return global;
			return null;
		}

		public static void LocalizeAll(bool Force = false)
		{
			foreach (var l in UnityEngine.Object.FindObjectsOfType<Localize>()) l.OnLocalize(Force);
			if (OnLocalizeEvent != null) OnLocalizeEvent();
		}

		public static void EnableChangingCultureInfo(bool bEnable)
		{
			changeCulture = bEnable;
			ApplyCulture();
		}

		static void ApplyCulture()
		{
			if (!changeCulture || current == null) return;
			try { CultureInfo.CurrentCulture = CultureInfo.GetCultureInfo(CurrentLanguageCode); } catch (CultureNotFoundException) { }
		}
	}
}
