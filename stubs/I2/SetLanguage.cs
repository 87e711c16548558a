// Stand-in for I2 Localization's SetLanguage component: names its language.
using UnityEngine;

namespace I2.Loc
{
	public class SetLanguage : MonoBehaviour
	{
		public string _Language;
	}
}
