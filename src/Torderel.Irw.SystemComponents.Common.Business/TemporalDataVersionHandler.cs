/*
 * Records the temporal data version as a setting action through HandlerBase and replays it on an
 * ITemporalDataVersionized target via ExecuteAction. A default version, first taken from the
 * Context, is kept as a fallback. The getter prefers the first element's own version and uses the
 * fallback when the collection is empty or that version is null.
 */
using System;
using Torderel.Irw.Kernel;
using Torderel.Framework.Diagnostics;

namespace Torderel.Irw.SystemComponents.Common.Business
{
    internal class TemporalDataVersionHandler : HandlerBase<ITemporalDataVersionized>, ITemporalDataVersionized
    {
        private struct Actions
        {
            public const Int32 SetTemporalDataVersion = 1;
        }

        public TemporalDataVersionHandler(Context context)
        {
            // The context's version is the fallback until the setter replaces it.
            this.defaultVersion = context.TemporalDataVersion;
        }

        #region ITemporalDataVersionized Members

        protected override void ExecuteAction(ITemporalDataVersionized versionized, Action action)
        {
            Guard.ArgumentNotNull(versionized, "versionized");
            Guard.ArgumentNotNull(action, "action");
            switch (action.MethodId)
            {
                case Actions.SetTemporalDataVersion:
                    // Parameters[0] holds the value that the TemporalDataVersion setter recorded.
                    versionized.TemporalDataVersion = (TemporalDataVersion)action.Parameters[0];
                    break;
                default:
                    throw new InvalidOperationException("Unkown method " + action.MethodId + " of ITemporalDataVersionized");
            }
        }


        private TemporalDataVersion defaultVersion;
        public TemporalDataVersion TemporalDataVersion
        {
            get {
                TemporalDataVersion result = null;
                lock (this.LockCollection)
                {
                    foreach (ITemporalDataVersionized versionized in InnerCollection)
                    {
                        result = versionized.TemporalDataVersion;
                        break;
                    }
                }
                // Example: with an empty InnerCollection, or when the first element reports null,
                // the getter returns the context version or the last one set.
                return result ?? this.defaultVersion;
            }
            set
            {
                // The fallback is updated before the action is recorded, so the getter returns the
                // new value even if no element has received it yet.
                this.defaultVersion = value;
                this.AddSettingAction(Actions.SetTemporalDataVersion, value);
            }
        }
        #endregion
    }
}
