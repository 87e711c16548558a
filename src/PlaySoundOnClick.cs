/*
 * Plays a sound through Sounds when a Button on this object is clicked or, if there is no Button,
 * when a Toggle turns on.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlaySoundOnClick : MonoBehaviour 
{
	public string soundName;

	void Awake()
	{		
		var button = GetComponent<Button>();

		if( button )
		{
			button.onClick.AddListener( OnClick );
		}
		else
		{   
			var toggle = GetComponent<Toggle>();

			if( toggle )
			{
				toggle.onValueChanged.AddListener( ( bool v ) =>
				{
					if( v )
					{
						OnClick();
					}
				} );
			}
		}
    }

	void OnClick()
	{
		// An empty soundName falls back to the common click.
		if( string.IsNullOrEmpty( soundName ) )
        {
			Sounds.inst.ButtonClick();
        }
		else
		{
			Sounds.inst.Play( soundName );
		}
	}

}
