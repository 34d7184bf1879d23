/*
 * Wraps delegates as ICommand objects that check a predicate, log each run, and turn thrown
 * exceptions into trace entries, overlay alerts and an optional callback. Alongside sit a lazily
 * created walkthrough service holder, a lookup from numeric upgrade ids to icon images, and a
 * telemetry sink that builds string property maps and passes them to overridable send hooks. The
 * command and the sink both read shared AppContext state. The HUD codename decides whether alerts
 * show exception details, and it is added to telemetry payloads when a HUD exists.
 */
using Zennorio.Client.Enums;
using Zennorio.Client.Models;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows.Input;

namespace App
{
	public class RelayCommand : ICommand
	{
		/// <summary>
		/// Each constructor fills exactly one of executeAction and executeWithParameter, and
		/// Execute prefers the parameterless one when both are checked.
		/// </summary>
		Action executeAction;

		Action<object> executeWithParameter;

		/// <summary>
		/// Null means the command can always run; see CanExecute.
		/// </summary>
		Func<object, bool> canExecute;

		Action<Exception> onError;

		string name;

		/// <summary>
		/// Defaults to WarningAlert, so a command left unconfigured logs a warning and shows an
		/// overlay alert when it fails.
		/// </summary>
		ExceptionReportingEnum exceptionReporting = ExceptionReportingEnum.WarningAlert;

		public RelayCommand(string name, Action<object> execute, Func<object, bool> canExecute = null, Action<Exception> onError = null)
		{
			// Registers the instance with the logger; the finalizer releases it, pairing each
			// Track with one Release when the object is collected.
			AppContext.Services.Logger.Track(this);
			this.Name = name;
			executeWithParameter = execute;
			if (canExecute != null)
			{
				this.canExecute = canExecute;
			}
			if (onError != null)
			{
				this.onError = onError;
			}
		}

		public RelayCommand(string name, Action execute, Func<object, bool> canExecute = null, Action<Exception> onError = null)
		{
			AppContext.Services.Logger.Track(this);
			this.Name = name;
			executeAction = execute;
			if (canExecute != null)
			{
				this.canExecute = canExecute;
			}
			if (onError != null)
			{
				this.onError = onError;
			}
		}

		~RelayCommand()
		{
			AppContext.Services.Logger.Release(this);
		}

		public string Name
		{
			get
			{
				// A null name falls back to a table string, so logging and alert text still get a
				// label.
				return this.name ?? StringTable.GetString(19677);
			}
			set
			{
				this.name = value;
			}
		}

		public ExceptionReportingEnum ExceptionReporting
		{
			get
			{
				return this.exceptionReporting;
			}
			set
			{
				this.exceptionReporting = value;
			}
		}

		public void Execute(object parameter)
		{
			try
			{
				// Execute rechecks the predicate itself, so a direct call while CanExecute is
				// false silently does nothing.
				if (!this.CanExecute(parameter))
				{
					return;
				}
				// Logs the command name before running, so a failing command appears in the info
				// log ahead of its error report.
				AppContext.Services.Errors.ReportInfo(this.Name);
				if (executeAction != null)
				{
					executeAction();
				}
				else if (executeWithParameter != null)
				{
					executeWithParameter(parameter);
				}
				else if (Debugger.IsAttached)
				{
					// Reached only when the delegate given to the constructor was null; under a
					// debugger this stops here, otherwise the call does nothing.
					Debugger.Break();
				}
			}
			catch (Exception ex)
			{
				// Reporting runs before the caller's handler, so the trace and alert appear even
				// if onError throws. Both helpers swallow their own failures, so Execute does not
				// rethrow.
				this.ReportException(ex);
				this.InvokeErrorHandler(ex);
			}
		}

		void InvokeErrorHandler(Exception exception)
		{
			try
			{
				if (this.onError != null)
				{
					this.onError(exception);
				}
			}
			catch (Exception ex)
			{
				TraceWriter.WriteTrace(ProgramTraceType.OkToIgnore, StringTable.GetString(19671) + ex.Message);
				if (Debugger.IsAttached)
				{
					Debugger.Break();
				}
			}
		}

		void ReportException(Exception exception)
		{
			try
			{
				TraceWriter.WriteTrace(ProgramTraceType.UnexpectedProgramException, this.Name + StringTable.GetString(19707));
				ExceptionReportingEnum reporting = this.ExceptionReporting;
				// Two separate steps follow: this switch picks the log level, and the later if
				// chain picks the alert. Example: InnerConsoleMessage logs a warning and shows no
				// alert, while ErrorAlert logs an error and shows an alert. Values not listed here
				// do neither.
				switch (reporting)
				{
				case ExceptionReportingEnum.WarningAlert:
				case ExceptionReportingEnum.InnerConsoleMessage:
					AppContext.Services.Errors.ReportWarning(StringTable.GetString(19728) + this.Name, exception);
					break;
				case ExceptionReportingEnum.ErrorAlert:
				case ExceptionReportingEnum.DirectConsoleMessage:
					AppContext.Services.Errors.ReportError(StringTable.GetString(19728) + this.Name, exception);
					break;
				}
				reporting = this.ExceptionReporting;
				if (reporting == ExceptionReportingEnum.WarningAlert)
				{
					// Details mode shows the message followed by the stack trace, with each
					// replaced by a table string when null; otherwise a configurable generic text
					// is shown.
					if (ShowsExceptionDetails())
					{
						AppContext.GameState.Overlay.ShowAlert((exception.Message ?? StringTable.GetString(19801)) + (exception.StackTrace ?? StringTable.GetString(19801)), null);
					}
					else
					{
						AppContext.GameState.Overlay.ShowAlert(SettingsStore.Instance.SettingText035, null);
					}
				}
				else if (reporting == ExceptionReportingEnum.ErrorAlert)
				{
					if (ShowsExceptionDetails())
					{
						AppContext.GameState.Overlay.ShowAlert((exception.Message ?? StringTable.GetString(19801)) + (exception.StackTrace ?? StringTable.GetString(19801)), null);
					}
					else
					{
						AppContext.GameState.Overlay.ShowAlert(SettingsStore.Instance.SettingText034, null);
					}
				}
			}
			catch (Exception ex)
			{
				// A failure while reporting is only traced, so the original exception path does
				// not throw again.
				TraceWriter.WriteTrace(ProgramTraceType.OkToIgnore, StringTable.GetString(19806) + ex.Message);
				if (Debugger.IsAttached)
				{
					Debugger.Break();
				}
			}
		}

		static bool ShowsExceptionDetails()
		{
			// True when the HUD codename matches any of three table strings, ignoring case under
			// the current culture. A missing HUD or null codename compares unequal, so details
			// stay hidden.
			return StringTable.GetString(19770).Equals(AppContext.GameState.Hud?.Codename, StringComparison.CurrentCultureIgnoreCase)
				|| StringTable.GetString(19763).Equals(AppContext.GameState.Hud?.Codename, StringComparison.CurrentCultureIgnoreCase)
				|| StringTable.GetString(19789).Equals(AppContext.GameState.Hud?.Codename, StringComparison.CurrentCultureIgnoreCase);
		}

		public bool CanExecute(object parameter)
		{
			return this.canExecute == null || this.canExecute(parameter);
		}

		public event EventHandler CanExecuteChanged;
	}
	public class ServiceContainer : IWalkthroughHost
	{
		WalkthroughController walkthrough;

		public IWalkthroughService Walkthrough
		{
			get
			{
				// Created on first read and cached; later reads return the same controller.
				if (this.walkthrough == null)
				{
					this.walkthrough = new WalkthroughController();
				}
				return this.walkthrough;
			}
		}
	}
	internal static class ImageIconMapper
	{
		internal static ImageEnum GetIcon(int upgradeId, bool small = false)
		{
			// Example: GetIcon(120, true) gives ICN_UP_ION_SM, and an unknown id such as 15 gives
			// None whatever small is.
			switch (upgradeId)
			{
			case 10:
				return small ? ImageEnum.ICN_UP_BOT_SM : ImageEnum.ICN_UP_BOT;
			case 20:
				return small ? ImageEnum.ICN_UP_REGEN_SM : ImageEnum.ICN_UP_REGEN;
			case 30:
				return small ? ImageEnum.ICN_UP_ENERGY_SM : ImageEnum.ICN_UP_ENERGY;
			case 100:
				return small ? ImageEnum.ICN_UP_LAUNCHER_SM : ImageEnum.ICN_UP_LAUNCHER;
			case 110:
				return small ? ImageEnum.ICN_UP_RACK_SM : ImageEnum.ICN_UP_RACK;
			case 120:
				return small ? ImageEnum.ICN_UP_ION_SM : ImageEnum.ICN_UP_ION;
			case 210:
				return small ? ImageEnum.ICN_UP_DISTORTION_SM : ImageEnum.ICN_UP_DISTORTION;
			case 300:
				return small ? ImageEnum.ICN_UP_AMP_SM : ImageEnum.ICN_UP_AMP;
			case 310:
				return small ? ImageEnum.ICN_UP_STRYKE_SM : ImageEnum.ICN_UP_STRYKE;
			case 500:
				return small ? ImageEnum.ICN_UP_DAMAGE_SM : ImageEnum.ICN_UP_DAMAGE;
			case 510:
				return small ? ImageEnum.ICN_UP_SHIELD_SM : ImageEnum.ICN_UP_SHIELD;
			default:
				return ImageEnum.None;
			}
		}
	}
	public class AnalyticsLogger : ITelemetrySink
	{
		IUserSession session;

		IDeviceInfo config;

		/// <summary>
		/// Set once in the constructor. Log is the only member that reads it, so the event methods
		/// still send while suppressed.
		/// </summary>
		bool suppressed;

		public AnalyticsLogger(IUserSession session, IDeviceInfo config)
		{
			this.Session = session;
			this.Config = config;
			// Telemetry stays active only for RetryCount 1 or 2; 0, 3 or any other count sets
			// suppressed. Session must be non-null here or the read throws.
			if (this.Session.RetryCount == 1 || this.Session.RetryCount == 2)
			{
				return;
			}
			this.suppressed = true;
		}

		protected IUserSession Session
		{
			get
			{
				return session;
			}
			set
			{
				session = value;
			}
		}

		protected IDeviceInfo Config
		{
			get
			{
				return config;
			}
			set
			{
				config = value;
			}
		}

		public virtual void Notify(string message, bool flag)
		{
		}

		public virtual void Flush()
		{
		}

		public virtual void Track(string eventName)
		{
		}

		public virtual void Open(Xamarin.Forms.Application app, bool resumed)
		{
		}

		public virtual void RecordDeployment(int id, string name, DateTime? time, string source, string target)
		{
		}

		public virtual void SetLocation(LatLong location)
		{
		}

		public void Log(LogSeverityEnum severity, string message, Exception exception)
		{
			if (suppressed)
			{
				return;
			}
			try
			{
				// Keys added here must differ from those BuildProperties adds, because
				// Dictionary.Add throws on a duplicate and the catch would then drop the whole
				// report.
				Dictionary<string, string> dictionary = this.BuildProperties();
				// Enum.GetName yields the member name, or null for a value outside the enum.
				dictionary.Add(StringTable.GetString(19810), Enum.GetName(typeof(LogSeverityEnum), severity));
				if (!string.IsNullOrEmpty(message))
				{
					dictionary.Add(StringTable.GetString(19837), message);
				}
				dictionary.Add(StringTable.GetString(19829), RouteService.GetRecentClientExceptions());
				this.SendException(exception, dictionary);
			}
			catch (Exception ex)
			{
				TraceWriter.WriteTrace(ProgramTraceType.OkToIgnore, StringTable.GetString(19854) + ex.Message);
				if (Debugger.IsAttached)
				{
					Debugger.Break();
				}
			}
		}

		Dictionary<string, string> BuildProperties()
		{
			Dictionary<string, string> dictionary = new Dictionary<string, string>();
			// If reading the HUD throws, a fixed marker pair is added instead. If the first Add
			// succeeded before the throw, both the codename entry and the marker remain.
			try
			{
				if (AppContext.GameState.Hud != null)
				{
					dictionary.Add(StringTable.GetString(19858), AppContext.GameState.Hud.Codename ?? StringTable.GetString(19885));
					dictionary.Add(StringTable.GetString(19874), AppContext.GameState.Hud.CurrentLevel.ToString());
				}
			}
			catch (Exception)
			{
				dictionary.Add(StringTable.GetString(19896), StringTable.GetString(19893));
			}
			return dictionary;
		}

		public virtual void SetFlags(bool first, bool second)
		{
			// Unlike Log, the event methods have no try block and ignore suppressed, so a failure
			// while building or sending propagates to the caller.
			Dictionary<string, string> dictionary = this.BuildProperties();
			dictionary.Add(StringTable.GetString(19948), first.ToString());
			dictionary.Add(StringTable.GetString(19960), second.ToString());
			this.SendEvent(StringTable.GetString(19959), dictionary);
		}

		public virtual void RecordSpend(InGameCurrencyEnum currency, string item, int amount)
		{
			Dictionary<string, string> dictionary = this.BuildProperties();
			dictionary.Add(StringTable.GetString(16931), InGameCurrencyConverter.GetName(currency));
			dictionary.Add(StringTable.GetString(16943), item);
			dictionary.Add(StringTable.GetString(16939), amount.ToString());
			this.SendEvent(StringTable.GetString(16925), dictionary);
		}

		public virtual void SetLevel(int level)
		{
			Dictionary<string, string> dictionary = this.BuildProperties();
			dictionary.Add(StringTable.GetString(16958), level.ToString());
			this.SendEvent(StringTable.GetString(16948), dictionary);
		}

		public virtual void SetName(int id, string name)
		{
			Dictionary<string, string> dictionary = this.BuildProperties();
			dictionary.Add(StringTable.GetString(16972), name);
			dictionary.Add(StringTable.GetString(16980), id.ToString());
			this.SendEvent(StringTable.GetString(16962), dictionary);
		}

		public virtual void SetCounts(int first, int second)
		{
			Dictionary<string, string> dictionary = this.BuildProperties();
			dictionary.Add(StringTable.GetString(17004), first.ToString());
			dictionary.Add(StringTable.GetString(16999), second.ToString());
			this.SendEvent(StringTable.GetString(17018), dictionary);
		}

		public virtual void RecordPurchase(double price, string product, InGameCurrencyEnum currency, int amount)
		{
			Dictionary<string, string> dictionary = this.BuildProperties();
			dictionary.Add(StringTable.GetString(17028), product);
			// double.ToString uses the current culture, so 1.5 may be sent as 1,5 on some devices.
			dictionary.Add(StringTable.GetString(17036), price.ToString());
			dictionary.Add(StringTable.GetString(17068), InGameCurrencyConverter.GetName(currency));
			dictionary.Add(StringTable.GetString(17064), amount.ToString());
			this.SendEvent(StringTable.GetString(17048), dictionary);
		}

		public virtual void SetBalance(double balance)
		{
			Dictionary<string, string> dictionary = this.BuildProperties();
			dictionary.Add(StringTable.GetString(17101), balance.ToString());
			this.SendEvent(StringTable.GetString(17083), dictionary);
		}

		public virtual void RecordAmount(double amount, string label)
		{
			Dictionary<string, string> dictionary = this.BuildProperties();
			dictionary.Add(StringTable.GetString(17130), amount.ToString());
			dictionary.Add(StringTable.GetString(17106), label);
			this.SendEvent(StringTable.GetString(17093), dictionary);
		}

		/// <summary>
		/// Empty hooks: the base class builds payloads and discards them unless a derived class
		/// overrides these to deliver them.
		/// </summary>
		protected virtual void SendException(Exception exception, Dictionary<string, string> properties)
		{
		}

		protected virtual void SendEvent(string eventName, Dictionary<string, string> properties)
		{
		}
	}
}
