/*
 * Holds a profile entry's display texts, an optional label and seven state flags as plain settable
 * properties. Nothing validates the values or ties the flags together: setting IsHidden leaves
 * IsVisible untouched, and IsLocked does not block other setters. A new instance starts with every
 * string null and every flag false. No change notification is raised, so any binding sees only the
 * values present when it first reads.
 */
namespace App
{
    public class ProfileOptions
    {
        private string title;
        /// <summary>
        /// Title, Subtitle and Description accept null, which is also their starting value.
        /// </summary>
        public string Title
        {
            get
            {
                return this.title;
            }

            set
            {
                this.title = value;
            }
        }

        private string subtitle;
        public string Subtitle
        {
            get
            {
                return this.subtitle;
            }

            set
            {
                this.subtitle = value;
            }
        }

        private string description;
        public string Description
        {
            get
            {
                return this.description;
            }

            set
            {
                this.description = value;
            }
        }

        /// <summary>
        /// Each flag is stored and returned exactly as given, so contradictory combinations such as
        /// IsVisible and IsHidden both true are accepted.
        /// </summary>
        private bool isEnabled;
        public bool IsEnabled
        {
            get
            {
                return this.isEnabled;
            }

            set
            {
                this.isEnabled = value;
            }
        }

        private bool isVisible;
        public bool IsVisible
        {
            get
            {
                return this.isVisible;
            }

            set
            {
                this.isVisible = value;
            }
        }

        private bool isLocked;
        public bool IsLocked
        {
            get
            {
                return this.isLocked;
            }

            set
            {
                this.isLocked = value;
            }
        }

        private bool isPinned;
        public bool IsPinned
        {
            get
            {
                return this.isPinned;
            }

            set
            {
                this.isPinned = value;
            }
        }

        private bool isHighlighted;
        public bool IsHighlighted
        {
            get
            {
                return this.isHighlighted;
            }

            set
            {
                this.isHighlighted = value;
            }
        }

        private bool isArchived;
        public bool IsArchived
        {
            get
            {
                return this.isArchived;
            }

            set
            {
                this.isArchived = value;
            }
        }

        private bool isMuted;
        public bool IsMuted
        {
            get
            {
                return this.isMuted;
            }

            set
            {
                this.isMuted = value;
            }
        }

        private bool isHidden;
        public bool IsHidden
        {
            get
            {
                return this.isHidden;
            }

            set
            {
                this.isHidden = value;
            }
        }

        /// <summary>
        /// Computed from Label on each read: false for null or "", and true for any other text,
        /// including a single space.
        /// </summary>
        public bool HasLabel { get { return !(string.IsNullOrEmpty(this.Label)); } }

        private string label;

        /// <summary>
        /// Setting Label to "" makes HasLabel false again, the same as null does.
        /// </summary>
        public string Label { get { return this.label; } set { this.label = value; } }
    }
}
