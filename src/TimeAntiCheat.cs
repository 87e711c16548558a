using System;
using UnityEngine;

/// <summary>
/// The game's clock: every rule that depends on time (lives, offers, ads, saves) reads it here.
/// It is the local time at start moved on by the time the game has run, so changing the device
/// clock while playing does not move it.
/// </summary>
public class TimeAntiCheat
{
	static TimeAntiCheat _instance;
	public static TimeAntiCheat Instance
	{
		get
		{
			if (_instance == null) _instance = new TimeAntiCheat();
			return _instance;
		}
	}

	DateTime _start = DateTime.Now;

	public DateTime Now()
	{
		return _start.AddSeconds(Time.realtimeSinceStartup);
	}
}
