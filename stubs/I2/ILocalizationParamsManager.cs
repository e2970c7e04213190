// Stand-in for I2 Localization's ILocalizationParamsManager: a source of values for the {[NAME]} parameters in translations.
namespace I2.Loc
{
	public interface ILocalizationParamsManager
	{
		string GetParameterValue(string Param);
	}
}
