/*
 * Int-backed enums for user profile attributes: connection, education, ethnicity, gender, marital
 * status and sexual orientation. Members number from zero in declaration order, so reordering them
 * changes their values. The other member sits first in education but last in ethnicity and gender.
 */
namespace FyberPlugin
{
    public enum UserConnection : int
    {
        wifi,
        three_g
    }

    public enum UserEducation : int
    {
        other,
        none,
        high_school,
        in_college,
        some_college,
        associates,
        bachelors,
        masters,
        doctorate
    }

    public enum UserEthnicity : int
    {
        asian,
        black,
        hispanic,
        indian,
        middle_eastern,
        native_american,
        pacific_islander,
        white,
        other
    }

    public enum UserGender : int
    {
        male,
        female,
        other
    }

    public enum UserMaritalStatus : int
    {
        single,
        relationship,
        married,
        divorced,
        engaged
    }

    public enum UserSexualOrientation : int
    {
        straight,
        bisexual,
        gay,
        unknown
    }
}
