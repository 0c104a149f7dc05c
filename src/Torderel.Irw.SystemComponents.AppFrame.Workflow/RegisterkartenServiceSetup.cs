/*
 * Builds the list of register cards from the deserialized configuration. The constructor taking
 * data expects a RegisterkartenServiceSetupXml and converts each of its ProgrammRegCard entries
 * into a Registerkarte, keeping file order.
 */
namespace Torderel.Irw.SystemComponents.AppFrame.Workflow
{
    using System;
    using System.Collections.ObjectModel;
    using System.Globalization;
    using System.Linq;
    using Torderel.Framework.ConfigurationModel;
    using Torderel.Framework.Diagnostics;
    using Torderel.Irw.SystemComponents.AppFrame.Interface;

    /// <summary>
    /// Konfiguration des RegisterkartenServices
    /// </summary>
    [ConfigurationSerializable(typeof(RegisterkartenServiceSetupXml))]
    public sealed class RegisterkartenServiceSetup
    {
        private readonly Collection<IRegisterkarte> registerkartenSetup = new Collection<IRegisterkarte>();

        public RegisterkartenServiceSetup()
        {
        }

        public RegisterkartenServiceSetup(object data)
        {
            Guard.ArgumentNotNull(data, "data");
            
            if (data != null)
            {
                var setup = data as RegisterkartenServiceSetupXml;
                // Data of any other type, or a file without ProgrammRegCards, leaves the
                // collection empty instead of failing.
                if ((setup != null) && (setup.RegCardSetupXml != null))
                {
                    // Example: Derivate "3", Rolle "12", NukoUser "Administrator" give 3, 12 and
                    // 1, while NukoUser "administrator" gives 2 because Equals compares
                    // case-sensitively. A parse failure propagates and aborts construction.
                    foreach (var item in setup.RegCardSetupXml.Select(item => new Registerkarte { Key = item.Key, Derivate = Convert.ToInt16(item.Derivate, CultureInfo.InvariantCulture), NukoUser = item.NukoUser.Equals("Administrator") ? Convert.ToInt16(1, CultureInfo.InvariantCulture) : Convert.ToInt16(2, CultureInfo.InvariantCulture), Rolle = Convert.ToInt32(item.Rolle, CultureInfo.InvariantCulture), ItemName = item.ItemName }))
                    {
                        registerkartenSetup.Add(item);
                    }
                }
            }
        }

        /// <summary>
        /// Returns the instance's own mutable collection, so changes made by a caller are seen by
        /// every other holder of this setup.
        /// </summary>
        public Collection<IRegisterkarte> RegisterkartenSetup
        {
            [System.Diagnostics.DebuggerStepThrough()]
            get
            {
                return registerkartenSetup;
            }
        }

    }
}
