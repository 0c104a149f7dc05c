using System;
using System.Diagnostics;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

namespace Torderel.Framework.EventModel
{
    /// <summary>
    /// Calls event and state handlers on the thread they asked for.
    /// </summary>
    internal static class HandlerInvoker
    {
        /// <summary>
        /// Gets the arguments for a handler taking (sender, e), (e) or nothing; null when the
        /// event arguments do not fit the handler.
        /// </summary>
        public static object[] Arguments(MethodInfo method, object sender, object e)
        {
            ParameterInfo[] parameters = method.GetParameters();
            switch (parameters.Length)
            {
                case 0:
                    return new object[0];
                case 1:
                    return Fits(parameters[0], e) ? new object[] { e } : null;
                case 2:
                    return Fits(parameters[1], e) ? new object[] { sender, e } : null;
                default:
                    return null;
            }
        }

        /// <summary>
        /// Calls the handler on the publisher's thread, the user interface thread or a pool
        /// thread; returns the exception of a call that ran synchronously, if any.
        /// </summary>
        public static Exception Invoke(object target, MethodInfo method, object[] arguments, ThreadOption threadOption, SynchronizationContext context)
        {
            if (threadOption == ThreadOption.Background)
            {
                ThreadPool.QueueUserWorkItem(state =>
                {
                    Exception ex = Call(target, method, arguments);
                    if (ex != null)
                    {
                        Trace.TraceError("Background handler {0}.{1} failed: {2}", method.DeclaringType, method.Name, ex);
                    }
                });
                return null;
            }

            if (threadOption == ThreadOption.UserInterface)
            {
                if (context != null && SynchronizationContext.Current != context)
                {
                    Exception ex = null;
                    context.Send(state => ex = Call(target, method, arguments), null);
                    return ex;
                }

                Control control = Application.OpenForms.Count > 0 ? Application.OpenForms[0] : null;
                if (context == null && control != null && control.InvokeRequired)
                {
                    return (Exception)control.Invoke(new Func<Exception>(() => Call(target, method, arguments)));
                }
            }

            return Call(target, method, arguments);
        }

        private static Exception Call(object target, MethodInfo method, object[] arguments)
        {
            try
            {
                method.Invoke(target, arguments);
                return null;
            }
            catch (TargetInvocationException ex)
            {
                return ex.InnerException ?? ex;
            }
        }

        private static bool Fits(ParameterInfo parameter, object value)
        {
            return value == null ? !parameter.ParameterType.IsValueType : parameter.ParameterType.IsInstanceOfType(value);
        }
    }
}
