/*
 * Game-scene panel that starts hidden. Its sliders set the time scale and the GameField's
 * complexity, and its buttons reload the current, next or previous level or open the editor.
 * GotoScene clears ProcessDelay before each scene load.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Match3;

public class UIEditGame : MonoBehaviour {

    public Text numLevelText;
    public Slider sliderComplexity;
	
	// Use this for initialization
	void Start () {
        gameObject.SetActive(false);
        GameField gf = FindObjectOfType<GameField>();
        sliderComplexity.value = gf.complexity;
    }

    /// <summary>
    /// Sets Time.timeScale directly, so 2 runs the game twice as fast and 0 pauses it.
    /// </summary>
    public void SliderValueChanged(float value)
    {
        Time.timeScale = value;
    }

    public void DefSliderValueChanged(float value)
    {
        GameField gf = FindObjectOfType<GameField>();
        gf.complexity = value;
    }

    public void EditCurLevel()
    {
        GotoScene("EditorScene");
    }

    /// <summary>
    /// The selected index changes before the Game scene loads, so the new scene loads the
    /// neighbouring level.
    /// </summary>
    public void EditNextLevel()
    {
        LevelManager.inst.selectLevel += 1;
        GotoScene("Game");
    }

    public void EditPrevLevel()
    {
        LevelManager.inst.selectLevel -= 1;
        GotoScene("Game");
    }

    public void EditReplayLevel()
    {
        GotoScene("Game");
    }

    public void GotoScene(string sceneName)
    {
        ProcessDelay.Clear();
        SceneManager.LoadScene(sceneName);
    }
}
