using UnityEngine;
using UnityEngine.Events;
using Xunit;

public class ExitTests
{
	[Fact]
	public void TheBackKeyOnTheMapAsksAndOkEndsTheGame()
	{
		EngineHost.Reset();
		Scenes.RegisterAll();
		Scenes.Persistent();
		MapUI.ResetStatic();
		Program.Boot("Map");
		Program.Run("frames 3");

		bool quit = false;
		UnityAction onQuit = () => quit = true;
		GameController.OnApplicationQuitEvent += onQuit;
		try
		{
			Program.Run("key back");
			Assert.True(PanelManager.GetPanel("ExitConfirmPanel").visible);
			Program.Run("click Map/Panels/ExitConfirmPanel/Ok");
			Assert.True(quit);
		}
		finally
		{
			GameController.OnApplicationQuitEvent -= onQuit;
		}
	}
}
