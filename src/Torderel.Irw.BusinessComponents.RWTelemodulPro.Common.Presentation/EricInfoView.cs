using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Torderel.Framework.ObjectBuilder;
using Torderel.Framework.PresentationModel.SmartParts;
using Torderel.Framework.ServiceModel;
using Torderel.Irw.Application.RWTelemodulPro.Launcher;
using Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Presentation.Properties;
using Torderel.Irw.Windows.Forms.ViewBinding;

namespace Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Presentation
{
    /// <summary>
    /// The ERiC info of the EricInfoWorkItem: the version information of the sending component, that is
    /// of every library in the ERiC folder (its version and copyright), with OK and Cancel.
    /// </summary>
    [SmartPart("Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.EricInfoSmartPart")]
    [UserControlBase(SetDataElementProperties = false)]
    public class EricInfoView : UserControlBase, ISmartPartInfoProvider
    {
        private SmartPartInfo smartPartInfo1;

        private SmartPartInfoProvider infoProvider;

        private Label labelTitle;

        private TextBox textComponents;

        private Button buttonOk;

        private Button buttonCancel;

        /// <summary>
        /// Null until injection. While it is null, DescribeComponents returns the missing-folder
        /// message.
        /// </summary>
        private ITmEnvironmentService environmentService;

        public EricInfoView()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Gets or sets the controller that reports OK and Cancel to the work item.
        /// </summary>
        [CreateNew]
        public EricInfoController Controller { get; set; }

        /// <summary>
        /// Gets or sets the environment service that names the ERiC folder; setting it lists the folder.
        /// </summary>
        [ServiceDependency]
        public ITmEnvironmentService EnvironmentService
        {
            get
            {
                return this.environmentService;
            }

            set
            {
                this.environmentService = value;
                // The text box already exists at injection because the constructor has run
                // InitializeComponent. Each new assignment rebuilds the text.
                this.textComponents.Text = this.DescribeComponents();
            }
        }

        /// <summary>
        /// Gets the text shown: the components of the ERiC folder, one block each.
        /// </summary>
        public string ComponentsText
        {
            get { return this.textComponents.Text; }
        }

        public event EventHandler RefreshSmartPartInfo
        {
            // Handlers are attached to the inner provider, so they receive only the refresh
            // notices that provider raises.
            add { this.infoProvider.RefreshSmartPartInfo += value; }
            remove { this.infoProvider.RefreshSmartPartInfo -= value; }
        }

        public ISmartPartInfo GetSmartPartInfo(Type smartPartInfoType)
        {
            return this.infoProvider.GetSmartPartInfo(smartPartInfoType);
        }

        private string DescribeComponents()
        {
            string folder = this.environmentService == null ? null : this.environmentService.GetEricDir();
            // The folder name is taken relative to the application's base directory. An absolute
            // name stays unchanged, because Path.Combine keeps a rooted second part.
            if (string.IsNullOrEmpty(folder) || !Directory.Exists(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, folder)))
            {
                return Resources.EricInfoView_Dir_Does_Not_Exist;
            }

            folder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, folder);
            var text = new StringBuilder(Resources.EricInfoView_Components).AppendLine();
            // Lists only .dll and .so files, matched case-insensitively, sorted by full path
            // ignoring case so the order is the same on every run.
            foreach (string file in Directory.GetFiles(folder).Where(f => f.EndsWith(".dll", StringComparison.OrdinalIgnoreCase) || f.EndsWith(".so", StringComparison.OrdinalIgnoreCase)).OrderBy(f => f, StringComparer.OrdinalIgnoreCase))
            {
                // A file without version resources yields a null FileVersion or LegalCopyright,
                // and AppendLine then writes only a line break after the label.
                FileVersionInfo info = FileVersionInfo.GetVersionInfo(file);
                text.AppendLine(Path.GetFileName(file));
                text.Append(Resources.EricInfoView_Version_Info).Append(Resources.EricInfoView_Space).AppendLine(info.FileVersion);
                text.Append(Resources.EricInfoView_Copyright).Append(Resources.EricInfoView_Space).AppendLine(info.LegalCopyright);
            }

            return text.ToString();
        }

        private void OnOkClick(object sender, EventArgs e)
        {
            this.Controller.BroadcastButtonOk(e);
        }

        private void OnCancelClick(object sender, EventArgs e)
        {
            this.Controller.BroadcastButtonAbbrechen(e);
        }

        /// <summary>
        /// Docked controls are laid out from the last one added backwards, so the title takes the
        /// top, the button bar the bottom, and the text box fills the rest. In the right-to-left
        /// bar, Cancel is added first and so sits rightmost.
        /// </summary>
        private void InitializeComponent()
        {
            this.smartPartInfo1 = new SmartPartInfo();
            this.infoProvider = new SmartPartInfoProvider();
            this.labelTitle = new Label();
            this.textComponents = new TextBox();
            this.buttonOk = new Button();
            this.buttonCancel = new Button();
            var buttons = new FlowLayoutPanel();
            this.SuspendLayout();
            this.smartPartInfo1.Title = "ERiC-Info";
            this.smartPartInfo1.Description = Resources.EricInfoView_InitializeComponent_Versionsinformationen_zur_Sendekomponente_;
            this.infoProvider.Items.Add(this.smartPartInfo1);
            this.labelTitle.Dock = DockStyle.Top;
            this.labelTitle.Height = 24;
            this.labelTitle.Text = Resources.EricInfoView_InitializeComponent_Versionsinformationen_zur_Sendekomponente_;
            this.textComponents.Dock = DockStyle.Fill;
            this.textComponents.Multiline = true;
            this.textComponents.ReadOnly = true;
            this.textComponents.ScrollBars = ScrollBars.Vertical;
            this.textComponents.Name = "textComponents";
            this.buttonOk.Text = "OK";
            this.buttonOk.Click += this.OnOkClick;
            this.buttonCancel.Text = "Abbrechen";
            this.buttonCancel.Click += this.OnCancelClick;
            buttons.Dock = DockStyle.Bottom;
            buttons.Height = 32;
            buttons.FlowDirection = FlowDirection.RightToLeft;
            buttons.Controls.Add(this.buttonCancel);
            buttons.Controls.Add(this.buttonOk);
            this.Controls.Add(this.textComponents);
            this.Controls.Add(buttons);
            this.Controls.Add(this.labelTitle);
            this.Name = "EricInfoView";
            this.Size = new System.Drawing.Size(480, 360);
            this.ResumeLayout(false);
        }
    }
}
