// Stands in for the parts of TORDEREL.PDFIntegration.Interop.PDFDirectorBase (the maker's PDF tool interop) that
// the program's PDFDirectorInterop.cs and TORDEREL.PDFIntegration.Interop.PDFDirectorBase.cs do not embed: the security settings of a PDF parameter set, the page settings, and the tool
// info, which on this machine finds no installed PDF tool.
namespace TORDEREL.PDFIntegration.Interop.PDFDirectorBase
{
    /// <summary>The security settings of a PDF parameter set.</summary>
    public interface IPDFSecuritySettings
    {
        bool Enabled { get; set; }

        void GetSecuritySettings(ref object settings);

        void SetSecuritySettings(object settings);

        int CompleteSecuritySettings();
    }

    /// <summary>The security settings: whether protection is on, and the saved state to restore.</summary>
    public class PDFSecuritySettings : IPDFSecuritySettings
    {
        /// <summary>Whether the PDF is protected.</summary>
        public bool Enabled { get; set; }

        /// <summary>Copies the settings out, for restoring later.</summary>
        public void GetSecuritySettings(ref object settings)
        {
            settings = this.Enabled;
        }

        /// <summary>Restores settings copied out before; null leaves them as they are.</summary>
        public void SetSecuritySettings(object settings)
        {
            if (settings is bool)
            {
                this.Enabled = (bool)settings;
            }
        }

        /// <summary>
        /// Completes missing settings (the passwords) in the tool's dialog; there is no such dialog here, so a protected set is
        /// answered as cancelled by the user (31) and an unprotected one as complete (0).
        /// </summary>
        public int CompleteSecuritySettings()
        {
            return this.Enabled ? 31 : 0;
        }
    }

    /// <summary>The page settings of a PDF parameter set.</summary>
    public interface IPDFPageSettingSettings
    {
        int Resolution { get; set; }
    }

    /// <summary>Information about the installed PDF tools.</summary>
    public class PDFToolInfoClass
    {
        /// <summary>The number of installed PDF tools: none here.</summary>
        public int GetTools()
        {
            return 0;
        }
    }
}
