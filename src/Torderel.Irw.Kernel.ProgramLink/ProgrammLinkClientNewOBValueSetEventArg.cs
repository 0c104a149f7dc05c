/*
 * Event arguments that carry an integer identifier and an untyped data value, both set once in the
 * constructor and exposed read-only.
 */
using System;

namespace Torderel.Irw.Kernel.ProgramLink
{
    public class ProgrammLinkClientNewOBValueSetEventArg : EventArgs
    {
        private readonly object data;
        private readonly int id;

        public object Data
        {
            get { return data; }
        }

        public int Identifier
        {
            get { return id; }
        }

        /// <summary>
        /// The data is stored as passed, without a null check, so handlers should allow Data to be
        /// null.
        /// </summary>
        public ProgrammLinkClientNewOBValueSetEventArg(int id, object data)
        {
            this.data = data;
            this.id = id;
        }
    }
}
