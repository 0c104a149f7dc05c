/*
 * Describes one configured direct-start server object: application profile, class ID, program IDs,
 * an optional classifier ROT GUID and start information, each kept in the base configuration
 * property bag under its attribute name. TheClassifierRotGuid decides which GUID
 * ClassifierRot.Register publishes, and the constructors build elements in code without a
 * configuration file.
 */
using System;
using System.Configuration;
using System.Runtime.InteropServices;
using DVDISTRTLib2;

namespace Torderel.Irw.Kernel.ProgramLink
{
    /// <summary>
    /// Element that specifies a configurable DirectStart class ID etc. for classifier manager ROT registration
    /// </summary>
    public class DirectStartConfigurationElement : ConfigurationElement
    {
        /// <summary>
        /// Same text as the appProfile default below; ClassifierRot also uses it when the client
        /// supplies no profile key.
        /// </summary>
        public const string DefProfileAttrib = "IRW";
        /// <summary>
        /// Optional, but when given it must be 1 to 60 characters long and free of the listed
        /// punctuation.
        /// </summary>
        [ConfigurationProperty("appProfile", IsRequired = false, DefaultValue = "IRW")]
        [StringValidator(MinLength = 1, MaxLength = 60, InvalidCharacters = "~!@#$%^&*?=()[]{}/;'\"|\\")]
        public string AppProfileAttrib
        {
            get { return ((string)(base["appProfile"])); }
            set { base["appProfile"] = value; }
        }
        [ConfigurationProperty("clsid", IsRequired = true)]
        public Guid ClsidAttrib
        {
            get { return ((Guid)(base["clsid"])); }
            set { base["clsid"] = value; }
        }
        [ConfigurationProperty("progId", IsRequired = true)]
        public string ProgIdAttrib
        {
            get { return ((string)(base["progId"])); }
            set { base["progId"] = value; }
        }
        [ConfigurationProperty("progIdAlt", IsRequired = false)]
        public string ProgIdAltAttrib
        {
            get { return ((string)(base["progIdAlt"])); }
            set { base["progIdAlt"] = value; }
        }
        [ConfigurationProperty("classifierRot", IsRequired = false)]
        public Guid ClassifierRotAttrib
        {
            // The nullable cast turns a null value from the bag into Guid.Empty instead of
            // throwing.
            get { return (Guid?)base["classifierRot"] ?? Guid.Empty; }
            set { base["classifierRot"] = value; }
        }
        [ConfigurationProperty("startInfo", IsRequired = false)]
        public string StartInfoAttrib
        {
            get { return ((string)(base["startInfo"])); }
            set { base["startInfo"] = value; }
        }
        [ConfigurationProperty("startDerivatComponent", IsRequired = false)]
        public string StartDerivatComponentAttrib
        {
            get { return ((string)(base["startDerivatComponent"])); }
            set { base["startDerivatComponent"] = value; }
        }

        public Guid TheClassifierRotGuid
        {
            get
            {
                // Resolution order is the classifierRot attribute, then clsid, then the fixed GUID
                // that also sits on ClassifierRot's Guid attribute; e.g. with classifierRot unset
                // and a clsid configured, the clsid is returned.
                var ret = ClassifierRotAttrib;
                if (ret == Guid.Empty)
                    ret = ClsidAttrib;
                if (ret == Guid.Empty)
                    ret = new Guid("B107210A-66ED-40e5-83D8-61DFFD279B76");
                return ret;
            }
        }

        public DirectStartConfigurationElement()
        {
        }

        /// <summary>
        /// Sets the two attributes marked as required.
        /// </summary>
        public DirectStartConfigurationElement(Guid clsid, string progid)
        {
            ClsidAttrib = clsid;
            ProgIdAttrib = progid;
        }

        public DirectStartConfigurationElement(string appProfile, Guid clsid, string progid): this(clsid, progid)
        {
            AppProfileAttrib = appProfile;
        }

        /// <summary>
        /// Chains through the profile constructor, so all five values are set; passing Guid.Empty
        /// for classifierRot makes TheClassifierRotGuid fall back to clsid.
        /// </summary>
        public DirectStartConfigurationElement(string appProfile, Guid clsid, string progid, string progidAlt, Guid classifierRot): this(appProfile, clsid, progid)
        {
            ClassifierRotAttrib = classifierRot;
            ProgIdAltAttrib = progidAlt;
        }
    }
}
