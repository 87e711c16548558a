/*
 * Pause menu that copies the saved music, sound and fullscreen settings into its toggles when
 * shown, and writes each toggle change straight back to the save. Once at least one step has been
 * made (the t_steps statistic), exiting or replaying first asks for confirmation through the
 * life-loss panel. Before any step, exiting adds one life and replaying restarts at once.
 */
using UnityEngine;

public class UIPausePanel : UIBasePanel 
{
	public UnityEngine.UI.Toggle musicToggle;
	public UnityEngine.UI.Toggle sfxToggle;
	public UnityEngine.UI.Toggle fullscreenToggle;

    protected override void OnShow()
    {
        base.OnShow();
        // A toggle reads on while its sound is not muted, so the value is inverted both when read
        // and when written.
        musicToggle.isOn = !GameSave.inst.musicMute;
        sfxToggle.isOn = !GameSave.inst.sfxMute;
        if (fullscreenToggle) {
            fullscreenToggle.isOn = GameSave.inst.fullScreen;
        }
    }

	public void ToggleMusic(bool value)
	{
		GameSave.inst.musicMute = !value;
	}

	public void ToggleSfx(bool value)
	{
		GameSave.inst.sfxMute = !value;
	}

	public void ToggleFullscreen(bool value)
	{
		GameSave.inst.fullScreen = value;
	}
	
	protected override void OnKeyBack()
	{
		Resume ();
    }

    public void Resume()
    {
        Hide();
        Level.current.Pause(false);
    }

	public void OnClickExitBtn()
	{
		if (GameStatistic.inst.GetStatValue("t_steps") > 0)
		{
			GameUI.current.LosLifePanel.ShowConfirm(ExitMap);
		}
		else 
		{
			GameSave.inst.AddLife(1);
			ExitMap();
		}

	}

	private void ExitMap()
	{
        // The field textures are saved before the scene switches to the map.
        GameObject.FindObjectOfType<GameField>().SaveTexturesField();
        GameAnalytics.SendQuitLevel(Level.current.index + 1, GameSave.inst.GetLevelTryCount(Level.current.index), (int)Level.current.stepsReq.val, Level.current.buyStepsCount);
        Hide();
		GameController.GotoMap();
	}

	private void Replay()
	{
		// A confirmed replay needs at least two lives; otherwise it flags that lives ran out and
		// goes to the map instead.
		if (GameSave.inst.numLife >= 2) {
			Hide ();
			GameController.GotoGame ();
		} else {
			MapUI.isLifesOut = true;
			GameController.GotoMap ();
		}			
        
	}

	public void OnClickReplayBtn()
	{
		if (GameStatistic.inst.GetStatValue("t_steps") > 0)
		{			
            GameUI.current.LosLifePanel.ShowConfirm(Replay);
		}
		else 
		{
			Hide();
			GameController.GotoGame();
		}
	}
}
