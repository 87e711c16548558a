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
			OnLocalize();
		}

		void OnEnable()
		{
			OnLocalize();
		}

		// an inactive object is localized when it becomes active; an unknown term is shown as it is
		public void OnLocalize()
		{
			if (!enabled || !gameObject.activeInHierarchy || string.IsNullOrEmpty(mTerm))
				return;
			var text = GetComponent<Text>();
			if (text)
				text.text = LocalizationManager.GetTermTranslation(mTerm) ?? mTerm;
		}
	}
}
