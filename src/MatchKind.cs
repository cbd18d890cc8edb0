namespace Draveza.ClassLib
{
    /// <summary>
    /// Five kinds numbered from 1, so the default value 0 matches no member.
    /// </summary>
    public enum MatchKind
    {
        NATIONAL = 1,
        NAME = 2,
        EMAIL = 3,
        SUBJECT = 4,
        MESSAGE = 5
    }
}
