/*
 * At start, keeps target visible only while the saved level is below the roulette or chest unlock
 * level. With neither flag set, the limit is int.MaxValue, so target stays shown.
 */
using UnityEngine;

public class UILockBtn : MonoBehaviour 
{
    public GameObject target;
    public bool isRoulette;
    public bool isChest;

	// Use this for initialization
	void Awake () 
    {
	    if(target==null)
            target = gameObject;            
	}

    void Start()
    {
        int unlockLevel = int.MaxValue;
        if(isRoulette)
            unlockLevel = Params.inst.unlockLevelRoulette;
        else if(isChest)
            unlockLevel = Params.inst.unlockLevelChest;
        // Example: unlock level 5 with currentLevel 4 shows target, and with currentLevel 5 hides
        // it.
        target.SetActive(GameSave.inst.currentLevel < unlockLevel);
    }
}
