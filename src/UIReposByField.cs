/*
 * At Start, places and scales this object to match the object named GameField, with the position
 * and scale flags choosing what is copied.
 */
using UnityEngine;

public class UIReposByField : MonoBehaviour 
{
	void Start () 
	{
        Reposition();
	}

    private void Reposition()
    {
        GameObject go = GameObject.Find("GameField");
        if (go)
        {
            if (position) 
            {
                transform.position = go.transform.position;
            }
            if (scale) 
            {
                transform.localScale = go.transform.localScale;
            }
        }
    }

    /// <summary>
    /// Repeats the same copy; the orientation passed in is not used.
    /// </summary>
    void OnChangeOrientation(ScreenOrient orientation)
    {
        Reposition();
    }

	public bool position = true;
	public bool scale = true;
}
