/*
 * Shows the object from the given level onward when turn is set, or only before that level
 * otherwise, checked once at start.
 */
using UnityEngine;

public class CurLevelBinding : MonoBehaviour
{
	public int level;
	public bool turn = true;

	void Start()
	{
		if( turn )
			gameObject.SetActive( GameSave.inst.currentLevel >= level );
		else
			gameObject.SetActive( GameSave.inst.currentLevel < level );
	}
}
