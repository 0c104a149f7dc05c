/*
 * Answers OB data requests from settable properties: each Get method switches on a numeric id and
 * returns a value only when it looks set, otherwise false with a default. Set requests are not
 * stored but raised as RaiseNewOBValueSet events, and succeed only when a handler is attached.
 * System data, start parameters and the OB type are never provided. Through DefaultClientHandler a
 * true result becomes code 1 and false becomes 0.
 */
using System;
using DVDISTRTLib2;

namespace Torderel.Irw.Kernel.ProgramLink
{
    [Obsolete("Use class Torderel.Irw.Kernel.ProgramLink.DataProvider now")]
    public class OBDataProvider : IDataProvider
    {
        #region private fields

        /// <summary>
        /// Backs WjBeg; GetOBLONG reads this field directly, so an override of the WjBeg property
        /// does not change what id 67 returns, and the same holds for commandId and id 42.
        /// </summary>
        private int wjBeg;
        private int commandId;

        #endregion
        #region	event implementations

        /// <summary>
        /// With no handler attached, every Set method returns false.
        /// </summary>
        public event EventHandler<ProgrammLinkClientNewOBValueSetEventArg> RaiseNewOBValueSet = null;

        #endregion
        #region public readwrite properties

        public virtual string Datapath { get; set; }

        public virtual string MandantenName { get; set; }

        public virtual int MandantenNummer { get; set; }

        public virtual int BeraterNummer { get; set; }

        public virtual int ZmsdNummer { get; set; }

        public virtual short Jahr { get; set; }

        public virtual int WjBeg
        {
            get { return wjBeg; }
            set { wjBeg = value; }
        }

        public virtual int CommandId
        {
            get { return commandId; }
            set { commandId = value; }
        }

        /// <summary>
        /// String form of the fiscal-year start, served for string id 67; GetOBLONG serves the int
        /// form from wjBeg under the same id.
        /// </summary>
        public virtual string WirtschaftsjahrBeg {get; set;}

        #endregion
        #region public virtual methods

        public virtual bool GetOBBSTR(int id, out string data)
        {
            data = null;
            bool ret = false;
            switch (id)
            {
                // Ids 56 and 404 both yield Datapath; ClassifierRot reads its data path under 56.
                case 56:
                case 404:
                    if (Datapath != null)
                    {
                        data = Datapath;
                        ret = true;
                    }
                    break;
                case 28:
                    if (MandantenName != null)
                    {
                        data = MandantenName;
                        ret = true;
                    }
                    break;
                case 67:
                    // Here an empty string also counts as unset, while Datapath and MandantenName
                    // are only rejected when null.
                    if (!string.IsNullOrEmpty(WirtschaftsjahrBeg))
                    {
                        data = WirtschaftsjahrBeg;
                        ret = true;
                    }
                    break;
            }
            return ret;
        }

        public virtual bool GetOBLONG(int id, out int data)
        {
            data = 0;
            bool ret = false;
            switch (id)
            {
                case 27:
                    // Numeric values are reported only when positive; zero or a negative number
                    // leaves data at 0 and returns false.
                    if (MandantenNummer > 0)
                    {
                        data = MandantenNummer;
                        ret = true;
                    }
                    break;
                case 38:
                    if (BeraterNummer > 0)
                    {
                        data = BeraterNummer;
                        ret = true;
                    }
                    break;
                case 33:
                    if (ZmsdNummer > 0)
                    {
                        data = ZmsdNummer;
                        ret = true;
                    }
                    break;
                case 67:
                    if (wjBeg > 0)
                    {
                        data = wjBeg;
                        ret = true;
                    }
                    break;
                case 42:
                    if (commandId > 0)
                    {
                            data = commandId;
                            ret = true;
                    }
                    break;
            }
            return ret;
        }

        public virtual bool GetOBSHORT(int id, out short data)
        {
            data = 0;
            bool ret = false;
            switch (id)
            {
                // Ids 22 and 25 both yield Jahr, so ClassifierRot's fallback from 22 to 25 gets
                // the same value.
                case 22:
                case 25:
                    // Accepts 1961 up to and including the year after the current one; 1960, or a
                    // year two ahead of the clock, is rejected and data stays 0.
                    if (Jahr > 1960 && Jahr < (DateTime.Now.Year + 2))
                    {
                        data = Jahr;
                        ret = true;
                    }
                    break;
            }
            return ret;
            
        }

        /// <summary>
        /// The OB type, start parameters and system data are never supplied here; each of these
        /// methods returns false with a default value.
        /// </summary>
        public virtual bool GetOBTyp(out short data)
        {
            data = 0;
            return false;
        }

        public virtual bool GetStartParam(int id, out object data)
        {
            data = null;
            return false;
        }

        public virtual bool GetSystemDataBSTR(int id, out string data)
        {
            data = null;
            return false;
        }

        public virtual bool GetSystemDataLONG(int id, out int data)
        {
            data = 0;
            return false;
        }

        public virtual bool GetSystemData(int id, out object data)
        {
            data = null;
            return false;
        }

        public virtual bool SetOBBSTR(int id, string data)
        {
            if (RaiseNewOBValueSet != null)
            {
                // The event carries the id and value, but no property is updated, so a later Get
                // still returns the old property value.
                RaiseNewOBValueSet(this, new ProgrammLinkClientNewOBValueSetEventArg(id, data));
                return true;
            }
            return false;
        }

        public virtual bool SetOBLONG(int id, int data)
        {
            if (RaiseNewOBValueSet != null)
            {
                RaiseNewOBValueSet(this, new ProgrammLinkClientNewOBValueSetEventArg(id, data));
                return true;
            }
            return false;
        }

        public virtual bool SetOBSHORT(int id, short data)
        {
            if (RaiseNewOBValueSet != null)
            {
                RaiseNewOBValueSet(this, new ProgrammLinkClientNewOBValueSetEventArg(id, data));
                return true;
            }
            return false;
        }

        /// <summary>
        /// The OB type and start parameters cannot be set; the false result leads
        /// DefaultClientHandler to report defined as 0.
        /// </summary>
        public virtual bool SetOBTyp(short data)
        {
            return false;
        }

        public virtual bool SetStartParam(int id, object data)
        {
            return false;
        }

        #endregion

    }
}
