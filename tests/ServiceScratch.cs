using System.IO;
using UnityEngine;
using Xunit;
public class ServiceScratch
{
	[Fact]
	public void Dump()
	{
		var err = new StringWriter(); System.Console.SetError(err);
		UnityEngine.EngineHost.Reset();
		Scenes.RegisterAll();
		Scenes.Persistent();
		MapUI.ResetStatic();
		GameSave.inst.Debug_SetCurrLevel(3);
		Program.Boot("Map");
		var log = Program.Run("frames 3");
		GameSave.inst.Save();
		string folder = Application.persistentDataPath;
		EngineHost.Reset();
		EngineHost.persistentDataPath = folder;
		PlayerPrefs.DeleteAll();
		Program.Boot("Preloader");
		log += Program.Run("frames 5");
		log += Program.Run("screen");
		log += "level " + GameSave.inst.currentLevel;
		File.WriteAllText("/tmp/services/dump.txt", log + "\n---\n" + err);
	}
}
