using System.Collections.Generic;

/// <summary>
/// Keeps the live CheckUnlockMobile components and refreshes them when the full-version flag changes.
/// Nothing in the game sells the full version, so the flag stays false.
/// </summary>
public static class UnlockMobile
{
	static List<CheckUnlockMobile> _checks = new List<CheckUnlockMobile>();
	static bool _mobileIsFullVersion;

	public static bool mobileIsFullVersion
	{
		get { return _mobileIsFullVersion; }
		private set
		{
			if (_mobileIsFullVersion == value) return;
			_mobileIsFullVersion = value;
			foreach (var check in _checks.ToArray()) check.Refresh();
		}
	}

	public static void AddCheck(CheckUnlockMobile check)
	{
		_checks.Add(check);
	}

	public static void RemoveCheck(CheckUnlockMobile check)
	{
		_checks.Remove(check);
	}
}
