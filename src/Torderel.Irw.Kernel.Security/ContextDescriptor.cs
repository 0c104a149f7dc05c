using System;
using System.Globalization;
using Torderel.Framework.Security.DataObjectLocking;

namespace Torderel.Irw.Kernel.Security
{
    /// <summary>
    /// Describes a protected use (its id, e.g. a record lock id) within the consultant and client of
    /// a context, for an authorization check against the caller's descriptor.
    /// </summary>
    public class ContextDescriptor : DescriptorBase
    {
        /// <summary>Describes the use within the context's consultant (seven digits) and client (five digits).</summary>
        /// <param name="role">Id of the protected use.</param>
        /// <param name="context">The context whose consultant and client are described.</param>
        public ContextDescriptor(string role, Context context)
            : base(role)
        {
            if (context == null)
            {
                throw new ArgumentNullException("context");
            }
            this.AddSegment(context.Consult.ToString("d7", CultureInfo.InvariantCulture), 7);
            this.AddSegment(context.Client.ToString("d5", CultureInfo.InvariantCulture), 5);
        }
    }
}
