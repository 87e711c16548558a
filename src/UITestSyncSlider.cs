using UnityEngine;
using UnityEngine.UI;

public class UITestSyncSlider : MonoBehaviour {

	public Text text;
	public Slider slider;
	
	// Update is called once per frame
	void Update () {
		// Copies the slider value into the label every frame.
		text.text = slider.value.ToString();
	}
}
