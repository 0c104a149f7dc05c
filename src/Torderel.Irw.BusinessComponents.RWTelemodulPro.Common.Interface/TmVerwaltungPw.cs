/*
 * Declares two serializable data holders: a service parameter set with LfdNr and HasDatabase, and
 * a record that pairs LfdNr with the RijndaelManagedKey and RijndaelManagedIV byte arrays.
 */
using System;
using Torderel.Irw.Kernel;

namespace Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface
{
    [Serializable]
    public class TmVerwaltungPwParams : ServiceParametersBase
    {
        private int lfdNr;
        public int LfdNr
        {
            get { return lfdNr; }
            set { lfdNr = value; }
        }

        private bool hasDatabase;
        public bool HasDatabase
        {
            get { return hasDatabase; }
            set { hasDatabase = value; }
        }
    }

    [Serializable]
    public class TmVerwaltungPw
    {
        private int lfdNr;
        public int LfdNr
        {
            get { return lfdNr; }
            set { lfdNr = value; }
        }

        private byte[] rijndaelManagedKey;
        public byte[] RijndaelManagedKey
        {
            // Returns the stored array itself, so a caller that changes its bytes also changes
            // this object's content.
            get { return rijndaelManagedKey; }
            set { rijndaelManagedKey = value; }
        }

        private byte[] rijndaelManagedIV;
        public byte[] RijndaelManagedIV
        {
            get { return rijndaelManagedIV; }
            set { rijndaelManagedIV = value; }
        }
    }
}
