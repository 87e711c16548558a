namespace SimpleAndroidNotifications
{
    /// <summary>
    /// Inexact is 0 and the default.
    /// </summary>
    public enum NotificationExecuteMode : int
    {
        Inexact,
        Exact,
        ExactAndAllowWhileIdle
    }

    /// <summary>
    /// Bell is 0, so an unset icon is Bell.
    /// </summary>
    public enum NotificationIcon : int
    {
        Bell,
        Biohazard,
        Clock,
        Cloud,
        Coin,
        Crown,
        Diamond,
        Dollar,
        Event,
        Gear,
        Heart,
        Message,
        Power,
        Return,
        Save,
        Search,
        Skull,
        Star,
        Sync,
        Wrench
    }
}
