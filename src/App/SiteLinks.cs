using System.Collections.Generic;
using System.Linq;

namespace App
{
    /// <summary>
    /// Represents a single item with a label and a backing value.
    /// </summary>
    public class LinkItem {
        private string display;
        private string value;
        private int num;

        /// <summary>Gets or sets the label shown in the UI.</summary>
        public string Display
        {
            get { return display; }
            set { display = value; }
        }

        /// <summary>Gets or sets the underlying value.</summary>
        public string Value
        {
            get { return value; }
            // The this qualifier is needed because the setter's implicit parameter is also called
            // value and would otherwise hide the field.
            set { this.value = value; }
        }

        /// <summary>Gets or sets the index of this item.</summary>
        public int Num
        {
            get { return num; }
            set { num = value; }
        }

        /// <summary>Returns the display label.</summary>
        public override string ToString()
        {
            return Display;
        }
    }
    /// <summary>
    /// Provides link options, extended by the player's current faction.
    /// </summary>
    /// <remarks>
    /// The <c>SelectedUrl</c> property defaults to the first available
    /// <see cref="Urls"/> entry if not explicitly set.
    /// </remarks>
    public class SiteLinks : ObservableObject
    {
        private List<string> urls;

        /// <summary>
        /// Builds and returns the shared links followed by those for the
        /// current player's faction.
        /// </summary>
        public List<string> Urls
        {
            get
            {
                // The list is built once, on first read, using the faction at that moment; a later
                // faction change does not rebuild it.
                if (urls == null)
                {
                    BuildUrls();
                }

                return urls;
            }
        }

        private void BuildUrls()
        {
            urls = new List<string>();
            urls.Add(StringTable.GetString(15113));
            urls.Add(StringTable.GetString(15060));
            urls.Add(StringTable.GetString(15192));
            urls.Add(StringTable.GetString(15215));

            // Only faction ids 1 to 3 add links; any other id leaves just the four shared entries,
            // so the list is never empty.
            switch (AppContext.GameState.Hud.FactionId)
            {
                case 1:
                    urls.Add(StringTable.GetString(15099));
                    urls.Add(StringTable.GetString(15159));
                    urls.Add(StringTable.GetString(15120));
                    urls.Add(StringTable.GetString(15141));
                    break;
                case 2:
                    urls.Add(StringTable.GetString(15226));
                    urls.Add(StringTable.GetString(15256));
                    urls.Add(StringTable.GetString(15274));
                    urls.Add(StringTable.GetString(15241));
                    break;
                case 3:
                    urls.Add(StringTable.GetString(15292));
                    urls.Add(StringTable.GetString(15317));
                    urls.Add(StringTable.GetString(15310));
                    urls.Add(StringTable.GetString(15352));
                    break;
            }
        }

        private string selectedUrl;

        public string SelectedUrl
        {
            get
            {
                // A null or empty selection falls back to the first link, so the getter never
                // returns empty even after being set to empty; First() cannot throw because
                // BuildUrls always adds four entries.
                if (string.IsNullOrEmpty(selectedUrl))
                {
                    selectedUrl = Urls.First();
                }
                return selectedUrl;
            }
            // The property name passed to SetProperty comes from the string table, so change
            // notifications only reach bindings if that entry matches the bound property name.
            set => SetProperty(ref selectedUrl, value, StringTable.GetString(14348));
        }
    }
}
