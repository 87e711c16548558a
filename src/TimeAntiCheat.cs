using System;
using UnityEngine;

/// <summary>
/// The game's clock: every rule that depends on time (lives, offers, ads, saves) reads it here.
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

	public DateTime Now()
	{
		return DateTime.Now;
	}
}
