using System;
using Torderel.Irw.Kernel;

namespace Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface
{
    /// <summary>
    /// Query parameters for the TM administration rows (ITmVerwaltungService.Get and
    /// GetBlobData). A null VersandstatusAmpel selects the rows whose status IS NULL; a null Id,
    /// MdtId or WJ (or a WJ of -1) sets no condition.
    /// </summary>
    [Serializable]
    public class TmVerwaltungParams : ServiceParametersBase
    {
        private DateTime? uebermittelt;
        public DateTime? Uebermittelt
        {
            get { return uebermittelt; }
            set { uebermittelt = value; }
        }

        private int? versandstatusAmpel;
        public int? VersandstatusAmpel
        {
            get { return versandstatusAmpel; }
            set { versandstatusAmpel = value; }
        }

        private int? id;
        public int? Id
        {
            get { return id; }
            set { id = value; }
        }

        private int? mdtId;
        public int? MdtId
        {
            get { return mdtId; }
            set { mdtId = value; }
        }

        private int? wj;
        public int? WJ
        {
            get { return wj; }
            set { wj = value; }
        }
    }
}
