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
        // Pyramid2 shares the indicator object of Pyramid; any other mode with no matching entry in
        // mods shows nothing.
        if (levelMode == (int)Match3LevelMode.Pyramid2) {
            levelMode = (int)Match3LevelMode.Pyramid;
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
