// Temporary: empty builders of the scenes that other helpers write; the coordinator deletes this file.
public static partial class Scenes
{
	public static void BuildGame() { Persistent(); }
	public static void BuildTestMatch3() { Persistent(); }
}
