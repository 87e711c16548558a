// Stand-in for I2 Localization's Localize component: shows its term's translation in the Text on its object.
using UnityEngine;
using UnityEngine.UI;

namespace I2.Loc
{
	public class Localize : MonoBehaviour
	{
		public string mTerm;

		public string Term
		{
			get { return mTerm; }
			set { SetTerm(value); }
		}

		public void SetTerm(string primary)
		{
			mTerm = primary;
			OnLocalize(true);
		}

		void OnEnable()
		{
			OnLocalize();
		}

		// the language the text was last localized in
		string _language;

		// a set term is localized at once; otherwise an object is localized when it becomes active in another
		// language than its text's; an unknown term is shown as it is
		public void OnLocalize(bool force = false)
		{
			if (!force && (!enabled || !gameObject.activeInHierarchy || _language == LocalizationManager.CurrentLanguage))
				return;
			if (string.IsNullOrEmpty(mTerm))
				return;
			_language = LocalizationManager.CurrentLanguage;
			var text = GetComponent<Text>();
			if (text)
				text.text = LocalizationManager.GetTermTranslation(mTerm) ?? mTerm;
		}
	}
}
