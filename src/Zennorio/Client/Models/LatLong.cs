/*
 * Holds a latitude and longitude that raise PropertyChanged on each accepted assignment. NaN is
 * rejected: the old value is kept, and an attached debugger breaks. There is no range check, so
 * 200 or -500 is stored, and the event fires even when the new value equals the old.
 */
using System;
using System.ComponentModel;
using Zennorio.Client.Enums;

namespace Zennorio.Client.Models
{
    public class LatLong : INotifyPropertyChanged
    {
        private double _latitude;
        private double _longitude;

        public LatLong()
        {
            // Runs through the setters, but no handler can be attached yet, so no event is raised.
            Latitude = 0.00;
            Longitude = 0.00;
        }

        public double Latitude
        {
            get => _latitude;
            set
            {
                if (double.IsNaN(value))
                {
                    if (System.Diagnostics.Debugger.IsAttached)
                        System.Diagnostics.Debugger.Break();
                }
                else
                {
                    _latitude = value;
                    NotifyPropertyChanged("Latitude");
                }
            }
        }

        public double Longitude
        {
            get => _longitude;
            set
            {
                if (double.IsNaN(value))
                {
                    if (System.Diagnostics.Debugger.IsAttached)
                        System.Diagnostics.Debugger.Break();
                }
                else
                {
                    _longitude = value;
                    NotifyPropertyChanged("Longitude");
                }
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// An exception thrown by a handler is caught and traced here, so the setter's caller never
        /// sees it. Handlers after the throwing one in the delegate chain do not run.
        /// </summary>
        protected void NotifyPropertyChanged(string info)
        {
            try
            {
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(info));
            }
            catch (Exception e)
            {
                App.TraceWriter.WriteTrace(ProgramTraceType.OkToIgnore, "PropertyEventChangedRaise: " + e.Message);
                if (System.Diagnostics.Debugger.IsAttached)
                    System.Diagnostics.Debugger.Break();
            }
        }
    }
}
