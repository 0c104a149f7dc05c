using System;
using Torderel.Framework.WorkItemModel;

namespace Torderel.Irw.Kernel
{
    /// <summary>
    /// What the running application instance was started as (profile, derivative, service mode)
    /// and its shutdown.
    /// </summary>
    public static class ApplicationInstance
    {
        /// <summary>Raised when <see cref="Shutdown"/> begins, before the work items end.</summary>
        public static event EventHandler ShutdownExecuting;

        /// <summary>The application profile the shell runs with ("Select" lets the user choose).</summary>
        public static string Profile { get; set; }

        /// <summary>Component id of the derivative the application was started for.</summary>
        public static string DerivatComponentId { get; set; }

        /// <summary>Whether the application runs in service mode (started for a service contact).</summary>
        public static bool IsServiceMode { get; set; }

        /// <summary>Whether the application runs inside a test container.</summary>
        public static bool IsTestContainer { get; set; }

        /// <summary>Whether the service contact plug-in must be loaded.</summary>
        public static bool EnsureServiceKontakt { get; set; }

        /// <summary>Key of the use case of the current service contact.</summary>
        public static string ServiceContactKey { get; set; }

        /// <summary>Name of the current service contact.</summary>
        public static string ServiceContactName { get; set; }

        /// <summary>The root work item of the application.</summary>
        public static WorkItem RootWorkItem { get; set; }

        /// <summary>
        /// Shuts the application down: raises <see cref="ShutdownExecuting"/>, terminates the root
        /// work item and ends the message loop.
        /// </summary>
        public static void Shutdown()
        {
            EventHandler handler = ShutdownExecuting;
            if (handler != null)
            {
                handler(null, EventArgs.Empty);
            }
            WorkItem root = RootWorkItem;
            if (root != null && root.Status != WorkItemStatus.Terminated && root.Status != WorkItemStatus.Terminating)
            {
                root.Terminate();
            }
            System.Windows.Forms.Application.Exit();
        }
    }
}
