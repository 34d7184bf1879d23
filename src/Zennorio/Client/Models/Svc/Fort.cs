using System.ComponentModel;
using App;
using Zennorio.Client.Enums;

namespace Zennorio.Client.Models.Svc
{
    /// <summary>
    /// A fort adds display text and change notification on top of the server's FortResponse.
    /// </summary>
    public class Fort : FortResponse, INotifyPropertyChanged
    {
        /// <summary>
        /// The two spaces between zone and region are part of the displayed text.
        /// </summary>
        public string ZoneFullName => $"{ZoneName}  {RegionName}";
        /// <summary>
        /// CurrentAmountInTank is treated as a whole percentage, and this turns it into a 0–1
        /// fraction. For example, 45 gives 0.45 for a progress bar.
        /// </summary>
        public double PercentFull => (double)CurrentAmountInTank / 100;
        public string PercentFullText => CurrentAmountInTank + "%";
        public string PercentFullSummaryText => CurrentAmountInTank + "% " + SettingsStore.Instance.Value63;

        /// <summary>
        /// <para/ Not used in user log, but in case we want a local copy to display
        /// </summary>
        public void ResetTank()
        {
            // Only the local copy is emptied. The notifications cover the values derived from the
            // tank, including a "ColorControls" name that is not declared in this class.
            CurrentAmountInTank = 0;
            NotifyPropertyChanged(nameof(PercentFull));
            NotifyPropertyChanged("ColorControls");
            NotifyPropertyChanged(nameof(PercentFullText));
        }

        /// <summary>
        /// These checks use the ZoneControlState codes from FortResponse, where 0 means neither
        /// side controls the zone.
        /// </summary>
        public bool IsLegion => ZoneControlState == 1;
        public bool IsSwarm => ZoneControlState == 2;
        public bool IsFaceless => ZoneControlState == 3;

        /// <summary>
        /// Returns text based on who owns the Fort
        /// </summary>
        public string CollectionRate
        {
            get
            {
                if (IsHQ)
                {
                    //+0 Qredits per hour from banked resources 
                    return string.Format(SettingsStore.Instance.Setting29Value3, 0);
                }

                // A fort owned by the player's faction also shows 0, the same as the HQ. This
                // reads the global HUD, so that must be loaded before the getter runs.
                if (AppContext.GameState.Hud.FactionId == ZoneControlState) //You own the fort
                {
                    return string.Format(SettingsStore.Instance.Setting29Value3, 0);
                }

                //We don't know what this will be until we know Bonuses!
                return string.Format(SettingsStore.Instance.Setting29Value3, "?");
            }
        }
        
        public FortTypeEnum FortType => FortTypeConverter.GetFortType(FortTypeId);

        public bool IsHQ => FortType == FortTypeEnum.HQ;

        public event PropertyChangedEventHandler PropertyChanged;
        protected void NotifyPropertyChanged(string info)
        {
            if (PropertyChanged != null)
            {
                try
                {
                    PropertyChanged(this, new PropertyChangedEventArgs(info));
                }
                catch (System.Exception ex)
                {
                    TraceWriter.WriteTrace(ProgramTraceType.NotifyPropertyChanged, "PropertyChangedEvent Exception - " + ex.Message);
                    if (System.Diagnostics.Debugger.IsAttached) System.Diagnostics.Debugger.Break();
                }
            }
        }
    }
}
