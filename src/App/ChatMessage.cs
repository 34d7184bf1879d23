/*
 * Holds one chat message for display and tracks which players liked it or reported it. Most
 * properties simply wrap a field and raise no change notification. Only OverrideMessage,
 * LikedByList and AbuseByList go through SetProperty, and when it reports a change they also
 * announce the counts and show flags derived from them. AddLike and ReportAbuse change the lists
 * in place, so they raise those notifications themselves. TimestampText is recomputed from the
 * current UTC clock on every read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Zennorio.Client.Enums;

namespace App
{
    public class ChatMessage : ObservableObject
    {
        string _fullRoomKey;
        DateTime _entryTimeUtc;
        string _reverseTimestampKey;
        string _codename;
        string _foreground;
        string _background;
        string _font;
        bool _showTimestamp;
        string _overrideMessage;
        string[] _broken;
        /// <summary>
        /// Backing lists hold the raw codenames. The counts and show flags below are read from them
        /// on every access, not cached.
        /// </summary>
        List<string> _likedBy;
        List<string> _abuseBy;

        public ChatMessage(string likedBy = null, string abuseBy = null)
        {
            if (!string.IsNullOrEmpty(likedBy))
            {
                // The escape marker is removed outright, not turned into a comma, before
                // splitting. For example, "a,b" yields the two entries "a" and "b". Duplicates are
                // kept here; only AddLike checks for them.
                LikedByList = likedBy.Replace(AppResources.CHAT_ESCAPE_COMMA, string.Empty).Split(',').ToList();
            }
            else
                LikedByList = new List<string>();

            // Parsed the same way as the likes list. Null or empty input gives an empty list
            // rather than null.
            if (!string.IsNullOrEmpty(abuseBy))
                AbuseByList = abuseBy.Replace(AppResources.CHAT_ESCAPE_COMMA, string.Empty).Split(',').ToList();
            else
                AbuseByList = new List<string>();
        }

        /// <summary>
        /// Full room key of the room this message belongs to
        /// </summary>
        public string FullRoomKey
        {
            get { return _fullRoomKey; }
            set { _fullRoomKey = value; }
        }

        /// <summary>
        /// Time the message was entered (UTC)
        /// </summary>
        public DateTime EntryTimeStampUtc
        {
            get { return _entryTimeUtc; }
            set { _entryTimeUtc = value; }
        }

        /// <summary>
        /// Full key ('reverse-timestamp'-'uniqueifier') created on the server
        /// </summary>
        public string MessageReverseTimestampKey
        {
            get { return _reverseTimestampKey; }
            set { _reverseTimestampKey = value; }
        }

        /// <summary>
        /// Codename who sent payload
        /// </summary>
        public string Codename
        {
            get { return _codename; }
            set { _codename = value; }
        }

        public int PlayerId { get; set; }

        /// <summary>
        /// Text color on display
        /// </summary>
        public string Foreground
        {
            get { return _foreground; }
            set { _foreground = value; }
        }

        /// <summary>
        /// Background behind <see cref="Foreground"/> color on display
        /// </summary>
        public string Background
        {
            get { return _background; }
            set { _background = value; }
        }

        /// <summary>
        /// Text font style on display
        /// </summary>
        public string Font
        {
            get { return _font; }
            set { _font = value; }
        }

        /// <summary>
        /// If True, show timestamp label with message
        /// </summary>
        public bool ShowTimestamp
        {
            get { return _showTimestamp; }
            set { _showTimestamp = value; }
        }

        /// <summary>
        /// Provides timestamp text for display, computed on each read
        /// </summary>
        public string TimestampText
        {
            get
            {
                // Age is measured against the clock at the moment of reading, so the text only
                // updates when a binding reads it again. Nothing here raises a change for it.
                TimeSpan timeSinceEvent = DateTime.UtcNow - EntryTimeStampUtc;
                string timeToDisplay = string.Empty;

                // Strictly more than 24 hours adds a day-and-month prefix: a 30-hour-old message
                // gets it, one exactly 24 hours old does not. The invariant culture keeps month
                // abbreviations independent of device locale. The UTC value is formatted as
                // stored, with no conversion to local time.
                if (timeSinceEvent.TotalHours > 24)
                {
                    DateTime dt = EntryTimeStampUtc;
                    timeToDisplay = dt.ToString("dd MMM", System.Globalization.CultureInfo.InvariantCulture)
                                    + dt.ToString(AppResources.CHAT_CREATED_DATE_FORMAT, System.Globalization.CultureInfo.InvariantCulture)
                                    + AppResources.CHAT_CREATED_HOURS_FORMAT;
                }
                else
                    timeToDisplay = EntryTimeStampUtc.ToString(AppResources.CHAT_CREATED_DATE_FORMAT, System.Globalization.CultureInfo.InvariantCulture)
                                    + AppResources.CHAT_CREATED_HOURS_FORMAT;

                return timeToDisplay;
            }
        }

        /// <summary>
        /// Message to override the standard message
        /// </summary>
        public string OverrideMessage
        {
            get { return _overrideMessage; }
            set
            {
                // ShowOverrideMessage is derived from this value, so it is announced only when
                // SetProperty reports an actual change.
                if (SetProperty(ref _overrideMessage, value, nameof(OverrideMessage)))
                    RaisePropertyChanged(() => ShowOverrideMessage);
            }
        }

        public bool ShowOverrideMessage { get { return !string.IsNullOrEmpty(OverrideMessage); } }

        public string[] Broken
        {
            get { return _broken; }
            set { _broken = value; }
        }

        #region Like Counting

        public List<string> LikedByList
        {
            get { return _likedBy; }
            set
            {
                // Replacing the whole list announces LikedCount and ShowLikeCount. Adding to the
                // existing list does not pass through here.
                if (SetProperty(ref _likedBy, value, nameof(LikedByList)))
                {
                    RaisePropertyChanged(() => LikedCount);
                    RaisePropertyChanged(() => ShowLikeCount);
                }
            }
        }

        public int LikedCount { get { return LikedByList.Count; } }
        public bool ShowLikeCount { get { return LikedCount > 0; } }
        public bool ShowEmptyLikeImage { get { return LikedCount <= 0; } }

        /// <summary>
        /// Increase this items like count - if player has not already liked this item
        /// </summary>
        /// <param name="codename"></param>
        public void AddLike(string codename)
        {
            // Matching is case-insensitive because both sides are lowered. With ["Ace"],
            // AddLike("ace") finds a match and changes nothing. AddLike("Bolt") appends it in its
            // given casing, and LikedCount becomes 2.
            var alreadyLiked = LikedByList.Where(q => q.ToLower() == codename.ToLower()).FirstOrDefault();

            if (alreadyLiked == null)
            {
                // The list is changed in place, which bypasses the LikedByList setter, so the
                // derived properties are announced here by hand.
                LikedByList.Add(codename);
                RaisePropertyChanged(() => LikedCount);
                RaisePropertyChanged(() => ShowLikeCount);
                RaisePropertyChanged(() => ShowEmptyLikeImage);
            }
        }
        #endregion

        #region Abuse Count

        public List<string> AbuseByList
        {
            get { return _abuseBy; }
            set
            {
                if (SetProperty(ref _abuseBy, value, nameof(AbuseByList)))
                {
                    RaisePropertyChanged(() => AbuseCount);
                    RaisePropertyChanged(() => ShowAbuseCount);
                }
            }
        }

        public int AbuseCount { get { return AbuseByList.Count; } }
        public bool ShowAbuseCount { get { return AbuseCount > 0; } }

        /// <summary>
        /// Increase this items abuse count - if player has not already reported this item
        /// </summary>
        /// <param name="codename"></param>
        public void ReportAbuse(string codename)
        {
            // Same case-insensitive duplicate check as AddLike, so each codename is counted at
            // most once per message regardless of casing.
            var alreadyAbused = AbuseByList.Where(q => q.ToLower() == codename.ToLower()).FirstOrDefault();

            if (alreadyAbused == null)
            {
                // In-place change bypasses the AbuseByList setter, hence the explicit
                // notifications for the count and its show flag.
                AbuseByList.Add(codename);
                RaisePropertyChanged(() => AbuseCount);
                RaisePropertyChanged(() => ShowAbuseCount);
            }
        }
        #endregion
    }
}
