/*
 * Implements INotifyPropertyChanged for view models. SetProperty writes a field and raises the
 * change only when the new value differs by Object.Equals, and it returns whether it did. Events
 * are named either by the calling member or by a lambda such as () => Name. They are delivered
 * directly, or through the PropertyNotifier service when RaisePropertyChangedOnUiThread is set.
 * Exceptions from naming or from handlers are traced rather than rethrown, and execution breaks
 * into an attached debugger.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Linq.Expressions;

using Zennorio.Client.Enums;

namespace App
{
	public class ObservableObject : INotifyPropertyChanged
	{
		private bool raise_property_changed_on_ui_thread;

		/// <summary>
		/// Only a lambda whose body is a member access yields a name. With any other body the cast
		/// gives null, and the exception that follows is caught in RaisePropertyChanged&lt;T&gt;.
		/// </summary>
		public static string GetPropertyName<T>(Expression<Func<T>> memberExpression)
		{
			var expression = memberExpression.Body as MemberExpression;
			return expression.Member.Name;
		}

		public bool RaisePropertyChangedOnUiThread
		{
			get { return raise_property_changed_on_ui_thread; }
			set { raise_property_changed_on_ui_thread = value; }
		}

		/// <summary>
		/// CallerMemberName supplies the name of the calling setter, so SetProperty(ref status,
		/// value) inside Status raises "Status".
		/// </summary>
		protected bool SetProperty<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
		{
			// An equal value causes no write, no trace and no event, and returns false. Callers
			// use that result to decide whether to raise dependent properties.
			if (Object.Equals(field, value)) { return false; }

			TraceWriter.WriteTrace(ProgramTraceType.NotifyPropertyChanged, StringTable.GetString(2670) + propertyName);

			field = value;

			RaisePropertyChanged(propertyName);
			return true;
		}

		public void RaisePropertyChanged<T>(Expression<Func<T>> memberExpression)
		{
			try
			{
				var propertyName = ObservableObject.GetPropertyName<T>(memberExpression);

				TraceWriter.WriteTrace(ProgramTraceType.NotifyPropertyChanged, StringTable.GetString(2729) + propertyName);

				RaisePropertyChanged(propertyName);
			}
			catch (Exception e)
			{
				TraceWriter.WriteTrace(ProgramTraceType.OkToIgnore, StringTable.GetString(2796) + e.Message);
				if (System.Diagnostics.Debugger.IsAttached) { System.Diagnostics.Debugger.Break(); }
			}
		}

		private void RaisePropertyChanged(string propertyName)
		{
			// A null name raises nothing.
			if (propertyName == null) { return; }

			// Without subscribers nothing is traced or raised.
			if (this.PropertyChanged != null)
			{
				if (!RaisePropertyChangedOnUiThread)
				{
					TraceWriter.WriteTrace(ProgramTraceType.NotifyPropertyChanged, StringTable.GetString(2875) + propertyName);
					this.OnPropertyChanged(propertyName);
				}
				else
				{
					TraceWriter.WriteTrace(ProgramTraceType.NotifyPropertyChanged, StringTable.GetString(2800) + propertyName);
					// Delivery is handed to the notifier service along with OnPropertyChanged
					// instead of calling the handlers on the current thread.
					AppContext.Services.PropertyNotifier.Notify<string>(this.OnPropertyChanged, propertyName, propertyName);
				}
			}
		}

		public virtual void Refresh() { }

		public event PropertyChangedEventHandler PropertyChanged;

		private void OnPropertyChanged(string propertyName)
		{
			try
			{
				// A handler that throws stops the remaining handlers of this invocation. The
				// exception is traced here rather than propagated back into the property setter.
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
			catch (Exception e)
			{
				if (System.Diagnostics.Debugger.IsAttached) { System.Diagnostics.Debugger.Break(); }
				TraceWriter.WriteTrace(ProgramTraceType.NotifyPropertyChanged, StringTable.GetString(2918) + e.Message + StringTable.GetString(2956) + e.StackTrace);
			}
		}
	}
}
