using System;
using Torderel.Framework.PresentationModel;
using Torderel.Framework.ServiceModel;
using Torderel.Framework.StateModel;
using Torderel.Framework.WorkItemModel;

namespace Torderel.Irw.Kernel
{
    /// <summary>
    /// Base of the controllers of the views: it knows the work item it was built in.
    /// </summary>
    public class ControllerBase : Controller, IDisposable
    {
        private bool isDisposed;

        /// <summary>The work item, when it is a <see cref="Kernel.WorkItemBase"/>.</summary>
        public WorkItemBase WorkItemBase
        {
            get { return this.WorkItem as WorkItemBase; }
        }

        /// <summary>The state of the work item.</summary>
        public State State
        {
            get { return this.WorkItem == null ? null : this.WorkItem.State; }
        }

        /// <summary>Whether the controller was disposed.</summary>
        public bool IsDisposed
        {
            get { return this.isDisposed; }
        }

        /// <summary>Disposes the controller.</summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>Marks the controller as disposed.</summary>
        /// <param name="disposing">Whether called from <see cref="Dispose()"/>.</param>
        protected virtual void Dispose(bool disposing)
        {
            this.isDisposed = true;
        }
    }
}
