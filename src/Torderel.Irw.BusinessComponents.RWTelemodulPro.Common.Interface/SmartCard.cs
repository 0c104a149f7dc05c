using System.Collections.Generic;

namespace Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface
{
    /// <summary>
    /// A signature card or ELSTER stick the Telemodul can authenticate with: the name the settings store and the
    /// PKCS#11 library that drives it. The static lists are what the settings and the certificate lookup match
    /// the configured name against.
    /// </summary>
    public class SmartCard
    {
        /// <summary>
        /// The signature cards: the code names no card library, so no card is known.
        /// </summary>
        public static readonly List<SmartCard> static_SmartCard = new List<SmartCard>();

        /// <summary>
        /// The ELSTER sticks, by the token libraries the certificate lookup knows (WelcomeWorkItem.CertificateAndMessages); entry 1
        /// is the default stick of the INI migration.
        /// </summary>
        public static readonly List<SmartCard> static_Stick = new List<SmartCard>
        {
            new SmartCard("aetpkss1", "aetpkss1.dll"),
            new SmartCard("GuDStarSignUSBTokenFuerELSTER", "starsignpkcs11_w32.dll")
        };

        public SmartCard(string smartCardName, string smartCardDllName)
        {
            this.SmartCardName = smartCardName;
            this.SmartCardDLLName = smartCardDllName;
            this.TorderelSmartCard = true;
        }

        /// <summary>The name the settings store.</summary>
        public string SmartCardName { get; private set; }

        /// <summary>The PKCS#11 library of the card or stick.</summary>
        public string SmartCardDLLName { get; private set; }

        /// <summary>Whether the Telemodul supports the card or stick.</summary>
        public bool TorderelSmartCard { get; private set; }
    }
}
