/// <summary>
/// Lists ad audience genders, with UNKNOWN as the zero default.
/// </summary>
public enum AdGender
{
    UNKNOWN = 0,

    MALE = 1,

    FEMALE = 2
}
