/*
 * Classifies message abuse states. Ids are checked into MessageAbuseEnum with a fallback to None.
 * Switch-based predicates group the states by category (language, hate, threat) or by stage
 * (reported, appealed, appeal finished). GetAbuseOpenStatus(int) chains that check into a private
 * mapping in which only the three appealed states count as open. The methods share no state and
 * can be called in any order.
 */
using System;

namespace Zennorio.Client.Enums
{
    public static class MessageAbuseConverter
    {
        public static MessageAbuseEnum GetMessageAbuse(int val)
        {
            // IsDefined is given the raw int. This works only when the enum's underlying type is
            // int; otherwise IsDefined throws an ArgumentException.
            if (Enum.IsDefined(typeof(MessageAbuseEnum), val))
            {
                return (MessageAbuseEnum)val;
            }

            return MessageAbuseEnum.None;
        }

        public static string GetMessageAbuseName(MessageAbuseEnum matchVal)
        {
            return Enum.GetName(typeof(MessageAbuseEnum), matchVal);
        }

        public static int GetMessageAbuseId(MessageAbuseEnum matchCat)
        {
            return (int)matchCat;
        }

        /// <summary>
        /// Each category test accepts three stages of its category: reported, confirmed and
        /// appealed. Appeal outcomes do not count.
        /// </summary>
        public static bool IsLanguage(MessageAbuseEnum val)
        {
            switch (val)
            {
                case MessageAbuseEnum.Language_Reported:
                case MessageAbuseEnum.Language_Confirmed:
                case MessageAbuseEnum.Language_Appealed:
                    return true;

                default:
                    return false;
            }
        }

        public static bool IsHate(MessageAbuseEnum val)
        {
            switch (val)
            {
                case MessageAbuseEnum.Hate_Reported:
                case MessageAbuseEnum.Hate_Confirmed:
                case MessageAbuseEnum.Hate_Appealed:
                    return true;

                default:
                    return false;
            }
        }

        public static bool IsThreat(MessageAbuseEnum val)
        {
            switch (val)
            {
                case MessageAbuseEnum.Threat_Reported:
                case MessageAbuseEnum.Threat_Confirmed:
                case MessageAbuseEnum.Threat_Appealed:
                    return true;

                default:
                    return false;
            }
        }

        /// <summary>
        /// True only for the accepted and denied outcomes of language and threat appeals. Every
        /// other value is false, including the Appealed states that are still under review.
        /// </summary>
        public static bool IsAppealComplete(MessageAbuseEnum val)
        {
            switch (val)
            {
                case MessageAbuseEnum.Language_Appeal_Accepted:
                case MessageAbuseEnum.Language_Appeal_Denied:
                case MessageAbuseEnum.Threat_Appeal_Accepted:
                case MessageAbuseEnum.Threat_Appeal_Denied:
                    return true;

                default:
                    return false;
            }
        }

        public static bool IsInAppeal(MessageAbuseEnum val)
        {
            switch (val)
            {
                case MessageAbuseEnum.Language_Appealed:
                case MessageAbuseEnum.Hate_Appealed:
                case MessageAbuseEnum.Threat_Appealed:
                    return true;

                default:
                    return false;
            }
        }

        /// <summary>
        /// Matches the first stage of each category only. Once a report is confirmed or appealed,
        /// this returns false.
        /// </summary>
        public static bool IsInReported(MessageAbuseEnum val)
        {
            switch (val)
            {
                case MessageAbuseEnum.Language_Reported:
                case MessageAbuseEnum.Hate_Reported:
                case MessageAbuseEnum.Threat_Reported:
                    return true;

                default:
                    return false;
            }
        }

        public static int GetAbuseOpenStatusId(AbuseOpenStatus status)
        {
            return (int)status;
        }

        public static AbuseOpenStatus GetAbuseOpenStatus(int abuseTypeId)
        {
            return GetAbuseOpenStatus(GetMessageAbuse(abuseTypeId));
        }

        /// <summary>
        /// Open matches exactly the states IsInAppeal reports. Reported, confirmed and finished
        /// states are Closed. For example, an undeclared id becomes None in GetMessageAbuse and is
        /// then Closed here.
        /// </summary>
        private static AbuseOpenStatus GetAbuseOpenStatus(MessageAbuseEnum abuseStatus)
        {
            switch (abuseStatus)
            {
                case MessageAbuseEnum.Language_Appealed:
                case MessageAbuseEnum.Hate_Appealed:
                case MessageAbuseEnum.Threat_Appealed:
                    return AbuseOpenStatus.Open;

                default:
                    return AbuseOpenStatus.Closed;
            }
        }
    }
}
