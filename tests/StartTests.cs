using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void FirstRunGoesFromThePreloaderThroughTheStartComicsToTheMap()
    {
        EngineHost.Reset();
        Program.Boot("Preloader");
        Assert.Equal("Preloader", GameController.currentSceneName);

        Program.Run("wait 6");
        Assert.Equal("Preloader", GameController.currentSceneName);
        Program.Run("click Preloader/Play");
        Program.Run("wait 2");
        Assert.Equal("ComicsStart", GameController.currentSceneName);

        // the last slide waits for a tap
        Program.Run("wait 20");
        Assert.Equal("ComicsStart", GameController.currentSceneName);
        Program.Run("click Comics/Tap");
        Program.Run("wait 4");

        Assert.Equal("Map", GameController.currentSceneName);
        Assert.Contains("Map/Levels/Level1", Program.Run("screen"));
        // every scene builder asks for the persistent managers: they are made once and kept
        Assert.Single(Object.FindObjectsOfType<GameSave>());
        Assert.Equal("DontDestroyOnLoad", GameSave.inst.gameObject.scene.name);

        // the next run goes from the preloader to the map
        Program.Boot("Preloader");
        Program.Run("wait 6");
        Program.Run("click Preloader/Play");
        Program.Run("wait 2");
        Assert.Equal("Map", GameController.currentSceneName);
    }
}
