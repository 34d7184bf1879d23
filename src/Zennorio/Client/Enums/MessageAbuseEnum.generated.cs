namespace Zennorio.Client.Enums
{
    /// <summary>
    /// Values 1 to 3 are reports, 4 to 6 appeals and 7 to 9 confirmations, in Language, Hate,
    /// Threat order. Adding 3 moves a reported type to its next stage, for example Hate_Reported 2
    /// plus 3 gives Hate_Appealed 5. Values from 11 on are the outcomes of a finished appeal.
    /// </summary>
    public enum MessageAbuseEnum
    {
        None = 0,
        Language_Reported = 1,
        Hate_Reported = 2,
        Threat_Reported = 3,
        Language_Appealed = 4,
        Hate_Appealed = 5,
        Threat_Appealed = 6,
        Language_Confirmed = 7,
        Hate_Confirmed = 8,
        Threat_Confirmed = 9,
        False_Report = 10,
        Language_Appeal_Accepted = 11,
        Language_Appeal_Denied = 12,
        Threat_Appeal_Accepted = 13,
        Threat_Appeal_Denied = 14,
    }
}
