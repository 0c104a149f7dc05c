/*
 * Lets the user choose how a report image or background image gets its picture (none, an embedded
 * report image, or an external file) and writes that choice back into the report model. EditValue
 * must run first: it resolves the target from the property grid context into either m_Image or
 * m_BKImage and keeps any multi-selection descriptors in os. OnLoad then fills the embedded-image
 * list and preselects the mode combo box from the target's current Value and Source, and the mode
 * handler shows or enables the matching controls. The OK handler validates the input, writes Value
 * and Source to the target, copies the result to the other selected objects and reports "OK"
 * through the controller's shared State. The Report property, and so every method that uses it,
 * needs one of the two targets to be set.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Torderel.Framework.ActionModel;
using Torderel.Framework.Diagnostics;
using Torderel.Framework.ObjectBuilder;
using Torderel.Framework.PresentationModel;
using Torderel.Framework.PresentationModel.SmartParts;
using Torderel.Framework.Windows.Controls;
using Torderel.Framework.Windows.Forms;
using Torderel.Irw.SystemComponents.Reports.Kernel;
using Torderel.Irw.SystemComponents.IrwDruck.Presentation.Properties;
using Torderel.Irw.SystemComponents.IrwDruck.RDL;
using Torderel.Irw.SystemComponents.IrwDruck.RDL.Model;
using Torderel.Irw.Windows.Forms.ViewBinding;
using Image = Torderel.Irw.SystemComponents.IrwDruck.RDL.Model.Image;
using Report = Torderel.Irw.SystemComponents.IrwDruck.RDL.Model.Report;
namespace Torderel.Irw.SystemComponents.IrwDruck.Presentation.Designer.PropertyDesigner.Controls
{
	[SmartPart("Torderel.Irw.SystemComponents.IrwDruck.InternalShares.ImageSetupSmartPart")]
    [ActionContext("View")]
	public partial class ImageSetupView : UserControlBase, ISmartPartInfoProvider, IPropertyDesignerControls
	{
        /// <summary>
        /// OpenFileDialog filter as description|pattern pairs joined by "|"; the first pair
        /// combines every extension so all supported images show by default.
        /// </summary>
        private const string Bilderfilter = "Alle Bilder Formate|*.bmp;*.jpg;*.jpeg;*.jpe;*.jfif;*.gif;*.tif;*.tiff;*.png|"
                                                                          + "JPEG (*.jpg;*.jpeg;*.jpe;*.jfif)|*.jpg;*.jpeg;*.jpe;*.jfif|"
                                                                          + "GIF (*.gif)|*.gif|"
                                                                          + "Bitmap Dateien (*.bmp)|*.bmp|"
                                                                          + "TIFF (*.tif;*.tiff)|*.tif;*.tiff|"
                                                                          + "PNG (*.png)|*.png";
        /// <summary>
        /// Filter for the report-file dialog opened from the mode handler.
        /// </summary>
        private const string RDLfilter = "Reports|*.rdl;*.rdlc;|Alle Dateien (*.*)|*.*";
	    /// <summary>
	    /// Descriptors of a multi-selection from the property grid; entry 0 is the object being
	    /// edited and the rest are updated by SetValueImg. Null for a single selection.
	    /// </summary>
	    private object[] os;
	    /// <summary>
	    /// Offset added to every mode index: 0 when the "keines" entry is present, -1 after OnLoad
	    /// removes it for Image targets, so "eingebunden" moves from index 1 to 0 and "extern" from
	    /// 2 to 1.
	    /// </summary>
	    private int correctSelectionCount;
	    /// <summary>
	    /// Target when editing a background image; at most one of these two fields is expected to
	    /// be set.
	    /// </summary>
	    private BackgroundImage m_BKImage;
	    private Image m_Image;
	    /// <summary>
	    /// Shared by both validation methods and the import handler to flag the text box or the
	    /// embedded-image list.
	    /// </summary>
	    readonly ErrorProvider er = new ErrorProvider();

	    /// <summary>
        /// Publizierte Eigenschaft für den Wert des Property-Designers
        /// </summary>
        private string Value
        {
            // Reads from whichever target is set, preferring m_Image; with neither set it returns
            // an empty string.
            get
            {
                if (m_Image != null)
                    return ((m_Image.Value) ?? "").ToString();
                return m_BKImage != null ? m_BKImage.Value : "";
            }
            set
            {
                // Stored values are never empty: "" becomes " ", which OnLoad still treats as no
                // image because it tests with IsNullOrWhiteSpace.
                if (string.IsNullOrEmpty(value))
                    value = " ";
                if (m_Image != null)
                {
                    m_Image.Value = value;
                    return;
                }
                if (m_BKImage != null)
                    m_BKImage.Value = value;
            }
        }

        /// <summary>
        /// publizierte Eigenschaft für die Source des Property-Designers
        /// </summary>
        private Image.SourceEnum Source
        {
            // BackgroundImage sources are cast to Image.SourceEnum by numeric value, so both enums
            // must keep matching members in the same order.
            get
            {
                if (m_Image != null)
                    return m_Image.Source;

                if (m_BKImage != null)
                    return (Image.SourceEnum)m_BKImage.Source;
                // Default when no target has been set yet.
                return Image.SourceEnum.Database;
            }
            set
            {
                if (m_Image != null)
                {
                    m_Image.Source = value;
                    return;
                }
                if (m_BKImage != null)
                    m_BKImage.Source = (RDL.Model.BackgroundImage.SourceEnum)value;
            }
        }

        /// <summary>
        /// Report that owns the target; used to read and add embedded images.
        /// </summary>
        private Report Report
        {
            get
            {
                if (m_Image!=null)
                return m_Image.GetReport();
    
                // Reached when m_Image is null, so m_BKImage must be set at this point.
                return m_BKImage.GetReport();
            }
        }

		public ImageSetupView()
		{
			// Writes a trace entry on construction.
			Tracer.Information(TraceCategories.Default , "AusdruckEditorView: ctor");
			InitializeComponent();
		    // correctSelectionCount is still 0 here, so both tests compare against the "extern"
		    // index 2; the embedded controls are shown and the file controls hidden until the mode
		    // handler runs.
		    m_ButtonImport.Visible = m_ComboBoxImageTyp.SelectedIndex != 2 + correctSelectionCount;
		    m_ComboBoxEmbedImages.Visible = m_ComboBoxImageTyp.SelectedIndex != 2 + correctSelectionCount;
		    m_labelBild.Visible = true;
		    m_ButtonFileOpen.Visible = !m_ComboBoxEmbedImages.Visible;
		    m_TextBoxFilename.Visible = !m_ComboBoxEmbedImages.Visible;

		}

		/// <summary>
		/// Alle verwendeten Ressourcen bereinigen.
		/// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                var x = IsDisposed; // do not remove
            }
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        IrwDruckDesignerController controller;

		/// <summary>
		/// Supplied by the object builder through the Dependency attribute; the OK handler and
		/// OnLoad write the dialog result into its State.
		/// </summary>
		[Dependency(NotPresentBehavior = Torderel.Framework.ConfigurationModel.NotPresentBehavior.CreateNew)]
		public IrwDruckDesignerController Controller
		{
			get { return controller;}
			set { controller = value; }
		}
		

		#region ISmartPartInfoProvider Members

		/// <summary>
		/// Delegates to infoProvider, which InitializeComponent filled with the modal window
		/// settings and the plain smart part info.
		/// </summary>
		public ISmartPartInfo GetSmartPartInfo(Type smartPartInfoType)
		{
			return this.infoProvider.GetSmartPartInfo(smartPartInfoType);
		}

		public event EventHandler RefreshSmartPartInfo;

		#endregion

        /// <summary>
        /// Handles the three modes by offset index. The target is written only when validation
        /// passes, and only then is the shared result set to "OK"; otherwise it stays "None" from
        /// OnLoad.
        /// </summary>
        private void m_buttonOK_Click(object sender, EventArgs e)
        {
            var set=false;
            if (m_ComboBoxImageTyp.SelectedIndex==correctSelectionCount) // kein Bild 
            {
                // Mode "keines": the empty value is stored as " " by the Value setter, so the next
                // load shows no image.
                Source = Image.SourceEnum.External;
                Value = "";
                set=true; 
                SetValueImg();
            } else if (m_ComboBoxImageTyp.SelectedIndex == 1 + correctSelectionCount) // eingebettetes Bild
            {
                // Only checks that an embedded-image name is selected.
                set = m_ComboBoxEmbedImages_Validating();
                if (set)
                {
                    Value = m_ComboBoxEmbedImages.SelectedItem.ToString();
                    Source = Image.SourceEnum.Embedded;
                    SetValueImg();
                }
            }
            else if (m_ComboBoxImageTyp.SelectedIndex == 2 + correctSelectionCount) // externes Bild
            {
                set = m_TextBoxFilename_Validating();
                if (set)
                {
                    // Normalises to a single "file:" prefix: " C:\a.png " and "file:C:\a.png" both
                    // become "file:C:\a.png".
                    Value = "file:" + m_TextBoxFilename.Text.Trim().Replace("file:", "");
                    Source = Image.SourceEnum.External;
                    SetValueImg();
                }
            }
            if (set)
                controller.State["Torderel.Irw.SystemComponents.IrwDruck.Presentation.IrwDruckDesignerView.DialogResult"] = "OK";
        }

        private void m_ButtonImport_Click(object sender, EventArgs e)
        { 
            // Imports an image file as a new embedded image of the report and selects it in the
            // list.
            var fileDialog = new OpenFileDialog {Filter = Bilderfilter, ValidateNames = true};
            if (fileDialog.ShowDialog(this) != DialogResult.OK) 
                return;

            try
            {
                var img = Helper.LoadImage(fileDialog.FileName);
                // Embedded name comes from the file name without extension, passed through
                // CorrectName.
                var bildName = ReportCreator.CorrectName(Path.GetFileNameWithoutExtension(fileDialog.SafeFileName));
                var im = ReportCreator.AddEmbeddedImage(Report, bildName, img);
                FillEmbeddedImages();
                // Selects by the name of the created image as returned by AddEmbeddedImage.
                m_ComboBoxEmbedImages.SelectedItem = im.Name;
                er.SetError(m_ComboBoxEmbedImages, "");
            }
            catch (Exception)
            {
                // Any failure while loading or adding the image ends here; the list keeps its
                // previous state.
                MessageBox.Show("Ungültige Datei", "Fehler", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Wired to SelectedItemChanged, so it also runs whenever OnLoad sets SelectedIndex; it
        /// reads correctSelectionCount, which must therefore already be final by then.
        /// </summary>
        private void m_ComboBoxImageTyp_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Preselects the first embedded image when the list has entries but none is selected.
            if (m_ComboBoxEmbedImages.Items.Count > 0 && m_ComboBoxEmbedImages.SelectedValue == null)
                m_ComboBoxEmbedImages.SelectedIndex = 0;

            // Visibility changes only for a real mode; choosing "keines" leaves the last controls
            // visible, and the Enabled flags below disable them.
            if (m_ComboBoxImageTyp.SelectedIndex != correctSelectionCount)
            {
                m_ButtonImport.Visible = m_ComboBoxImageTyp.SelectedIndex == 1 + correctSelectionCount;
                m_ComboBoxEmbedImages.Visible = m_ComboBoxImageTyp.SelectedIndex == 1 + correctSelectionCount;
                m_ButtonFileOpen.Visible = m_ComboBoxImageTyp.SelectedIndex == 2 + correctSelectionCount;
                m_TextBoxFilename.Visible = m_ComboBoxImageTyp.SelectedIndex == 2 + correctSelectionCount;
            }
            m_ButtonImport.Enabled = m_ComboBoxImageTyp.SelectedIndex == 1 + correctSelectionCount;
            m_ComboBoxEmbedImages.Enabled = m_ComboBoxImageTyp.SelectedIndex == 1 + correctSelectionCount;
            m_labelBild.Enabled = m_ComboBoxImageTyp.SelectedIndex == 2 + correctSelectionCount || m_ComboBoxImageTyp.SelectedIndex == 1 + correctSelectionCount;
            m_ButtonFileOpen.Enabled = m_ComboBoxImageTyp.SelectedIndex == 2 + correctSelectionCount;
            m_TextBoxFilename.Enabled = m_ComboBoxImageTyp.SelectedIndex == 2 + correctSelectionCount;

            // Report-file mode: on cancel the selection falls back to index 0, which re-enters
            // this handler.
            if (m_ComboBoxImageTyp.SelectedIndex == 3 + correctSelectionCount)
            {
                var filesDialog = new OpenFileDialog {Filter = RDLfilter, ValidateNames = true};
                if (filesDialog.ShowDialog(this) != DialogResult.OK)
                {
                    m_ComboBoxImageTyp.SelectedIndex = 0;
                    return;
                }

                var filename = filesDialog.FileName;

                // Loads the chosen report and renders it to EMF metafiles.
                var r = RDL.Report.Create(filename, false);
                r.Filename = filename;
                var metafiles = r.Render2Pict(RDL.Report.ImageType.EMF);

                // Only the first rendered metafile is embedded, named by the full report path;
                // with no output nothing changes.
                var metafile = metafiles.FirstOrDefault();
                if (metafile != null)
                {
                    var i = ReportCreator.AddEmbeddedImage(Report, filename, metafile.Metafile());
                    Value = i.Name;
                    Source = Image.SourceEnum.Embedded;
                }
            }
        }

        /// <summary>
        /// Only fills the text box; validation happens on OK, and the TextChanged handler clears
        /// any earlier error.
        /// </summary>
        private void m_ButtonFileOpen_Click(object sender, EventArgs e)
        {
            var fileDialog = new OpenFileDialog {Filter = Bilderfilter, ValidateNames = true};
            if (fileDialog.ShowDialog(this) == DialogResult.OK)
                m_TextBoxFilename.Text = fileDialog.FileName;
        }

        /// <summary>
        /// Returns true only when the text is non-blank, names an existing file and that file loads
        /// as an image; each failure sets its own error and, for a given name, selects the text so
        /// it can be retyped.
        /// </summary>
        private bool m_TextBoxFilename_Validating()
        {
            if (!string.IsNullOrWhiteSpace(m_TextBoxFilename.Text))
            {
                var f = new FileInfo(m_TextBoxFilename.Text);
                if (f.Exists)
                {
                    try
                    {
                        Helper.LoadImage(f.FullName);
                        er.SetError(m_TextBoxFilename, "");
                        return true;
                    }
                    catch (Exception)
                    {
                        er.SetError(m_TextBoxFilename, "Ungültige Datei");
                        m_TextBoxFilename.SelectAll();
                    }
                }
                else
                {
                    er.SetError(m_TextBoxFilename, "Datei existiert nicht");
                    m_TextBoxFilename.SelectAll();
                }
                return false;
            }
            er.SetError(m_TextBoxFilename, "Keine Datei");
            return false;
        }
        /// <summary>
        /// Checks only that some text is shown, not that it names an image in the list.
        /// </summary>
        bool m_ComboBoxEmbedImages_Validating()
        {
            if (string.IsNullOrWhiteSpace(m_ComboBoxEmbedImages.Text))
            {
                er.SetError(m_ComboBoxEmbedImages, "Keine Datei");
                return false;

            }
            return true;
        }

        private void m_TextBoxFilename_TextChanged(object sender, EventArgs e)
        {
            // Clears the error as soon as the user edits the path.
            er.SetError(m_TextBoxFilename,"");
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // The tooltip sits on the group box holding the file and import buttons.
            m_ToolTippImportButton = new ToolTip();
            m_ToolTippImportButton.SetToolTip(extendedGroupBox3, "Import");
            // Resets the shared result so a cancelled dialog is not read as OK.
            controller.State["Torderel.Irw.SystemComponents.IrwDruck.Presentation.IrwDruckDesignerView.DialogResult"] = "None";
            // Needs Report, so EditValue must have set a target before the control loads.
            FillEmbeddedImages();

            // Image targets cannot choose "keines": the entry is removed and the offset set before
            // any SelectedIndex change below fires the mode handler.
            if (m_Image != null)
            {
                m_ComboBoxImageTyp.Items.RemoveAt(0);
                correctSelectionCount = -1;
            }
            
            // Any non-embedded source with a value, Database included, is shown as an external
            // file with the "file:" prefix removed.
            if (!string.IsNullOrWhiteSpace(Value))
            {
                if (Source == Image.SourceEnum.Embedded)
                {
                    m_ComboBoxImageTyp.SelectedIndex = 1 + correctSelectionCount;
                    m_ComboBoxEmbedImages.SelectedItem = Value;
                }
                else
                {
                    m_ComboBoxImageTyp.SelectedIndex = 2 + correctSelectionCount;
                    m_TextBoxFilename.Text = Value.Replace("file:", "");
                }
            }
            else
                m_ComboBoxImageTyp.SelectedIndex = 0;
        }

        /// <summary>
        /// setzt m_Image or m_BKImage 
        /// </summary>
        private void SetImageOrBackgroundImage()
        {
	        // Resolves the target from the controller's first selected element: an Image element
	        // itself, otherwise a background image, which is created if missing, of the element,
	        // page or report page.
	        ReportElement re=null;
	        Page pg=null;
            ReportBase im = null;
            if (controller.SelectedReportElements.Count() > 0)
            {
                re = Controller.SelectedReportElements[0] as ReportElement;
                pg = Controller.SelectedReportElements[0] as Page;
                // A selected report is edited through its page's background.
                var report = Controller.SelectedReportElements[0] as Report;
                if (report != null)
                    pg = report.Page;
            }

			if (re != null)
			{
				if (re is Image)
				    im = re;
				else
				{
				    if (re.GetStyle().BackgroundImage == null)
				        re.Style.BackgroundImage = RDL.Model.BackgroundImage.Create();
				    im = re.Style.BackgroundImage;
				}
			}
            else if (pg != null)
            {
                if (pg.GetStyle().BackgroundImage == null)
                    pg.Style.BackgroundImage = RDL.Model.BackgroundImage.Create();
                im = pg.Style.BackgroundImage;
            }
            if (im is Image)
                m_Image = im as Image;
            else if (im is BackgroundImage)
                m_BKImage = im as BackgroundImage;
        }

        /// <summary>
        /// Rebuilds the list from the report's embedded images by name; with no EmbeddedImages
        /// collection the list stays empty.
        /// </summary>
        private void FillEmbeddedImages()
        {
            m_ComboBoxEmbedImages.Items.Clear();
            EmbeddedImages images = Report.EmbeddedImages;
            if (images != null)
                foreach (var image in images.Children)
                    m_ComboBoxEmbedImages.Items.Add(image.Name);
        }

        /// <summary>
        /// setzt die Eigenschaften Value und Source von BackgroundImage or Image
        /// </summary>
        /// <param name="source"></param>
        /// <param name="value"></param>
        private void SetValueandSource(Image.SourceEnum source, string value)
        {
            // Applies one value and source to every selected element of the controller, creating
            // missing background images first.
            if (m_BKImage != null)
            {
                foreach (ReportElement element in controller.SelectedReportElements)
                {
                    if (element.GetStyle().BackgroundImage == null)
                        element.Style.BackgroundImage = RDL.Model.BackgroundImage.Create();

                    BackgroundImage image = element.Style.BackgroundImage;
                    image.Value = value;
                    image.Source = (RDL.Model.BackgroundImage.SourceEnum)source;
                }
            }
            else if (m_Image != null)
            {
                // The foreach cast requires every selected element to be an Image; any other
                // element throws InvalidCastException.
                foreach (Image image in controller.SelectedReportElements)
                {
                    image.Value = value;
                    image.Source = source;
                }
            }
        }
        #region INotifyPropertyValueChanged Members

        /// <summary>
        /// Copies the delegate before testing it so an unsubscribe between the test and the call
        /// cannot leave a null handler.
        /// </summary>
        private void FireRefreshSmartPartInfo()
		{
			EventHandler handler = RefreshSmartPartInfo;
			if (handler != null)
				handler(this, EventArgs.Empty);
		}
        #endregion

        /// <summary>
        /// Only Image values are taken; anything else is ignored and os stays unchanged.
        /// </summary>
        public void EditValue(object value)
        {
            if (value is Image)
                m_Image = value as Image;
        }

        /// <summary>
        /// Resolves the target from the property grid context: an array instance means a
        /// multi-selection whose first descriptor is edited; otherwise the instance is a single
        /// descriptor.
        /// </summary>
        public void EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            object[] os = context.Instance as object[];

            // A null value means the property has no object yet: Image elements are edited
            // directly, other elements and pages get a background image, created if missing.
            if (value == null)
            {
                ReportElement re=null;
                Page pg = null;
                if (os != null)
                {
                    re = ((ReportTypeDescriptor)(os[0])).Value as ReportElement;
                    pg = ((ReportTypeDescriptor)(os[0])).Value as Page;
                }
                else
                {
                    re = ((ReportTypeDescriptor)(context.Instance)).Value as ReportElement;
                    pg = ((ReportTypeDescriptor)(context.Instance)).Value as Page;
                }

                if (re != null)
                {
                    if (re is Image)
                        value = re;
                    else
                    {
                        if (re.GetStyle().BackgroundImage == null)
                            re.Style.BackgroundImage = RDL.Model.BackgroundImage.Create();
                        value = re.Style.BackgroundImage;
                    }
                }
                else if (pg != null)
                {
                    if (pg.GetStyle().BackgroundImage == null)
                        pg.Style.BackgroundImage = RDL.Model.BackgroundImage.Create();

                    value = pg.Style.BackgroundImage;
                }
            }

            // Non-null values of other types leave both targets untouched.
            if (value is Image)
                m_Image = value as Image;
            if (value is BackgroundImage)
                m_BKImage = value as BackgroundImage;
            // The local os shadows the field and is stored only here, for SetValueImg.
            this.os = os;
        }

        /// <summary>
        /// Auto-property; the OK path in this class reports its result through the controller's
        /// State instead.
        /// </summary>
        public DialogResult DialogResult
        {
            get;
            set;
        }

        /// <summary>
        /// setzt Value und Source von BackgroundImage or Image
        /// </summary>
        private void SetValueImg()
        {
            // Copies the edited target to os[1] onward; os[0] is the target itself. With three
            // selected objects, os[1] and os[2] are updated; with a single selection os is null
            // and nothing is copied.
            if (m_Image != null)
            {
                if (os != null)
                {
                    // Each further object must hold an Image; MIME type, source, value and sizing
                    // are copied field by field.
                    for (int i = 1; i < os.Length; i++)
                    {
                        ((Image)((ReportTypeDescriptor)os[i]).Value).MIMEType = m_Image.MIMEType;
                        ((Image)((ReportTypeDescriptor)os[i]).Value).Source = m_Image.Source;
                        ((Image)((ReportTypeDescriptor)os[i]).Value).Value = m_Image.Value;
                        ((Image)((ReportTypeDescriptor)os[i]).Value).Sizing = m_Image.Sizing;
                    }
                }
            }
            else if (m_BKImage != null)
            {
                if (os != null)
                {
                    // Each further element gets its own clone, so the elements do not share one
                    // BackgroundImage instance.
                    for (int i = 1; i < os.Length; i++)
                    {
                        ((ReportElement)((ReportTypeDescriptor)os[i]).Value).GetStyle().BackgroundImage = (BackgroundImage)m_BKImage.Clone();
                    }
                }
            }
        }
	}
}
