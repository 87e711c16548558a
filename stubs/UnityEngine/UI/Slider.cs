// Stands in for Unity's UI (Unity is not available here): a slider; value is clamped, a change raises onValueChanged.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
	public class Slider : Selectable
	{
		[Serializable]
		public class SliderEvent : UnityEvent<float> { }

		public SliderEvent onValueChanged = new SliderEvent();

		private float _minValue = 0;
		private float _maxValue = 1;
		private float _value;

		public bool wholeNumbers = false;

		public float minValue
		{
			get { return _minValue; }
			set { _minValue = value; this.value = _value; }
		}

		public float maxValue
		{
			get { return _maxValue; }
			set { _maxValue = value; this.value = _value; }
		}

		public float value
		{
			get { return _value; }
			set
			{
				float v = Mathf.Clamp(value, _minValue, _maxValue);
				if (wholeNumbers)
					v = Mathf.Round(v);
				if (_value == v)
					return;
				_value = v;
				onValueChanged.Invoke(v);
			}
		}
	}
}
