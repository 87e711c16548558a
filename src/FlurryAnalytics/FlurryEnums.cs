/*
 * Int-backed enums for event recording outcomes, logging verbosity and user gender, each numbering
 * its members from zero in declaration order.
 */
namespace FlurryAnalytics
{
    public enum EventRecordStatus : int
    {
        Failed,
        Recorded,
        UniqueCountExceeded,
        ParamsCountExceeded,
        LogCountExceeded,
        LoggingDelayed
    }

    public enum LogLevel : int
    {
        None,
        CriticalOnly,
        Debug,
        All
    }

    public enum UserGender : int
    {
        None,
        Male,
        Female
    }
}
