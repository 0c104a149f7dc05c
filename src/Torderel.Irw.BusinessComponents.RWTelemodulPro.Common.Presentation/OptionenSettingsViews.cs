using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Serialization;
using Torderel.Framework.PresentationModel.SmartParts;
using Torderel.Irw.Windows.Forms.ViewBinding;

namespace Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Presentation
{
    /// <summary>
    /// Base of the option pages that edit one settings group as a whole: the group the settings
    /// dialog's controller holds is shown in a property grid, and every edit goes straight into
    /// that object, which the dialog saves on OK.
    /// </summary>
    [UserControlBase(SetDataElementProperties = false)]
    public abstract class OptionenSettingsView : UserControlBase, ISmartPartInfoProvider
    {
        private readonly SmartPartInfo smartPartInfo1;
        private readonly SmartPartInfoProvider infoProvider;
        private readonly PropertyGrid propertyGrid;

        /// <summary>
        /// Initializes the page of a settings group.
        /// </summary>
        /// <param name="group">The group, e.g. "Verfahren" for OptionenVerfahrenUserSettings.</param>
        protected OptionenSettingsView(string group)
        {
            this.smartPartInfo1 = new SmartPartInfo { Title = group, Description = string.Empty };
            this.infoProvider = new SmartPartInfoProvider();
            this.infoProvider.Items.Add(this.smartPartInfo1);
            this.propertyGrid = new PropertyGrid { Dock = DockStyle.Fill, ToolbarVisible = false, PropertySort = PropertySort.Alphabetical };
            this.Controls.Add(this.propertyGrid);
            this.Name = "Optionen" + group + "View";
        }

        /// <summary>
        /// Raised when the smart part info changes; the title of a page stays fixed.
        /// </summary>
        public event EventHandler RefreshSmartPartInfo;

        /// <summary>
        /// Gets or sets the controller of the settings dialog the page lies in (taken when the page
        /// is shown, as the other pages take it on Load).
        /// </summary>
        public EinstellungenControllerBase Controller { get; set; }

        /// <summary>
        /// Gets the smart part info with a specific type.
        /// </summary>
        public ISmartPartInfo GetSmartPartInfo(Type smartPartInfoType)
        {
            return this.infoProvider.GetSmartPartInfo(smartPartInfoType);
        }

        /// <summary>
        /// Moves the focus into the page.
        /// </summary>
        public void SetFocusToFirstControl()
        {
            this.propertyGrid.Focus();
        }

        /// <summary>
        /// The settings group as the controller holds it.
        /// </summary>
        protected abstract object ControllerSettings { get; }

        /// <summary>
        /// Shows the group each time the page becomes visible, so a page shown again edits the
        /// group the dialog holds now.
        /// </summary>
        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            if (this.Visible)
            {
                this.Controller = EinstellungenControllerBase.GetBaseController(this);
                if (this.Controller != null)
                {
                    object settings = this.ControllerSettings;
                    if (settings != this.propertyGrid.SelectedObject)
                    {
                        TypeDescriptor.AddProvider(new SettingsOnly(settings), settings);
                    }

                    this.propertyGrid.SelectedObject = settings;
                }
            }
        }

        /// <summary>
        /// Describes a settings group shown in a page by its settings, the properties the settings store keeps: without
        /// what it leaves out ([XmlIgnore]), such as the bookkeeping property IsDirty
        /// (<see cref="Torderel.Framework.SettingsModel.ISettings"/>) or a service the page's code sets.
        /// </summary>
        private sealed class SettingsOnly : TypeDescriptionProvider
        {
            public SettingsOnly(object settings)
                : base(TypeDescriptor.GetProvider(settings))
            {
            }

            public override ICustomTypeDescriptor GetTypeDescriptor(Type objectType, object instance)
            {
                return new Descriptor(base.GetTypeDescriptor(objectType, instance));
            }

            private sealed class Descriptor : CustomTypeDescriptor
            {
                public Descriptor(ICustomTypeDescriptor parent)
                    : base(parent)
                {
                }

                public override PropertyDescriptorCollection GetProperties()
                {
                    return this.GetProperties(null);
                }

                public override PropertyDescriptorCollection GetProperties(Attribute[] attributes)
                {
                    return new PropertyDescriptorCollection(base.GetProperties(attributes).Cast<PropertyDescriptor>().Where(p => p.Attributes[typeof(XmlIgnoreAttribute)] == null).ToArray());
                }
            }
        }
    }

    /// <summary>
    /// Kontrolle -> Optionen -> Verfahren (transfer method and authentication).
    /// </summary>
    [SmartPart("Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.OptionenVerfahrenSmartPart")]
    public class OptionenVerfahrenView : OptionenSettingsView
    {
        /// <summary>Initializes a new instance of the <see cref="OptionenVerfahrenView"/> class.</summary>
        public OptionenVerfahrenView() : base("Verfahren") { }

        /// <inheritdoc/>
        protected override object ControllerSettings { get { return this.Controller.UserSettingsVerfahren; } }
    }

    /// <summary>
    /// Kontrolle -> Optionen -> Ausgabe (protocols and printing).
    /// </summary>
    [SmartPart("Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.OptionenAusgabeSmartPart")]
    public class OptionenAusgabeView : OptionenSettingsView
    {
        /// <summary>Initializes a new instance of the <see cref="OptionenAusgabeView"/> class.</summary>
        public OptionenAusgabeView() : base("Ausgabe") { }

        /// <inheritdoc/>
        protected override object ControllerSettings { get { return this.Controller.UserSettingsDataAusgabe; } }
    }

    /// <summary>
    /// Kontrolle -> Optionen -> Pfade (data paths).
    /// </summary>
    [SmartPart("Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.OptionenPfadeSmartPart")]
    public class OptionenPfadeView : OptionenSettingsView
    {
        /// <summary>Initializes a new instance of the <see cref="OptionenPfadeView"/> class.</summary>
        public OptionenPfadeView() : base("Pfade") { }

        /// <inheritdoc/>
        protected override object ControllerSettings { get { return this.Controller.UserSettingsDataPfade; } }
    }

    /// <summary>
    /// Kontrolle -> Optionen -> Berater (adviser data).
    /// </summary>
    [SmartPart("Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.OptionenBeraterSmartPart")]
    public class OptionenBeraterView : OptionenSettingsView
    {
        /// <summary>Initializes a new instance of the <see cref="OptionenBeraterView"/> class.</summary>
        public OptionenBeraterView() : base("Berater") { }

        /// <inheritdoc/>
        protected override object ControllerSettings { get { return this.Controller.UserSettingsDataBerater; } }
    }

    /// <summary>
    /// Kontrolle -> Optionen -> Übermittler (sender data).
    /// </summary>
    [SmartPart("Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.OptionenUebermittlerSmartPart")]
    public class OptionenUebermittlerView : OptionenSettingsView
    {
        /// <summary>Initializes a new instance of the <see cref="OptionenUebermittlerView"/> class.</summary>
        public OptionenUebermittlerView() : base("Uebermittler") { }

        /// <inheritdoc/>
        protected override object ControllerSettings { get { return this.Controller.UserSettingsDataUebermittler; } }
    }
}
