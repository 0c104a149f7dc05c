/*
 * Wraps a method row's value for display. RealValue is the method descriptor's ValueOfLastRun.
 * ToString builds the grid text from that result and from the method's parameters. When the method
 * belongs to an event listener, the text uses the type of the handler's target instead.
 * MethodEditingConverter is attached as its type converter.
 */
using System.ComponentModel;
using System.Reflection;

using Torderel.Irw.SystemComponents.AppFrame.Diagnostics.RuntimeObjectExplorer.Tabs.Events;
using Torderel.Irw.SystemComponents.AppFrame.Diagnostics.RuntimeObjectExplorer.Utils;

namespace Torderel.Irw.SystemComponents.AppFrame.Diagnostics.RuntimeObjectExplorer.Tabs.Methods
{
	#region MethodPropertyValueHolder
[TypeConverter(typeof(MethodEditingConverter))]
	internal class MethodPropertyValueHolder : IRealValueHolder
	{
		private readonly MethodPropertyDescriptor method;
		private readonly MethodInfo methodInfo;
		/// <summary>
		/// May be null; when set, the displayed text names the handler target's type instead of the
		/// result or a bare prompt.
		/// </summary>
		private readonly EventListenerPropertyDescriptor eventListenerPropertyDescriptor;

		public MethodPropertyValueHolder(MethodPropertyDescriptor method, MethodInfo methodInfo, EventListenerPropertyDescriptor eventListenerPropertyDescriptor)
		{
			this.method = method;
			this.methodInfo = methodInfo;
			this.eventListenerPropertyDescriptor = eventListenerPropertyDescriptor;
		}

		public MethodPropertyDescriptor Method
		{
			get
			{
				return method;
			}
		}

		internal EventListenerPropertyDescriptor EventListenerPropertyDescriptor
		{
			get
			{
				return eventListenerPropertyDescriptor;
			}
		}

		public object RealValue
		{
			get
			{
				return this.method.ValueOfLastRun;
			}
		}

		public override string ToString()
		{
			// Once the method has run, a listener row shows the target type and any other row
			// shows the result's own text.
			if (this.method.ValueOfLastRun != null)
			{
                if (eventListenerPropertyDescriptor != null)
                {
                    return eventListenerPropertyDescriptor.Handler.Target.GetType().ToString();
                }
                return this.method.ValueOfLastRun.ToString();
			}

			// Methods with no parameters, or with parameters that MethodEditingConverter counts as
			// standard, are shown as invokable by selecting them.
			if ((this.method.ParametersCount == 0) || MethodEditingConverter.HasStandardParameters(this.methodInfo))
			{
                if (eventListenerPropertyDescriptor != null)
                {
                    return eventListenerPropertyDescriptor.Handler.Target.GetType() + " (select to invoke)";
                }
				return "(select to invoke)";
			}
			else
			{
                // Methods needing other arguments show only the target type on listener rows and
                // blank text otherwise.
                if (eventListenerPropertyDescriptor != null)
                {
                    return eventListenerPropertyDescriptor.Handler.Target.GetType().ToString();
                }
                return "";
            }
		}
	}
#endregion MethodPropertyValueHolder
}
