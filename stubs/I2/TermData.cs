// Stand-in for I2 Localization's TermData: one term and its translations, in the order of the languages.
namespace I2.Loc
{
	public class TermData
	{
		public string[] Languages;
	}
}
