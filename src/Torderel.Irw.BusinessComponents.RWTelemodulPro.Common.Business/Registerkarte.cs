/*
 * Plain data holder that implements IRegisterkarte with five read-write properties: a string key,
 * a derivat number, an item name, a role number and a user number. Each property passes its value
 * straight to a private field without checks or conversion.
 */
using Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface;

namespace Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Business
{
    /// <summary />
    public class Registerkarte : IRegisterkarte
    {
        /// <summary>
        /// Until set, the strings stay null and the numbers stay zero.
        /// </summary>
        private string key;
        private short derivat;
        private string itemName;
        private int rolle;
        private short nukoUser;

        /// <summary />
        public string Key
        {
            get { return key; }
            set { key = value; }
        }
        /// <summary />
        public short Derivat
        {
            get { return derivat; }
            set { derivat = value; }
        }
        /// <summary />
        public string ItemName
        {
            get { return itemName; }
            set { itemName = value; }
        }
        /// <summary />
        public int Rolle
        {
            get { return rolle; }
            set { rolle = value; }
        }
        /// <summary />
        public short NukoUser
        {
            get { return nukoUser; }
            set { nukoUser = value; }
        }
    }
}
