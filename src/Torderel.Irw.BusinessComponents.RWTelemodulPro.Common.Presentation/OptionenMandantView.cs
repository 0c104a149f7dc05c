namespace Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Presentation
{
  using System;
  using Framework.ActionModel;
  using Framework.ObjectBuilder;
  using Framework.PresentationModel.SmartParts;
  using Framework.Windows.Forms;
  using Irw.Windows.Forms.ViewBinding;
  using System.Windows.Forms;

  /// <summary>
  /// Kontrolle -> Optionen -> Mandant.
  /// </summary>
  [ActionContext("View")]
  [SmartPart("Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.OptionenMandantSmartPart")]
  public partial class OptionenMandantView : UserControlBase, ISmartPartInfoProvider
  {
    #region CTor

    /// <summary>
    /// Initializes a new instance of the <see cref="OptionenMandantView"/> class.
    /// </summary>
    public OptionenMandantView()
    {
      this.InitializeComponent();
    }

    #endregion

    #region Properties

    /// <summary>
    /// Gets or sets the controller.
    /// </summary>
    /// <value>The controller.</value>
    [Dependency(NotPresentBehavior = Framework.ConfigurationModel.NotPresentBehavior.CreateNew)]
    public PrgEinstellungenController Controller { get; set; }

    #endregion

    #region Protected Methods

    /// <summary>
    /// Releases the resources used by the component.
    /// </summary>
    /// <param name="disposing">True to release managed resources as well.</param>
    protected override void Dispose(bool disposing)
    {
      // The IsDisposed check keeps a second Dispose call from touching the controls after they are
      // gone; detaching also drops the delegates into Controller that the handlers use.
      if (disposing && !IsDisposed)
      {
        checkBoxAktivierungUebergreifendeVorbelegungGilt.CheckedChanged -= this.checkBoxAktivierungUebergreifendeVorbelegungGilt_CheckedChanged;
        checkBoxDatenEinsteuern.CheckedChanged -= this.checkBoxDatenEinsteuern_CheckedChanged;
        textBoxMandantVorname.TextChanged -= this.textBoxMandantVorname_TextChanged;
        textBoxMandantName.TextChanged -= this.textBoxMandantName_TextChanged;
        textBoxMandantMandantennummer.TextChanged -= this.textBoxMandantMandantennummer_TextChanged;
        textBoxMandantBearbeiter.TextChanged -= this.textBoxMandantBearbeiter_TextChanged;
      }

      // The designer container only owns components created with it, such as the extended panel;
      // child controls are disposed by base.Dispose.
      if (disposing && (this.components != null))
      {
        this.components.Dispose();
      }

      base.Dispose(disposing);
    }

    #endregion

    #region Public Methods

    /// <summary>
    /// Gets the smart part info with a specific type.
    /// </summary>
    /// <param name="smartPartInfoType">A type.</param>
    /// <returns>A smart part info.</returns>
    public ISmartPartInfo GetSmartPartInfo(Type smartPartInfoType)
    {
      // All smart part info comes from the designer-built provider, which holds a plain and a
      // window info item.
      return this.infoProvider.GetSmartPartInfo(smartPartInfoType);
    }

    #endregion

    #region Public Events

    /// <summary>
    /// Occurs when a new smart part info is available.
    /// </summary>
    public event EventHandler RefreshSmartPartInfo;

    #endregion

    #region Private Methods

    /// <summary>Löst das Ereignis Refresh SmartPartInfo aus.</summary>
    private void FireRefreshSmartPartInfo()
    {
      // The null-conditional call lets the event fire safely when no listener is attached.
      this.RefreshSmartPartInfo?.Invoke(this, System.EventArgs.Empty);
    }

    #endregion

    #region private events

    /// <summary>
    /// Lädt diese Ansicht.
    /// OptionMandantUserSettings4 aus den Benutzereinstellungen auslesen.
    /// </summary>
    /// <param name="sender">The sender.</param>
    /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
    private void OptionenMandantView_Load(object sender, EventArgs e)
    {
      // Zuweisungen aktualisieren
      #region remove for update : Auf Änderung warten

      checkBoxAktivierungUebergreifendeVorbelegungGilt.CheckedChanged -= this.checkBoxAktivierungUebergreifendeVorbelegungGilt_CheckedChanged;
      // Detaching first matters because the designer already wired these handlers; otherwise each
      // assignment below would write the stored value straight back into the settings and the
      // checkbox handlers would run early.
      checkBoxDatenEinsteuern.CheckedChanged -= this.checkBoxDatenEinsteuern_CheckedChanged;
      textBoxMandantVorname.TextChanged -= this.textBoxMandantVorname_TextChanged;
      textBoxMandantName.TextChanged -= this.textBoxMandantName_TextChanged;
      textBoxMandantMandantennummer.TextChanged -= this.textBoxMandantMandantennummer_TextChanged;
      textBoxMandantBearbeiter.TextChanged -= this.textBoxMandantBearbeiter_TextChanged;

      #endregion

      // Load trusts Controller to be set by now; with NotPresentBehavior.CreateNew the dependency
      // is built when none is registered, so it is expected to be non-null here.
      this.checkBoxDatenEinsteuern.Checked = this.Controller.UserSettingsDataMandant.CheckBoxDatenEinsteuern;
      // The enabled state of the client fields is applied from this stored value further below,
      // since its handler is detached while the value is loaded.
      this.checkBoxAktivierungUebergreifendeVorbelegungGilt.Checked = this.Controller.UserSettingsDataMandant.CheckBoxAktivierungUebergreifendeVorbelegungGilt;
      this.textBoxMandantVorname.Text = this.Controller.UserSettingsDataMandant.StrMandantVorname;
      this.textBoxMandantName.Text = this.Controller.UserSettingsDataMandant.StrMandantName;
      this.textBoxMandantMandantennummer.Text = this.Controller.UserSettingsDataMandant.StrMandantMandantennummer;
      this.textBoxMandantBearbeiter.Text = this.Controller.UserSettingsDataMandant.StrMandantBearbeiter;

      // Visibility is set explicitly because the handler that normally does it is detached while
      // the stored value is loaded.
      this.SetGroupBoxMandantVisible();
      this.checkBoxAktivierungUebergreifendeVorbelegungGilt_CheckedChanged(this, EventArgs.Empty);

      // Refresh
      #region Hinzugefuegt fuer Update : Auf Änderung warten

      this.checkBoxAktivierungUebergreifendeVorbelegungGilt.CheckedChanged += this.checkBoxAktivierungUebergreifendeVorbelegungGilt_CheckedChanged;
      // Reattaching after the values are loaded means from here on every user edit is written to
      // the settings at once, with no separate save step.
      this.checkBoxDatenEinsteuern.CheckedChanged += this.checkBoxDatenEinsteuern_CheckedChanged;
      this.textBoxMandantVorname.TextChanged += this.textBoxMandantVorname_TextChanged;
      this.textBoxMandantName.TextChanged += this.textBoxMandantName_TextChanged;
      this.textBoxMandantMandantennummer.TextChanged += this.textBoxMandantMandantennummer_TextChanged;
      this.textBoxMandantBearbeiter.TextChanged += this.textBoxMandantBearbeiter_TextChanged;

      #endregion
    }

    /// <summary>
    /// Werte für Daten einsteuern ändert sich.
    /// </summary>
    /// <param name="sender">Control, das dieses Ereignis ausgelößt hat.</param>
    /// <param name="e">Liefert Informationen zu den Ereignissen.</param>
    private void checkBoxDatenEinsteuern_CheckedChanged(object sender, EventArgs e)
    {
      // The setting is written before visibility is updated, so the stored value and the shown
      // group never disagree after this handler returns.
      this.Controller.UserSettingsDataMandant.CheckBoxDatenEinsteuern = this.checkBoxDatenEinsteuern.Checked;
      this.SetGroupBoxMandantVisible();
    }

    /// <summary>
    /// OptionMandantUserSettings4.CheckBoxDatenEinsteuern.
    /// </summary>
    private void SetGroupBoxMandantVisible()
    {
      // Hiding the group does not clear its text boxes; the client values stay in the settings
      // while import is switched off.
      if (this.checkBoxDatenEinsteuern.Checked)
      {
        this.groupBoxMandant.Visible = true;
      }
      else
      {
        this.groupBoxMandant.Visible = false;
      }
    }

    /// <summary>
    /// Werte für Übergreifende Vorbelegung gilt ändert sich.
    /// </summary>
    /// <param name="sender">Control, das dieses Ereignis ausgelößt hat.</param>
    /// <param name="e">Liefert Informationen zu den Ereignissen.</param>
    private void checkBoxAktivierungUebergreifendeVorbelegungGilt_CheckedChanged(object sender, System.EventArgs e)
    {
      // The flag is stored first; the lock below only disables the text boxes and labels and
      // leaves their stored values untouched, so unchecking restores the same text.
      this.Controller.UserSettingsDataMandant.CheckBoxAktivierungUebergreifendeVorbelegungGilt = this.checkBoxAktivierungUebergreifendeVorbelegungGilt.Checked;
      if (this.checkBoxAktivierungUebergreifendeVorbelegungGilt.Checked)
      {
        this.textBoxMandantBearbeiter.Enabled = false;
        this.textBoxMandantMandantennummer.Enabled = false;
        this.textBoxMandantName.Enabled = false;
        this.textBoxMandantVorname.Enabled = false;
        this.labelMandantBearbeiter.Enabled = false;
        this.labelMandantMandantennummer.Enabled = false;
        this.labelMandantName.Enabled = false;
        this.labelMandantVorname.Enabled = false;
      }
      else
      {
        this.textBoxMandantBearbeiter.Enabled = true;
        this.textBoxMandantMandantennummer.Enabled = true;
        this.textBoxMandantName.Enabled = true;
        this.textBoxMandantVorname.Enabled = true;
        this.labelMandantBearbeiter.Enabled = true;
        this.labelMandantMandantennummer.Enabled = true;
        this.labelMandantName.Enabled = true;
        this.labelMandantVorname.Enabled = true;
      }
    }

    /// <summary>
    /// Werte für Mandant.Vorname ändert sich.
    /// </summary>
    /// <param name="sender">Control, das dieses Ereignis ausgelößt hat.</param>
    /// <param name="e">Liefert Informationen zu den Ereignissen.</param>
    private void textBoxMandantVorname_TextChanged(object sender, System.EventArgs e)
    {
      // Every keystroke replaces the stored value; an emptied box stores an empty string, not
      // null.
      this.Controller.UserSettingsDataMandant.StrMandantVorname = this.textBoxMandantVorname.Text;
    }

    /// <summary>
    /// Paint-Ereignis des Mandanten-Layouts.
    /// </summary>
    /// <param name="sender">Control, das dieses Ereignis ausgelößt hat.</param>
    /// <param name="e">Liefert Informationen zu den Ereignissen.</param>
    private void tableLayoutPanel2_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
    {
    }

    /// <summary>
    /// Werte für Mandant.Name ändert sich.
    /// </summary>
    /// <param name="sender">Control, das dieses Ereignis ausgelößt hat.</param>
    /// <param name="e">Liefert Informationen zu den Ereignissen.</param>
    private void textBoxMandantName_TextChanged(object sender, System.EventArgs e)
    {
      // Same per-keystroke rule as the first-name field.
      this.Controller.UserSettingsDataMandant.StrMandantName = this.textBoxMandantName.Text;
    }

    /// <summary>
    ///  Werte für Mandant.Mandantennummer ändert sich.
    /// </summary>
    /// <param name="sender">Control, das dieses Ereignis ausgelößt hat.</param>
    /// <param name="e">Liefert Informationen zu den Ereignissen.</param>
    private void textBoxMandantMandantennummer_TextChanged(object sender, System.EventArgs e)
    {
      // The client number is stored as free text; nothing here checks its format or length.
      this.Controller.UserSettingsDataMandant.StrMandantMandantennummer = this.textBoxMandantMandantennummer.Text;
    }

    /// <summary>
    /// Werte für Mandant.Bearbeiter ändert sich.
    /// </summary>
    /// <param name="sender">Control, das dieses Ereignis ausgelößt hat.</param>
    /// <param name="e">Liefert Informationen zu den Ereignissen.</param>
    private void textBoxMandantBearbeiter_TextChanged(object sender, System.EventArgs e)
    {
      // Same per-keystroke rule as the other client fields.
      this.Controller.UserSettingsDataMandant.StrMandantBearbeiter = this.textBoxMandantBearbeiter.Text;
    }

    #endregion
  }
}
