/*
 * A modal settings dialog: on load it copies the option groups stored in the WorkItem state onto
 * the controller, and lists one category for each option page in the controller's collection whose
 * name matches one of nine localized resource names. Choosing a category looks up the matching
 * named smart part and shows it in the deck workspace on the right. OK and Cancel are forwarded to
 * the controller as broadcasts, and a subscribed event topic turns the OK button on or off. When
 * the view is placed in a form, it switches off auto-sizing on the hosting panel and on that form.
 */
using System;
using System.Windows.Forms;
using Torderel.Framework.ActionModel;
using Torderel.Framework.Diagnostics;
using Torderel.Framework.EventModel;
using Torderel.Framework.ObjectBuilder;
using Torderel.Framework.PresentationModel;
using Torderel.Framework.PresentationModel.SmartParts;
using Torderel.Framework.ResourceDataModel;
using Torderel.Framework.ServiceModel;
using Torderel.Framework.Windows.Forms;
using Torderel.Framework.WorkItemModel;
using Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface;
using Torderel.Irw.Windows.Forms.ViewBinding;

namespace Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Presentation
{
    [ActionContext("View")]
    [UserControlBase(SetDataElementProperties = false)]
    [SmartPart("Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.PrgEinstellungenSmartPart")]
    public partial class PrgEinstellungenView : UserControlBase, ISmartPartInfoProvider
    {
        /// <summary>
        /// Null until the Load handler fetches it from the controller's WorkItem services; the
        /// category selection handler needs it to look up option views.
        /// </summary>
        private ISmartPartManager smartPartManager;

        /// <summary>
        ///  The SmartPartManager used to resolve the option views.
        /// </summary>
        public ISmartPartManager SmartPartManager
        {
            get
            {
                return smartPartManager;
            }
            set
            {
                smartPartManager = value;
            }
        }

        /// <summary>
        /// Injected service that supplies the localized category names, used both to fill the list
        /// and to match the selected entry.
        /// </summary>
        private IResourceDataManager resourceDataManager;

        /// <summary>
        /// Initializes a new instance of the PrgEinstellungenView class.
        /// </summary>
        public PrgEinstellungenView([ServiceDependency]IResourceDataManager resourceDataManager)
        {
            Tracer.Information(TraceCategories.Default, "PrgEinstellungenView: PrgEinstellungenView: ctor");

            this.resourceDataManager = resourceDataManager;

            // Runs after the resource manager is stored; the designer code attaches the Load,
            // click, selection and draw handlers here.
            InitializeComponent();
        }

        protected override void OnLoad(EventArgs e)
        {
            // In WinForms, base.OnLoad raises the Load event, so PrgEinstellungenView_Load fills
            // the categories before the refresh below is raised.
            base.OnLoad(e);

            FireRefreshSmartPartInfo();

        }

        /// <summary>
        /// Set by the object builder through the [CreateNew] property below; the Load and button
        /// handlers use it without a null check, so it must be injected before any of them run.
        /// </summary>
        private PrgEinstellungenController controller;
        /// <summary>
        /// Dependency-injected property for setting the controller.
        /// </summary>
        [CreateNew]
        public PrgEinstellungenController Controller
        {
            set
            {
                this.controller = value;
            }
            get
            {
               return this.controller;
               
            }
           
        }



        #region ISmartPartInfoProvider Members

        /// <summary>
        /// Supplies smart part information to the system.
        /// </summary>
        public ISmartPartInfo GetSmartPartInfo(Type smartPartInfoType)
        {
            // Delegates to the designer-built provider, which holds the plain smart part info and
            // the window info (modal, fixed minimum size, OK/Cancel as accept/cancel buttons).
            return infoProvider.GetSmartPartInfo(smartPartInfoType);
        }

        /// <summary>
        /// Fires when smart part information needs to be refreshed.
        /// </summary>
        public event EventHandler RefreshSmartPartInfo;

        #endregion

        private void extendedButton1_Click_1(object sender, EventArgs e)
        {
            // The OK button can be disabled through ButtonOkChange, and while disabled a click
            // does not reach this handler.
            controller.BroadcastButtonOk(e);
        }

        private void FireRefreshSmartPartInfo()
        {
            // Copying the delegate to a local first means a handler removed between the null check
            // and the call cannot cause a null invocation.
            EventHandler handler = RefreshSmartPartInfo;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        private void PrgEinstellungenView_Load(object sender, EventArgs e)
        {
            // Must run before the first selection change, because setting SelectedIndex at the end
            // of this method uses SmartPartManager right away.
            SmartPartManager = Controller.WorkItem.Services.Get<ISmartPartManager>();

            // The cast needs this state entry to exist and hold an OptionenAlle; a missing entry
            // makes the next line throw NullReferenceException, and a wrong type throws
            // InvalidCastException.
            OptionenAlle allOptions = (OptionenAlle)this.WorkItem.State["Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.State.TmOptionenPrg"];
            Controller.UserSettingsDataAllgemein = allOptions.OptionenAllgemein;
            Controller.UserSettingsDataBerater = allOptions.OptionenBerater;
            Controller.UserSettingsVerfahren = allOptions.OptionenVerfahren;
            Controller.UserSettingsDataPfade = allOptions.OptionenPfade;
            Controller.UserSettingsDataProxy = allOptions.OptionenProxy;
            Controller.UserSettingsDataAusgabe = allOptions.OptionenAusgabe;
            Controller.UserSettingsDataMandant = allOptions.OptionenMandant;
            Controller.UserSettingsDataUnternehmer = allOptions.OptionenUnternehmer;
            Controller.UserSettingsDataUebermittler = allOptions.OptionenUebermittler;
            // List order follows the order of UserCollectionOptions, not the order of the checks
            // below. A page whose ItemName matches none of the nine resource names is left out,
            // and a name that occurs twice is listed twice.
            foreach (IRegisterkarte opt in Controller.UserCollectionOptions)
            {

                // The entry added is the resource string itself, so the later match in
                // listBox1_SelectedIndexChanged compares against the same text it was built from.
                if (opt.ItemName.Equals(resourceDataManager.Get<string>("Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.AllgemeinItem", "Common.ResourceData")))
                {
                    listBoxOptionCategories.Items.Add(resourceDataManager.Get<string>("Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.AllgemeinItem", "Common.ResourceData"));
                }
                if (opt.ItemName.Equals(resourceDataManager.Get<string>("Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.VerfahrenItem", "Common.ResourceData")))
                {
                    listBoxOptionCategories.Items.Add(resourceDataManager.Get<string>("Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.VerfahrenItem", "Common.ResourceData"));
                }
                if (opt.ItemName.Equals(resourceDataManager.Get<string>("Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.PfadeItem", "Common.ResourceData")))
                {
                    listBoxOptionCategories.Items.Add(resourceDataManager.Get<string>("Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.PfadeItem", "Common.ResourceData"));
                }
                if (opt.ItemName.Equals(resourceDataManager.Get<string>("Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.ProxyItem", "Common.ResourceData")))
                {
                    listBoxOptionCategories.Items.Add(resourceDataManager.Get<string>("Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.ProxyItem", "Common.ResourceData"));
                }
                if (opt.ItemName.Equals(resourceDataManager.Get<string>("Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.AusgabeItem", "Common.ResourceData")))
                {
                    listBoxOptionCategories.Items.Add(resourceDataManager.Get<string>("Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.AusgabeItem", "Common.ResourceData"));
                }
                if (opt.ItemName.Equals(resourceDataManager.Get<string>("Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.BeraterItem", "Common.ResourceData")))
                {
                    listBoxOptionCategories.Items.Add(resourceDataManager.Get<string>("Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.BeraterItem", "Common.ResourceData"));
                }
                if (opt.ItemName.Equals(resourceDataManager.Get<string>("Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.MandantItem", "Common.ResourceData")))
                {
                    listBoxOptionCategories.Items.Add(resourceDataManager.Get<string>("Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.MandantItem", "Common.ResourceData"));
                }
                if (opt.ItemName.Equals(resourceDataManager.Get<string>("Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.UnternehmerItem", "Common.ResourceData")))
                {
                    listBoxOptionCategories.Items.Add(resourceDataManager.Get<string>("Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.UnternehmerItem", "Common.ResourceData"));
                }
                if (opt.ItemName.Equals(resourceDataManager.Get<string>("Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.UebermittlerItem", "Common.ResourceData")))
                {
                    listBoxOptionCategories.Items.Add(resourceDataManager.Get<string>("Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.UebermittlerItem", "Common.ResourceData"));
                }
            }
            
            // Raises SelectedIndexChanged, so the first listed category's view opens at once. If
            // no page matched, the list is empty and this assignment throws
            // ArgumentOutOfRangeException.
            listBoxOptionCategories.SelectedIndex = 0;
        }

        
        /// <summary>
        /// Finds the selected category by comparing its text with each localized name, then passes
        /// a fixed, non-localized smart part key ("Allgemein", "Ausgabe", …) to the manager. Only
        /// the text is localized, not the keys.
        /// </summary>
        private void listBox1_SelectedIndexChanged(object sender, EventArgs e)
        {
            // SelectedIndex is -1 when nothing is selected (for example after the items are
            // cleared), and then SelectedItem would be null.
            if (listBoxOptionCategories.SelectedIndex != -1)
            {
                 // The checks are separate ifs, not else-ifs: if two resource names were the same
                 // text, both views would be shown one after the other and the last one would stay
                 // visible.
                 if(resourceDataManager.Get<string>("Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.AllgemeinItem", "Common.ResourceData").Equals(listBoxOptionCategories.SelectedItem.ToString()))
                {
                    ISmartPart view = SmartPartManager.GetSmartPart("Allgemein",controller.WorkItem);              
                    deckWorkspacePrgEinstellungen.Show(view);  
                                                                 
                }
                if (resourceDataManager.Get<string>("Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.AusgabeItem", "Common.ResourceData").Equals(listBoxOptionCategories.SelectedItem.ToString()))
                {
                    ISmartPart view = SmartPartManager.GetSmartPart("Ausgabe", controller.WorkItem);
                    deckWorkspacePrgEinstellungen.Show(view);

                }
                if (resourceDataManager.Get<string>("Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.BeraterItem", "Common.ResourceData").Equals(listBoxOptionCategories.SelectedItem.ToString()))
                {
                    ISmartPart view = SmartPartManager.GetSmartPart("Berater", controller.WorkItem);
                    // After showing it, the Berater view also gets focus on its first control.
                    // This needs the smart part to be an IWindow whose PlatformObject is an
                    // OptionenBeraterView, or the cast throws.
                    deckWorkspacePrgEinstellungen.Show(view);
                    ((OptionenBeraterView)((IWindow)view).PlatformObject).SetFocusToFirstControl();

                }
                if (resourceDataManager.Get<string>("Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.MandantItem", "Common.ResourceData").Equals(listBoxOptionCategories.SelectedItem.ToString()))
                {
                    ISmartPart view = SmartPartManager.GetSmartPart("Mandant", controller.WorkItem);
                    deckWorkspacePrgEinstellungen.Show(view);
                    

                }
                if (resourceDataManager.Get<string>("Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.PfadeItem", "Common.ResourceData").Equals(listBoxOptionCategories.SelectedItem.ToString()))
                {
                    ISmartPart view = SmartPartManager.GetSmartPart("Pfade", controller.WorkItem);
                    deckWorkspacePrgEinstellungen.Show(view);
                    

                }
                if (resourceDataManager.Get<string>("Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.ProxyItem", "Common.ResourceData").Equals(listBoxOptionCategories.SelectedItem.ToString()))
                {
                    ISmartPart view = SmartPartManager.GetSmartPart("Proxy", controller.WorkItem);
                    deckWorkspacePrgEinstellungen.Show(view);
                   

                }
                if (resourceDataManager.Get<string>("Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.UnternehmerItem", "Common.ResourceData").Equals(listBoxOptionCategories.SelectedItem.ToString()))
                {
                    ISmartPart view = SmartPartManager.GetSmartPart("Unternehmer", controller.WorkItem);
                    deckWorkspacePrgEinstellungen.Show(view);
                    

                }

                if (resourceDataManager.Get<string>("Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.VerfahrenItem", "Common.ResourceData").Equals(listBoxOptionCategories.SelectedItem.ToString()))
                {
                    ISmartPart view = SmartPartManager.GetSmartPart("Verfahren", controller.WorkItem);
                    deckWorkspacePrgEinstellungen.Show(view);
                   

                }
                if (resourceDataManager.Get<string>("Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface.UebermittlerItem", "Common.ResourceData").Equals(listBoxOptionCategories.SelectedItem.ToString()))
                {
                    ISmartPart view = SmartPartManager.GetSmartPart("Uebermittler", controller.WorkItem);
                    deckWorkspacePrgEinstellungen.Show(view);
               

                }

            }
        }

        /// <summary>
        /// Draws a category of the owner-drawn list: its text on the background, the selected one highlighted.
        /// </summary>
        private void listBoxOptionCategories_DrawItem(object sender, DrawItemEventArgs e)
        {
            // The list uses OwnerDrawVariable, so nothing is drawn unless this handler paints the
            // background, text and focus rectangle itself.
            e.DrawBackground();
            // Index is -1 when the list is empty; the background and focus rectangle are still
            // drawn, but no text.
            if (e.Index >= 0)
            {
                // The text is drawn with the state's ForeColor, so a selected item takes the
                // highlight text colour that matches the background drawn above.
                TextRenderer.DrawText(e.Graphics, this.listBoxOptionCategories.Items[e.Index].ToString(), e.Font, e.Bounds, e.ForeColor, TextFormatFlags.Left | TextFormatFlags.VerticalCenter);
            }
            e.DrawFocusRectangle();
        }

        private void btnAbbrechen_Click(object sender, EventArgs e)
        {   
            // Turns off implicit validation, so invalid input in an option page cannot keep focus
            // and block cancelling; the designer also sets CausesValidation to false on this
            // button.
            AutoValidate = AutoValidate.Disable;
            controller.BroadcastButtonAbbrechen(e);
        }

        /// <summary>
        /// Handles events published under this topic; event args that are null are ignored, and the
        /// button keeps its current state.
        /// </summary>
        [EventSubscription("topic://Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.InternalShares.ButtonOkChange")]
        public void ButtonOkChange(Object sender, EnableEventArgs e)
        {
            if (e != null) {
                ButtonOK.Enabled = e.Enable;
            }
        }

        /// <summary>
        /// An dem WorkingUserControl(PrgEinstellungenView),muss ein Formular hängen. Die Eigenschaften AutoSize und AutoSizeMode von dem Panel, welches das UserControl beherbergt, müssen gesetzt werden. Ein Formates mit AutoSize und AutoSizeMode ist nicht ausreichend, da sich das beherbergende Panel auch auf die Größe des Fensters auswirkt.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnParentChanged(EventArgs e)
        {
            base.OnParentChanged(e);
            // Runs on every parent change. It only acts once the view sits in a form; while it is
            // detached or hosted outside a form, nothing is changed.
            if (this.Parent != null && this.ParentForm!=null)
            {
                // A parent that is not a Panel is left alone, but the form settings below are
                // still applied.
                Panel parentPanel = this.Parent as Panel;
                if(parentPanel != null)
                {
                    parentPanel.AutoSize = false;
                    parentPanel.AutoSizeMode = AutoSizeMode.GrowOnly;
                }


                this.ParentForm.AutoSize = false;
                this.ParentForm.AutoSizeMode = AutoSizeMode.GrowOnly;


            }
        }

        /// <summary>
        /// Attached to the layout panel's Paint event in the designer; it does nothing, so the
        /// panel paints only its default appearance.
        /// </summary>
        private void tableLayoutPanelEinstellungen_Paint(object sender, PaintEventArgs e)
        {

        }
    }
}
