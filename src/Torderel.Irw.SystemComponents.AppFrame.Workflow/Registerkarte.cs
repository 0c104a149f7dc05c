/*
 * Typed form of one register card, exposed through IRegisterkarte and registered as an on-demand
 * service. RegisterkartenServiceSetup builds instances with the parameterless constructor and an
 * object initializer. It copies Key and ItemName unchanged and stores parsed numbers in Derivate,
 * Rolle and NukoUser.
 */
namespace Torderel.Irw.SystemComponents.AppFrame.Workflow
{
    using Torderel.Framework.PlugInModel;
    using Torderel.Irw.Kernel;
    using Torderel.Irw.SystemComponents.AppFrame.Interface;

    [Service(typeof(IRegisterkarte), AddOnDemand = true)]
    public class Registerkarte : ServiceBase, IRegisterkarte
    {
        #region IRegisterkarte Member

        private string key;
        /// <summary>
        /// Derivate and NukoUser are short and Rolle is int to match the Convert.ToInt16 and
        /// Convert.ToInt32 calls in the setup. XML values outside those ranges fail there with an
        /// OverflowException.
        /// </summary>
        private short derivate;
        private string itemName;
        private int rolle;
        /// <summary>
        /// The setup assigns 1 for the XML value Administrator and 2 for anything else; an instance
        /// built without the setup keeps the default 0.
        /// </summary>
        private short nukoUser;

        public string Key
        {
            [System.Diagnostics.DebuggerStepThrough()]
            get
            {
                return key;
            }
            [System.Diagnostics.DebuggerStepThrough()]
            set
            {
                key = value;
            }
        }

        public short Derivate
        {
            [System.Diagnostics.DebuggerStepThrough()]
            get
            {
                return derivate;
            }
            [System.Diagnostics.DebuggerStepThrough()]
            set
            {
                derivate = value;
            }
        }

        public string ItemName
        {
            [System.Diagnostics.DebuggerStepThrough()]
            get
            {
                return itemName;
            }
            [System.Diagnostics.DebuggerStepThrough()]
            set
            {
                itemName = value;
            }
        }

        public int Rolle
        {
            [System.Diagnostics.DebuggerStepThrough()]
            get
            {
                return rolle;
            }
            [System.Diagnostics.DebuggerStepThrough()]
            set
            {
                rolle = value;
            }
        }

        public short NukoUser
        {
            [System.Diagnostics.DebuggerStepThrough()]
            get
            {
                return nukoUser;
            }
            [System.Diagnostics.DebuggerStepThrough()]
            set
            {
                nukoUser = value;
            }
        }

        #endregion

        public Registerkarte()
        {
        }
    }
}
