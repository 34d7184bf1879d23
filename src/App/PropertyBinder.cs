using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;

using Zennorio.Client.Enums;
using System.Diagnostics;

namespace App
{
    /// <summary>
    /// Runs registered callbacks when named properties of one view model raise PropertyChanged.
    /// Each property name holds at most one callback.
    /// </summary>
    public class PropertyBinder
    {
        #region Properties

        /// <summary>
        /// The object where the target should be listening to for changes.
        /// </summary>
        public ObservableObject ViewModel { get; private set; }

        /// <summary>
        /// Property dictionary containing all the properties and actions intended to alert when a certain property is changed.
        /// </summary>
        private Dictionary<string, BindingEntry> Properties = null;

        #endregion

        #region Constructor

        /// <summary>
        /// Constructor. Binds actions that run every time a property of the given object is changed.
        /// </summary>
        /// <param name="source">
        /// The object whose property changes are observed. If null, no changes are observed.
        /// </param>
        public PropertyBinder(ObservableObject source)
        {
            // Null checking
            if (source != null)
            {
                this.ViewModel = source;
                // This subscription keeps the binder reachable from the view model until Unbind
                // removes it.
                this.ViewModel.PropertyChanged += SourcePropertyChanged;
            }

            // Created even for a null source, but BindProperty then fails reading ViewModel's
            // type.
            Properties = new Dictionary<string, BindingEntry>();

            // Register the binding with the object tracker
            AppContext.Services.Logger.Track(this);
        }

        /// <summary>
        /// Destructor
        /// </summary>
        ~PropertyBinder()
        {
            // Runs only when the binder is collected, which cannot happen while the view model's
            // handler still references it.
            AppContext.Services.Logger.Release(this);
        }

        #endregion

        #region Public API

        /// <summary>
        /// Bind the given property to an specific action.
        /// </summary>
        /// <param name="property">The property being evaluated.</param>
        /// <param name="notification">The action that should be triggered.</param>
        /// <param name="overridable">True if the action should be run through the executor, false to invoke it directly</param>
        public void Bind(PropertyInfo property, Action notification, bool overridable = true)
        {
            this.BindProperty(property.Name, notification, overridable);
        }

        /// <summary>
        /// Binds the given property to an specific action.
        /// </summary>
        /// <param name="property">Property to bind.</param>
        /// <param name="notification">The action that should be triggered.</param>
        /// <param name="overridable">True if the action should be run through the executor, false to invoke it directly</param>
        public void BindProperty(string property, Action notification, bool overridable = true)
        {
            // Validation
            TraceWriter.WriteTrace(ProgramTraceType.Binding, "PropertyInfo: " + property + " "
                + notification.ToString() + " " + overridable.ToString());

            // Binding is checked by name against the view model's runtime type, so only names it
            // declares are accepted.
            Type type = ViewModel.GetType();

            if (type.GetRuntimeProperty(property) == null)
            {
                if (Debugger.IsAttached)
                    Debugger.Break();

                throw new InvalidOperationException("Property " + (property ?? "null") + " is not present on the main class. Check for this situation on your side");
            }

            // A second binding for the same name is ignored and the first callback stays in place.
            if (Properties.Keys.Any(x => x == property))
            {
                if (Debugger.IsAttached)
                    Debugger.Break();
                return;
            }

            Properties.Add(property, new BindingEntry { Callback = notification, IsDeferred = overridable });
        }

        /// <summary>
        /// Executes all the required bindings
        /// </summary>
        public void InvokeAll()
        {
            // Runs every callback once regardless of which properties changed, for example to fill
            // the view on first show.
            foreach (var data in Properties.Values)
            {
                if (data.IsDeferred)
                    AppContext.Services.PropertyNotifier.Notify(data.Callback, StringTable.GetString(1109894));
                else
                    data.Callback();
            }
        }

        /// <summary>
        /// Unsubscribes from the view model, clears all bindings and removes the reference to the view model
        /// </summary>
        public void Unbind()
        {
            // Detaching the handler first stops further callbacks. After this, Properties is null,
            // so binding again or calling InvokeAll throws.
            if (ViewModel != null)
                ViewModel.PropertyChanged -= SourcePropertyChanged;

            if (Properties != null)
            {
                Properties.Clear();
                Properties = null;
            }

            ViewModel = null;
        }
        #endregion


        #region Private API

        /// <summary>
        /// Method that notifies all the subscribers. </summary>
        private void SourcePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Names with no binding are ignored. Property name matching is exact and
            // case-sensitive.
            if (Properties.Keys.Any(x => x == e.PropertyName))
            {
                var data = Properties[e.PropertyName];

                // Exceptions from a direct callback are traced and swallowed so one failing
                // binding does not break the view model's notification.
                try
                {
                    if (data.IsDeferred)
                        AppContext.Services.PropertyNotifier.Notify(data.Callback, StringTable.GetString(1109918));
                    else
                        data.Callback();
                }
                catch (Exception ex)
                {
                    TraceWriter.WriteTrace(ProgramTraceType.Binding, "exception while executing the binding of " + e.PropertyName + "\t" + (ex.Message ?? "No message available"));

                    if (Debugger.IsAttached)
                        Debugger.Break();
                }
            }
        }
        #endregion
    }
}
