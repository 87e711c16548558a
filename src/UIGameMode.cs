using UnityEngine;

public class UIGameMode : MonoBehaviour
{
    public GameObject[] mods;

    public void Start()
    {
        int levelMode = -1;
        if (Level.current != null) {
            levelMode = (int) Level.current.levelMode;
        } else {
            levelMode = LevelManager.inst.selectLevelData.mode;
        }
        // Mode 8 shares the indicator object of mode 2; any other mode with no matching entry in
        // mods shows nothing.
        if (levelMode == 8) {
            levelMode = 2;
        }
        // Exactly one indicator is active, chosen by array index; null entries are skipped.
        for (int i = 0; i < mods.Length; ++i) {
            GameObject go = mods[i];
            if (go) {
                go.SetActive(i == levelMode);
            }
        }
    }
}
