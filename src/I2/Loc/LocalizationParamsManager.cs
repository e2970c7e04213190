/*
 * Keeps name/value parameter pairs on a GameObject and hands them to localization. Setting a value
 * either updates the existing pair or appends a new one, and by default it then re-localizes the
 * sibling Localize component.
 */
using UnityEngine;
using System.Collections.Generic;

namespace I2.Loc
{
	[AddComponentMenu("I2/Localization/ParamManager_Local")]
	public class LocalizationParamsManager : MonoBehaviour, ILocalizationParamsManager
	{
		[SerializeField]
		public List<ParamValue> _Params = new List<ParamValue>();

		public string GetParameterValue (string ParamName)
		{
			if (_Params!=null)
				for (int i = 0, imax = _Params.Count; i < imax; ++i)
					if (_Params[i].Name == ParamName)
						return _Params[i].Value;
			// Returns null when the list is null or no name matches. If names repeat, the first
			// match wins.
			return null;
		}


		public void SetParameterValue (string ParamName, string ParamValue, bool localize = true)
		{
			bool found = false;
			for (int i =0, imax=_Params.Count; i<imax; ++i)
				if (_Params[i].Name==ParamName) {
					// ParamValue is a struct, so the element is copied, changed, and written back.
					// Changing only the copy would leave the list as it was.
					ParamValue paramValue = _Params[i];
					paramValue.Value = ParamValue;
					_Params[i] = paramValue;
					found = true;
					break;
				}

			if (!found)
				_Params.Add( new ParamValue{Name=ParamName, Value=ParamValue});
			if (localize)
				OnLocalize();
		}

		public void OnLocalize()
		{
			Localize localize = GetComponent<Localize>();
			if (localize!=null)
				localize.OnLocalize(true);
		}

		[System.Serializable]
		public struct ParamValue
		{
			public string Name, Value;
		}
	}
}
