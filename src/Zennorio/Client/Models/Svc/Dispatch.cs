/*
 * Wraps a dispatch message from the service with properties ready for a list view: category,
 * faction flags, formatted send times, a header line and a body without HTML line breaks. Only
 * InSelectionMode and IsChecked raise PropertyChanged, so bound views update when selection
 * changes. Every other property is recomputed on each read and raises no notification. All date
 * displays parse SentOnUTC afresh and convert the result to local time.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using App;
using Zennorio.Client.Enums;

namespace Zennorio.Client.Models.Svc
{
    public class Dispatch : DispatchResponse, INotifyPropertyChanged
    {
        private bool _inSelectionMode;
        private bool _isChecked;

        public MessageCategoryEnum Category => GetMessageCategoryEnum(MessageCategoryId);

        private MessageCategoryEnum GetMessageCategoryEnum(int messageCategoryId)
        {
            // A plain cast, so an id with no matching enum member still comes through as that
            // number, without an error.
            return (MessageCategoryEnum)messageCategoryId;
        }
        
        /// <summary>
        /// When Broken is null or empty, a one-element array holding MessageBody takes its place,
        /// so consumers always get at least one entry to show.
        /// </summary>
        public string[] BrokenWithSubstitute => Broken == null || Broken.Length < 1 ? new string[]{MessageBody} :
            Broken;
        
        public bool InSelectionMode
        {
            get => _inSelectionMode; set
            {
                // Raises the event only on a real change, so setting the same value again does not
                // make bound views refresh.
                if (_inSelectionMode != value)
                {
                    _inSelectionMode = value;
                    NotifyPropertyChanged("InSelectionMode");
                }
            }
        }
        
        public bool IsChecked
        {
            get => _isChecked; set
            {
                if (_isChecked != value)
                {
                    _isChecked = value;
                    NotifyPropertyChanged("IsChecked");
                }
            }
        }

        /// <summary>
        /// These two are client-side only and do not come from DispatchResponse. ScopeFactionId is
        /// the fallback faction for MessageHeader and IconFactionId.
        /// </summary>
        public DateTime LastSelectUtc { get; set; }
        public int ScopeFactionId { get; set; }

        /// <summary>
        /// Faction ids 1, 2 and 3 map to Legion, Swarm and Faceless. Any other value, including 0,
        /// counts as IsNoFaction.
        /// </summary>
        public bool IsLegion => FactionId == 1;
        public bool IsSwarm => FactionId == 2;
        public bool IsFaceless => FactionId == 3;
        public bool IsNoFaction => !IsLegion && !IsSwarm && !IsFaceless;
        
        public string FactionLabel => ResourceLabels.GetLabel(FactionId);
        
        public DateTime SentDateUTC
        {
            get
            {
                // If SentOnUTC is missing or unparseable, the current UTC time is returned, so the
                // message shows as sent just now.
                if (DateTime.TryParse(SentOnUTC, 
                    CultureInfo.InvariantCulture.DateTimeFormat, 
                    DateTimeStyles.AdjustToUniversal, out var date))
                {
                    return date;
                }

                return DateTime.UtcNow;
            }
        } 
        
        /// <summary>
        /// Shows the time of messages sent today and the date of older ones. The format uses a
        /// 12-hour hour with no AM/PM marker, so a message sent at 14:05 local time today shows
        /// "2:05"; one from another day shows its d/M/yyyy date.
        /// </summary>
        public string SentDateListDisplay
        {
            get
            { 
                var dt = SentDateUTC;

                DateTime date;

                dt = dt.ToLocalTime();

                date = DateTime.Now;
                // "Today" is decided by comparing calendar dates in local time, not in UTC.
                bool isToday = dt.Date == date.Date;

                if (isToday)
                {
                    dt = SentDateUTC;
                    dt = dt.ToLocalTime();
                    
                    var fullTime = dt.ToString("h:mm d/M/yyyy",
                        CultureInfo.InvariantCulture);

                    // The format puts the time before the space, so index 0 is "h:mm". The
                    // fallthrough below takes index 1, the date.
                    return fullTime.Split(' ')[0];
                }

                dt = SentDateUTC;
                dt = dt.ToLocalTime();
                return dt.ToString("h:mm d/M/yyyy",
                    CultureInfo.InvariantCulture).Split(' ')[1];
            }
        }
        
        public string SentDate
        {
            get
            {
                var dt = SentDateUTC;

                dt = dt.ToLocalTime();

                // Here the date comes first, so index 0 is always the local d/M/yyyy date, whether
                // or not the message is from today.
                var date = dt.ToString("d/M/yyyy h:mm", 
                    CultureInfo.InvariantCulture);

                return date.Split(' ')[0];
            }
        }

        public bool HasPlayerImage => !String.IsNullOrEmpty(FromPlayerAvatarUrl);

        /// <summary>
        /// Header precedence: the sender's name if present. Otherwise the label for FactionId
        /// followed by Text105. If that label is empty too, the label for ScopeFactionId with the
        /// same suffix is used.
        /// </summary>
        public string MessageHeader
        {
            get
            {
                var factionKnown = ResourceLabels.GetLabel(FactionId);
            
                if (!string.IsNullOrEmpty(FromPlayerName))
                {
                    return FromPlayerName;
                }

                if (!string.IsNullOrEmpty(factionKnown))
                {
                    return factionKnown + " : " + SettingsStore.Instance.Text105;
                }

                return ResourceLabels.GetLabel(ScopeFactionId) + " : " + SettingsStore.Instance.Text105;
            }
        }

        /// <summary>
        /// Only "&lt;br&gt;" and "&lt;br /&gt;" become CRLF; any other markup in the body stays as
        /// it is.
        /// </summary>
        public string MessageBodyNoBreaks => MessageBody
            .Replace("<br>", "\r\n")
            .Replace("<br />", "\r\n");

        /// <summary>
        /// Uses ScopeFactionId whenever FactionId is zero or negative.
        /// </summary>
        public int IconFactionId => FactionId > 0 ? FactionId : ScopeFactionId;
        
        /// <summary>
        /// A ZoneId of 0 means the message has no zone.
        /// </summary>
        public bool HasZone => ZoneId != 0;

        public string ImageUrl => FromPlayerAvatarUrl;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Any exception thrown by a handler is caught and traced as ignorable, so it does not
        /// reach the property setter. When a debugger is attached, execution breaks at that point.
        /// </summary>
        protected void NotifyPropertyChanged(string info)
        {
            if (PropertyChanged != null)
            {
                try
                {
                    PropertyChanged(this, new PropertyChangedEventArgs(info));
                }
                catch (Exception ex)
                {
                    TraceWriter.WriteTrace(ProgramTraceType.OkToIgnore, "Dispatch EXCEPTION: " + ex.Message);
                    if (Debugger.IsAttached)
                    {
                        Debugger.Break();
                    }
                }
            }
        }
    }
}
