/*
 * Implements one row of a filter editor as a user control: the user picks a field in cmbField and
 * an operator in cmbOperator, then enters a von value and, for ranges, a bis value in a plain text
 * box, a date box or a value-list combo box. Every entry goes through data bindings into a
 * DynamicObjectforDatasource that ResetComboBox creates anew, so ResetComboBox must run before the
 * getters and handlers that read it. hideControls picks the active control (actControl) from the
 * field type and actOperator. The FilterCondition getter and setter turn that state into a
 * ReadableFilterEntry and back. Validating handlers and MyValidate check the values, and internal
 * events report error icons and add or remove requests to the containing list.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Reflection;
using System.Windows.Forms;

using Torderel.Framework.Collections;
using Torderel.Framework.Dataelements;
using Torderel.Framework.EventModel;
using Torderel.Framework.FilterModel;
using Torderel.Framework.Messages;
using Torderel.Framework.PresentationModel;
using Torderel.Framework.PresentationModel.Skinning;
using Torderel.Framework.Validation;
using Torderel.Framework.Windows.Controls;
using Torderel.Framework.WorkItemModel;
using Torderel.Irw.Kernel;
using Torderel.Irw.SystemComponents.Common.DataAccessDependent.Interface;
using Torderel.Irw.SystemComponents.StandardUI.Interface;
using Torderel.Irw.SystemComponents.StandardUI.Presentation.Properties;

namespace Torderel.Irw.SystemComponents.StandardUI.Presentation
{
    public partial class FilterListCondition : UserControl, ISupportContextRefresh
    {
        #region fields

        /// <summary>
        /// Key of a project inventory that the constructor creates with one text data element (id
        /// 1, upper case, length 60) when it is missing. resetTextBox and SetDataelements fall back
        /// to that element when a field has no data element of its own.
        /// </summary>
        private const string InternalProjectId = "Torderel.Irw.BusinessComponent.Common.StandardUI.ProjectInventory";
        private readonly IDataelementManager deMgr;
        private readonly IMessageManager mm;
        private readonly ISkinningManager skinMgr;
        private readonly IValidationManager validManager;
        private readonly IValidationMessageMapper vmm;
        /// <summary>
        /// Kept so the FilterCondition setter can restore the add button's visibility and enabled
        /// state after ResetComboBox has disabled it.
        /// </summary>
        private readonly bool showPlusMinusButton;

        /// <summary>
        /// The constructor's WorkItem cast to WorkItemBase. It supplies Context for the converters
        /// and for the date seed in InitializeTxtDate, and it becomes OwnerWorkItem of every bound
        /// control.
        /// </summary>
        private WorkItemBase workItem;
        /// <summary>
        /// The control that holds the von value: txtVon, txtVonDate or cmbVon. Only hideControls
        /// and its helpers set it, and the FilterCondition getter, MyValidate and SetDataBindings
        /// branch on its type or identity. It stays null until hideControls runs with a datasource.
        /// </summary>
        private Control actControl;
        /// <summary>
        /// Static suffix that the FilterCondition getter appends to a non-numeric SearchTo of an
        /// AlphanumericStringSearch field, and that SetFilterConditionTxtVon strips again on
        /// restore. Example: bis "AB" leaves as "AB" followed by 36 'Z' characters and returns as
        /// "AB".
        /// </summary>
        private static string STRINGAPPENDIX = "ZZZZZZZZZZZZZZZZZZZZZZZZZZZZZZZZZZZZ";
        /// <summary>
        /// Current operator. Both constructors and cmbOperator_SelectedItemChanged fall back to an
        /// Equal CompareOperator. Equal (or no name) shows a von/bis pair, other operators show a
        /// single indented box, and Empty/NotEmpty hide actControl.
        /// </summary>
        private IOperator actOperator;
        /// <summary>
        /// Field chosen before the current selection change. cmbField_SelectedItemChanged passes it
        /// to SelectedItemChanged2 before overwriting it.
        /// </summary>
        private IFilterField actualField;
        /// <summary>
        /// Row index supplied by the owner. It is exposed through RowNumber and appended to the
        /// child control names.
        /// </summary>
        private int rowNumber;
        /// <summary>
        /// Copied into cmbField.ReadOnly by the constructor.
        /// </summary>
        private bool editable;
        /// <summary>
        /// When null, txtVon_Validating skips all checks. txtBis_Validating uses it only to decide
        /// whether the disabled error provider should short-circuit.
        /// </summary>
        private readonly string filterName;
        /// <summary>
        /// Highlight colour set in OnEnter and replaced by originBackColor in OnLeave.
        /// </summary>
        private Color selectedBackColor;
        private Color originBackColor;
        /// <summary>
        /// Backing field of MultiChoise. When true, the FilterCondition setter does not raise
        /// SelectedItemChanged.
        /// </summary>
        private bool multiChoise;
        /// <summary>
        /// Binding source for CmbFieldValue, CmbOperatorValue, DynamicValue1 (von), DynamicValue2
        /// (bis) and CmbVonValue. Every ResetComboBox call replaces it, so bindings made before
        /// that call still point at the old instance until SetDataBindings or resetTextBox rebinds
        /// them.
        /// </summary>
        private DynamicObjectforDatasource dynDatasource;
        /// <summary>
        /// Entry last passed to the FilterCondition setter. While it is non-null, OnCreateControl
        /// does not refill the field list.
        /// </summary>
        private ReadableFilterEntry editFilterCondition;
        /// <summary>
        /// Default field list that ResetComboBox loads when it is called with null.
        /// </summary>
        private IList<IFilterField> fieldCollection;
        /// <summary>
        /// Text of DynamicValue1 at the last txtVon_Validated or restore. A bis value equal to it
        /// still counts as one copied from von, so txtVon_Validated may overwrite it and
        /// txtVon_Validating does not report it as smaller than von.
        /// </summary>
        private string oldValue;
        /// <summary>
        /// Created lazily by the first MultiChoise assignment and reused by later ones.
        /// </summary>
        private ExtendedLabel label;
        /// <summary>
        /// When true, ErrorProvider1Enable shows nothing and the bis check returns early. The
        /// DisableErrorProvider setter also clears the icons or re-runs validation.
        /// </summary>
        private bool disableErrorProvider;
        /// <summary>
        /// Result flags shared by the two validating handlers. A handler that passes re-runs the
        /// other one if that side's flag is set. The bounce stops after one round because the
        /// re-run handler finds the first flag already false.
        /// </summary>
        private bool errorVon;
        private bool errorBis;
        #endregion

        /// <summary>
        /// Exposes the current binding source. Note that ResetComboBox and the FilterCondition
        /// setter replace the instance.
        /// </summary>
        public DynamicObjectforDatasource DynDatasource
        {
            get { return dynDatasource; }
            set { dynDatasource = value; }
        }

        /// <summary>
        /// Builds the child controls and the default Equal operator only. workItem, the services
        /// and dynDatasource stay null, so members that use them need the other constructor.
        /// </summary>
        public FilterListCondition()
        {
            InitializeComponent();            
            actOperator = new CompareOperator("Equal", "gleich", false);
        }

        /// <summary>
        /// Fields are assigned before InitializeComponent. The renaming has to follow
        /// InitializeComponent because it appends to the names set there. The closing hideControls
        /// call finds dynDatasource null, so it only hides the date boxes and cmbVon and leaves
        /// txtVon/txtBis showing.
        /// </summary>
        public FilterListCondition(IList<IFilterField> field, WorkItem wi, int rowNumber, bool edita,
                                   string filtername, bool showPlusMinusButtons, int dropDownWidth)
        {
            editable = edita;
            filterName = filtername;
            this.rowNumber = rowNumber;
            InitializeComponent();
            SetControlNameForQuicktest(rowNumber);
            Anchor = AnchorStyles.Left | AnchorStyles.Right;
            fieldCollection = field;
            actOperator = new CompareOperator("Equal", "gleich", false);
            workItem = (WorkItemBase)wi;
            deMgr = wi.Services.Get<IDataelementManager>();
            // The inventory is created only when the data element manager lacks it, so later rows
            // reuse the dummy element that the first row registered.
            if (!deMgr.ContainsProjectInventory(InternalProjectId))
            {
                var inventory = deMgr.AddNewProjectInventory(InternalProjectId);
                var dummyde = inventory.CreateNewDataelement(DataelementTypes.Attribute, 1, 1, "DummyDE");
                dummyde.BusinessDatatype = BusinessDatatypes.Text;
                dummyde.BusinessFormat = BusinessFormats.Grossbuchstaben;
                dummyde.BusinessLength = new BusinessLength(60, null);
                inventory.AddDataelement(dummyde);
            }
            skinMgr = wi.Services.Get<ISkinningManager>();
            validManager = workItem.Services.Get<IValidationManager>();
            mm = workItem.Services.Get<IMessageManager>();
            vmm = workItem.Services.Get<IValidationMessageMapper>();
            // Skins only the direct children; Dispose releases the skin from the same Controls
            // collection.
            foreach (Control control in Controls)
            {
                skinMgr.ApplySkin(control);
            }
            // Operators are shown by DisplayName and identified by Name. resetOperationCmb sets
            // the DisplayMember again after each DataSource assignment.
            cmbOperator.DisplayMember = "DisplayName";
            cmbOperator.ValueMember = "Name";
            cmbField.ReadOnly = editable;
            // Fixed highlight colour; originBackColor captures the designer's transparent
            // BackColor.
            selectedBackColor = Color.FromArgb(180, 220, 105);
            originBackColor = BackColor;
            btnRemove.Visible = btnAdd.Visible = showPlusMinusButtons;
            showPlusMinusButton = showPlusMinusButtons;
            //hide  all Controls
            hideControls();
            // A width of zero or less keeps the drop-down width from InitializeComponent.
            if (dropDownWidth > 0)
            {
                cmbField.DropDownWidth = dropDownWidth;
            }
        }

        /// <summary>
        /// Appends the row number, formatted with the invariant culture, to each input control's
        /// name. For row 3 the names become "txtBis3", "cmbField3" and so on, so every row's
        /// controls have distinct names.
        /// </summary>
        private void SetControlNameForQuicktest(int rowNr)
        {
            txtBis.Name = txtBis.Name + rowNr.ToString(CultureInfo.InvariantCulture);
            txtBisDate.Name = txtBisDate.Name + rowNr.ToString(CultureInfo.InvariantCulture);
            txtVon.Name = txtVon.Name + rowNr.ToString(CultureInfo.InvariantCulture);
            txtVonDate.Name = txtVonDate.Name + rowNr.ToString(CultureInfo.InvariantCulture);
            cmbField.Name = cmbField.Name + rowNr.ToString(CultureInfo.InvariantCulture);
            cmbOperator.Name = cmbOperator.Name + rowNr.ToString(CultureInfo.InvariantCulture);
            cmbVon.Name = cmbVon.Name + rowNr.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// set context date
        /// </summary>
        /// <param name="textBox"></param>
        private void InitializeTxtDate(ExtendedTextBox textBox)
        {
            // Runs only for DateTime boxes. It reads the private instance field "_value" of the
            // inner control's runtime type by reflection. A missing inner control or field ends it
            // silently, and Convert.ToInt32 throws if the stored value is not convertible.
            // Otherwise it writes workItem.Context.WjBegin into that field.
            if (textBox.TextBoxType != ExtendedTextBox.TextBoxTypes.DateTime)
            {
                return;
            }
            var innerTextBox = textBox.InnerControl;
            if (innerTextBox == null)
            {
                return;
            }
            var stateField = innerTextBox.GetType().GetField("_value", BindingFlags.NonPublic | BindingFlags.Instance);
            if (stateField == null)
            {
                return;
            }
            var oldstate = stateField.GetValue(innerTextBox);
            int? value = Convert.ToInt32(oldstate, CultureInfo.InvariantCulture);
            if (!value.HasValue)
            {
                return;
            }
            stateField.SetValue(innerTextBox, workItem.Context.WjBegin);
        }

        #region properties

        /// <summary>
        /// Replaces the list that ResetComboBox(null) loads; the combo box is not refilled until
        /// the next reset.
        /// </summary>
        public IList<IFilterField> FieldCollection
        {
            get { return fieldCollection; }
            set { fieldCollection = value; }
        }

        /// <summary>
        /// this method ist True, if contains more as on condition
        /// </summary>
        internal bool MultiChoise
        {
            get { return multiChoise; }
            // Every assignment, whether true or false, takes cmbField out of cell (0,0), puts the
            // label in its place and enables both buttons. The label is created only on the first
            // assignment.
            set
            {
                multiChoise = value;
                if (label == null)
                {
                    label = new ExtendedLabel {TextAlign = Alignment.MiddleCenter, Text = Resources.FilterListCondition_MultiChoise_oder};
                }
                // select label
                tableLayoutPanel1.Controls.Remove(cmbField);
                tableLayoutPanel1.Controls.Add(label, 0, 0);
                btnAdd.Enabled = true;
                btnRemove.Enabled = true;
            }
        }

        /// <summary>
        /// Read-only; the value is fixed by the constructor.
        /// </summary>
        internal int RowNumber
        {
            get { return rowNumber; }
        }

        /// <summary>
        /// actually IFilterField
        /// </summary>
        public IFilterField ActualField
        {
            // Set by cmbField_SelectedItemChanged and the FilterCondition setter, and cleared by
            // ResetComboBox.
            get { return actualField; }
            set { actualField = value; }
        }

        /// <summary>
        /// this Method selecet an IFilterField, Operator and set an value
        /// </summary>
        public ReadableFilterEntry FilterCondition
        {
            // Returns null until a field is chosen. For text boxes, an empty-text von or bis
            // becomes null, and a null stays null. For the combo box, SearchFrom comes from
            // CmbVonValue and SearchTo is left unset. If actControl is neither type, only the key,
            // operator and field are filled.
            get
            {
                if (dynDatasource.CmbFieldValue == null)
                {
                    return null;
                }
                ReadableFilterEntry entry = new ReadableFilterEntry
                                                {
                                                    DisplaySearchKey = dynDatasource.CmbFieldValue.DisplayName,
                                                    InternalSearchKey = dynDatasource.CmbFieldValue.Name,
                                                    Operator = dynDatasource.CmbOperatorValue,
                                                    Field = dynDatasource.CmbFieldValue
                                                };
                if (actControl is ExtendedTextBox)
                {
                    if (dynDatasource.DynamicValue1 != null && string.IsNullOrEmpty(dynDatasource.DynamicValue1.ToString()))
                    {
                        entry.SearchFrom = null;
                    }
                    else
                    {
                        entry.SearchFrom = dynDatasource.DynamicValue1;
                    }
                    if (dynDatasource.DynamicValue2 != null && string.IsNullOrEmpty(dynDatasource.DynamicValue2.ToString()))
                    {
                        entry.SearchTo = null;
                    }
                    else
                    {
                        entry.SearchTo = dynDatasource.DynamicValue2;
                    }
                    var extField = dynDatasource.CmbFieldValue as IExtendedFilterField;
                    if (extField != null)
                    {
                        if (extField.AlphanumericStringSearch)
                        {
                            // Only non-numeric bis values get the suffix. IsNumericKst returns
                            // false for every field except DeIds 10015 and 1277, so for all other
                            // fields any non-null SearchTo is extended.
                            if (entry.SearchTo != null
                                && !IsNumericKst(extField, entry.SearchTo.ToString()))
                            {
                                entry.SearchTo = entry.SearchTo + STRINGAPPENDIX;
                            }
                        }
                    }
                }
                else if (actControl is ExtendedComboBox)
                {
                    // A null selection is replaced on the control itself by string.Empty;
                    // SearchFrom still comes from the datasource.
                    var comboBox = (ExtendedComboBox)actControl;
                    if (comboBox.SelectedItem == null)
                    {
                        comboBox.SelectedItem = string.Empty;
                    }
                    entry.SearchFrom = dynDatasource.CmbVonValue;
                }
                return entry;
            }
            // The order matters. ResetComboBox builds a fresh datasource and reloads the fields.
            // The change handlers are detached so setting the field and operator programmatically
            // does not reset them. hideControls wipes the values through ResetDyndataSource, so
            // the stored values are written back only after it, according to which input control
            // is visible.
            set
            {
                editFilterCondition = value;
                ResetComboBox(null);
                cmbField.SelectedItemChanged -= cmbField_SelectedItemChanged;
                cmbOperator.SelectedItemChanged -= cmbOperator_SelectedItemChanged;
                cmbField.SelectedItem = editFilterCondition.Field;
                dynDatasource.CmbFieldValue = editFilterCondition.Field;
                actualField = editFilterCondition.Field;
                //add button 
                btnAdd.Visible = showPlusMinusButton;
                btnAdd.Enabled = showPlusMinusButton;
                // ff is null for plain IFilterField entries, which sends the restore paths below
                // to the DisplayName-only bindings.
                var ff = editFilterCondition.Field as IExtendedFilterField;
                IFilterField @field = editFilterCondition.Field;
                // Fills the operators for the field first, because the stored operator can only be
                // selected once it is in the DataSource.
                resetOperationCmb(editFilterCondition.Field);
                cmbOperator.SelectedItem = editFilterCondition.Operator;
                dynDatasource.CmbOperatorValue = editFilterCondition.Operator;
                actOperator = dynDatasource.CmbOperatorValue;
                // Uses the restored actOperator, so the visible boxes match the saved operator,
                // e.g. a single indented box for a non-Equal operator.
                hideControls();
                // Visible reports effective visibility, so these branches only restore values
                // while this row and its parents are shown.
                if (txtVon.Visible)
                {
                    SetFilterConditionTxtVon(ff);
                }
                else if (txtVonDate.Visible)
                {
                    // if dataType is datetime, they must be changed to DateTime-Type.
                    DateTime tmp;
                    // Date values arrive as objects. Text that DateTime.TryParse accepts in the
                    // current culture is stored as a DateTime; anything else is stored unchanged.
                    if (editFilterCondition.SearchFrom != null &&
                        DateTime.TryParse(editFilterCondition.SearchFrom.ToString(), out tmp))
                    {
                        dynDatasource.DynamicValue1 = tmp;
                    }
                    else
                    {
                        dynDatasource.DynamicValue1 = editFilterCondition.SearchFrom;
                    }
                    if (dynDatasource.DynamicValue1 != null)
                    {
                        oldValue = dynDatasource.DynamicValue1.ToString();
                    }
                    if (editFilterCondition.SearchTo != null)
                    {
                        DateTime tmpTo;
                        //if dataType ist datetime, they must be changed to DateTime-Type.
                        if (editFilterCondition.SearchTo != null &&
                            DateTime.TryParse(editFilterCondition.SearchTo.ToString(), out tmpTo))
                        {
                            dynDatasource.DynamicValue2 = tmpTo;
                        }
                        else
                        {
                            dynDatasource.DynamicValue2 = editFilterCondition.SearchTo;
                        }
                    }
                    // Fields with extended metadata get data-element bindings through
                    // SetDataBindings. Plain fields get only the von/bis display names before
                    // binding.
                    if (ff != null)
                    {
                        txtVonDate.OwnerWorkItem = workItem;
                        txtBisDate.OwnerWorkItem = workItem;
                        SetDataBindings();
                    }
                    else
                    {
                        var von = new DisplayNameAttribute("von");
                        var bis = new DisplayNameAttribute("bis");
                        AddAttribute(dynDatasource, "DynamicValue1", von);
                        AddAttribute(dynDatasource, "DynamicValue2", bis);
                        SetDataBindings();
                    }
                }
                else if (cmbVon.Visible)
                {
                    // Reloads the value list before selecting the saved SearchFrom. For a field
                    // with a BusinessNullValue, an empty selection is stored as that null value's
                    // text instead of the blank item.
                    ResetCmbVon(@field);
                    cmbVon.SelectedItem = editFilterCondition.SearchFrom;
                    if (ff != null && ff.BusinessNullValue != null)
                    {
                        if (string.IsNullOrEmpty((string) cmbVon.SelectedItem))
                        {
                            dynDatasource.CmbVonValue = ff.BusinessNullValue.ToString();
                        }
                        else
                        {
                            dynDatasource.CmbVonValue = cmbVon.SelectedItem;
                        }
                    }
                    else
                    {
                        dynDatasource.CmbVonValue = cmbVon.SelectedItem;
                    }
                    actControl = cmbVon;
                }
                // Listeners learn about the restored field unless the row is a MultiChoise row.
                if (actualField != null && SelectedItemChanged != null && !MultiChoise)
                {
                    SelectedItemChanged(this, new DataEventArgs<IFilterField>(actualField));
                }
                // Removing before adding keeps exactly one subscription even if a handler was
                // already attached.
                cmbField.SelectedItemChanged -= cmbField_SelectedItemChanged;
                cmbField.SelectedItemChanged += cmbField_SelectedItemChanged;
                cmbOperator.SelectedItemChanged -= cmbOperator_SelectedItemChanged;
                cmbOperator.SelectedItemChanged += cmbOperator_SelectedItemChanged;
                txtVon.SizeChanged += new EventHandler(txtVon_SizeChanged);
            }
        }

        /// <summary>
        /// True only for DeIds 10015 and 1277 when the text parses as an int. For example "1234"
        /// gives true and "12A" gives false; every other field gives false.
        /// </summary>
        private bool IsNumericKst(IExtendedFilterField extField, string value)
        {
            bool isnumeric = false;
            int number;
            if (extField.DeId != null)
            {
                if (extField.DeId.Value == 10015 || extField.DeId.Value == 1277)
                {
                    isnumeric = int.TryParse(value, out number);
                }
            }
            return isnumeric;
        }

        /// <summary>
        /// Restores text-box values. For fields with a DeId, a non-empty von is converted with
        /// DataelementValueTypeConverter in the current culture. Bis has the appended suffix
        /// removed first and is then converted whenever it is non-null, even when empty.
        /// </summary>
        private void SetFilterConditionTxtVon(IExtendedFilterField f)
        {
            dynDatasource.DynamicValue1 = editFilterCondition.SearchFrom;
            if (dynDatasource.DynamicValue1 != null)
            {
                oldValue = dynDatasource.DynamicValue1.ToString();
            }
            dynDatasource.DynamicValue2 = editFilterCondition.SearchTo;
            if (f != null && f.DeId.HasValue)
            {
                var converter = new DataelementValueTypeConverter();
                var e = new DataelementValueTypeDescriptorContext(null, null, f.GetPropertyDescriptor(), deMgr);
                if (dynDatasource.DynamicValue1 != null &&
                    string.IsNullOrEmpty(dynDatasource.DynamicValue1.ToString()) == false)
                {
                    dynDatasource.DynamicValue1 = converter.ConvertFrom(e, CultureInfo.CurrentCulture,
                                                                        dynDatasource.DynamicValue1);
                }
                if (dynDatasource.DynamicValue2 != null)
                {
                    // Ordinal suffix test. For "AB" plus 36 'Z' characters the length is 38, and
                    // Substring(0, 38 - 36) gives back "AB".
                    if (dynDatasource.DynamicValue2.ToString().EndsWith(STRINGAPPENDIX, StringComparison.Ordinal))
                    {
                        dynDatasource.DynamicValue2 = dynDatasource.DynamicValue2.ToString().Substring(0,
                                                                                                       dynDatasource.
                                                                                                           DynamicValue2.
                                                                                                           ToString().
                                                                                                           Length -
                                                                                                       STRINGAPPENDIX.
                                                                                                           Length);
                    }
                    dynDatasource.DynamicValue2 = converter.ConvertFrom(e, CultureInfo.CurrentCulture,
                                                                        dynDatasource.DynamicValue2);
                }
                txtVon.OwnerWorkItem = workItem;
                txtBis.OwnerWorkItem = workItem;
                SetDataBindings();
            }
            else
            {
                DisplayNameAttribute von = new DisplayNameAttribute("von");
                DisplayNameAttribute bis = new DisplayNameAttribute("bis");
                AddAttribute(dynDatasource, "DynamicValue1", von);
                AddAttribute(dynDatasource, "DynamicValue2", bis);
                SetDataBindings();
            }
        }
        #endregion

        /// <summary>
        /// disable  the ErrorProvider in FilterContainer if editing a Query
        /// </summary>
        public bool DisableErrorProvider
        {
            get { return disableErrorProvider; }
            // True clears both icons. False re-runs the checks for every visible box with fresh
            // CancelEventArgs, in the order txtBis, txtVon, txtBisDate, txtVonDate, so icons
            // return for values that are still invalid.
            set
            {
                disableErrorProvider = value;
                if (disableErrorProvider)
                {
                    errorProvider1.Clear();
                    errorProvider2.Clear();
                }
                else
                {
                    if (txtBis.Visible)
                    {
                        txtBis_Validating(txtBis, new CancelEventArgs());
                    }
                    if (txtVon.Visible)
                    {
                        txtVon_Validating(txtVon, new CancelEventArgs());
                    }
                    if (txtBisDate.Visible)
                    {
                        txtBis_Validating(txtBisDate, new CancelEventArgs());
                    }
                    if (txtVonDate.Visible)
                    {
                        txtVon_Validating(txtVonDate, new CancelEventArgs());
                    }
                }
            }
        }

        #region Controlmethods

        /// <summary>
        /// at first all Controls are hidden
        /// IF the operator "Initial"
        /// ELSE you choose the correct controls
        /// </summary>
        private void hideControls()
        {
            // Without a datasource it only hides the date boxes and cmbVon and leaves actControl
            // as it is. Otherwise it first resets the stored values, clears both icons and raises
            // ErrorProviderOff, so any caller restoring values must write them after this call.
            if (dynDatasource == null)
            {
                txtVonDate.Visible = false;
                txtBisDate.Visible = false;
                cmbVon.Visible = false;
                return;
            }
            IFilterField cmbFieldValue = dynDatasource.CmbFieldValue;
            var ff = cmbFieldValue as IExtendedFilterField;
            ResetDyndataSource(ff);
            errorProvider1.Clear();
            errorProvider2.Clear();

            if (ErrorProviderOff != null)
            {
                ErrorProviderOff(this, EventArgs.Empty);
            }
            //Kapitel wird üner du Suche gesucht (EditFilter)
            if (ff != null && ff.DeId == 30 && ff.DeId != null)
            {
                ff.AlphanumericStringSearch = true;
            }
            if (cmbFieldValue != null)
            {
                // A value list wins over the property type. Otherwise string fields go to
                // HideControlsString unless the DeId is one of the four excluded ones. A null DeId
                // passes every != test, so a string field without a DeId still goes there.
                // Excluded string fields fall through to the generic text branch.
                if (cmbFieldValue.FieldInfo.ValueList.Count > 0)
                {
                    HideControlsComboBox();
                }
                else if (cmbFieldValue.PropertyType == typeof(string)
                         && ff != null
                         && ff.DeId != 10009
                         && ff.DeId != 10015
                         && ff.DeId != 1277
                         && ff.DeId != 10012)
                {
                    HideControlsString(ff);
                }
                else if ((cmbFieldValue.PropertyType == typeof(DateTime) ||
                         cmbFieldValue.PropertyType == typeof(DateTime?)))
                {
                    HideControlsDateTime();
                }
                else
                {
                    txtVonDate.Visible = false;
                    txtBisDate.Visible = false;
                    cmbVon.Visible = false;
                    // Generic text layout. Equal (or no operator) shows the range with captions on
                    // the left at full panel width. Any other operator hides bis and indents von
                    // by 43 pixels with its caption on top. With a 100-pixel panel that is a
                    // 43-pixel margin plus a 57-pixel box.
                    if (actOperator == null || string.IsNullOrEmpty(actOperator.Name) ||
                        actOperator.Name.Equals(CompareOperator.Equal.AsOperator.Name))
                    {
                        txtBis.Visible = true;
                        txtVon.CaptionAlign = CaptionAlignment.Left;
                        txtVon.Margin = new Padding(0);
                        txtVon.Width = flowLayoutPanel1.Width;
                    }
                    else
                    {
                        txtBis.Visible = false;
                        txtVon.CaptionAlign = CaptionAlignment.Top;
                        txtVon.Margin = new Padding(43, 0, 0, 0);
                        txtVon.Width = flowLayoutPanel1.Width - 43;
                    }
                    actControl = txtVon;
                }
            }
            else
            {
                // With no field selected, the row falls back to the Equal-style text range layout.
                actControl = txtVon;
                txtBis.Visible = true;
                txtVonDate.Visible = false;
                txtBisDate.Visible = false;
                cmbVon.Visible = false;
                txtVon.Margin = new Padding(0);
                txtVon.Width = flowLayoutPanel1.Width;
                txtVon.CaptionAlign = CaptionAlignment.Left;
            }
            // Empty and NotEmpty need no value, so the active input is hidden. Every other
            // operator shows it, and this is the only place that makes the chosen control visible.
            if ((actOperator != null && actOperator.Name != null) &&
                (actOperator.Name.Equals(CompareOperator.Empty.AsOperator.Name)
                 || actOperator.Name.Equals(CompareOperator.NotEmpty.AsOperator.Name)))
            {
                actControl.Visible = false;
            }
            else
            {
                actControl.Visible = true;
            }
        }

        /// <summary>
        /// show the controls for a datetime - value
        /// </summary>
        private void HideControlsDateTime()
        {
            // Hides all text inputs except the date pair. txtVonDate itself becomes visible
            // through the final step of hideControls, and the 43-pixel layout rule is the same as
            // for the text boxes.
            actControl = txtVonDate;
            txtBis.Visible = false;
            txtVon.Visible = false;
            cmbVon.Visible = false;
            if (actOperator == null || string.IsNullOrEmpty(actOperator.Name) ||
                actOperator.Name.Equals(CompareOperator.Equal.AsOperator.Name))
            {
                txtBisDate.Visible = true;
                txtVonDate.CaptionAlign = CaptionAlignment.Left;
                txtVonDate.Margin = new Padding(0);
                txtVonDate.Width = flowLayoutPanel1.Width;
            }
            else
            {
                txtBisDate.Visible = false;
                txtVonDate.CaptionAlign = CaptionAlignment.Top;
                txtVonDate.Margin = new Padding(43, 0, 0, 0);
                txtVonDate.Width = flowLayoutPanel1.Width - 43;
            }
        }

        /// <summary>
        /// show the controls for a string - value
        /// </summary>
        private void HideControlsString(IExtendedFilterField ff)
        {
            // String fields get bis only with AlphanumericStringSearch and an Equal (or missing)
            // operator. Without AlphanumericStringSearch there is always a single indented von
            // box, whatever the operator.
            actControl = txtVon;
            txtBis.Visible = false;
            txtVonDate.Visible = false;
            txtBisDate.Visible = false;
            cmbVon.Visible = false;
            if (ff.AlphanumericStringSearch)
            {
                if (actOperator == null || string.IsNullOrEmpty(actOperator.Name) ||
                    actOperator.Name.Equals(CompareOperator.Equal.AsOperator.Name))
                {
                    txtBis.Visible = true;
                    txtVon.CaptionAlign = CaptionAlignment.Left;
                    txtVon.Margin = new Padding(0);
                    txtVon.Width = flowLayoutPanel1.Width;
                }
                else
                {
                    txtVon.CaptionAlign = CaptionAlignment.Top;
                    txtVon.Margin = new Padding(43, 0, 0, 0);
                    txtVon.Width = flowLayoutPanel1.Width - 43;
                }
            }
            else
            {
                txtVon.CaptionAlign = CaptionAlignment.Top;
                txtVon.Margin = new Padding(43, 0, 0, 0);
                txtVon.Width = flowLayoutPanel1.Width - 43;
            }
        }

        /// <summary>
        /// show the controls for a value list
        /// </summary>
        private void HideControlsComboBox()
        {
            // actOperator is read without a null check, so it must be set before this runs.
            // Pattern operators (BeginsWith, Like, EndsWith) need free text, so they get txtVon.
            // Every other operator selects from the list in cmbVon.
            if (actOperator.Name.Equals(CompareOperator.BeginsWith.AsOperator.Name)
                || actOperator.Name.Equals(CompareOperator.Like.AsOperator.Name)
                || actOperator.Name.Equals(CompareOperator.EndsWith.AsOperator.Name))
            {
                actControl = txtVon;
                txtVonDate.Visible = false;
                txtBisDate.Visible = false;
                txtBis.Visible = false;
                cmbVon.Visible = false;
                txtVon.CaptionAlign = CaptionAlignment.Top;
                txtVon.Margin = new Padding(43, 0, 0, 0);
                txtVon.Width = flowLayoutPanel1.Width - 43;
            }
            else
            {
                actControl = cmbVon;
                txtVonDate.Visible = false;
                txtBisDate.Visible = false;
                txtBis.Visible = false;
                txtVon.Visible = false;
            }
        }

        /// <summary>
        /// Set all Attributes from dyndatasource to null 
        /// </summary>
        /// <param name="ff">extended fileld</param>
        private void ResetDyndataSource(IExtendedFilterField ff)
        {
            // Extended fields start von at their BusinessNullValue, which may itself be null; bis
            // and the combo value are always cleared.
            if (ff != null)
            {
                dynDatasource.DynamicValue1 = ff.BusinessNullValue;
                dynDatasource.DynamicValue2 = null;
                dynDatasource.CmbVonValue = null;
            }
            else
            {
                dynDatasource.DynamicValue1 = null;
                dynDatasource.DynamicValue2 = null;
                dynDatasource.CmbVonValue = null;
            }
        }

        /// <summary>
        /// (re)settings for Operator
        /// </summary>
        /// <param name="f"></param>
        private void resetOperationCmb(IFilterField f)
        {
            // Clears first, then loads the field's allowed operators. The field's default operator
            // is applied only when the field has no value list. actOperator is taken from the
            // resulting selection and can be null if nothing is selected. SetDataBindings then
            // runs with whatever actControl is current.
            resetOperationCmb();
            if (f != null)
            {
                cmbOperator.DataSource = f.AllowedCompareOperators.Values;
                cmbOperator.DisplayMember = "DisplayName";
                cmbVon.SelectedItem = null;
                var ff = f as IExtendedFilterField;

                if (ff != null && ff.DefaultOperator != null)
                {
                    if (f.FieldInfo.ValueList.Count == 0)
                    {
                        cmbOperator.SelectedItem = ff.DefaultOperator;
                    }
                }
                actOperator = cmbOperator.SelectedItem as IOperator;

                SetDataBindings();
            }
        }

        /// <summary>
        /// (re)settings for Operator
        /// </summary>
        private void resetOperationCmb()
        {
            // Leaves the operator list empty. cmbOperator_Enter later adds a blank item so index 0
            // exists.
            cmbOperator.DataSource = null;
            cmbOperator.SelectedItem = null;
        }

        #region validating

        /// <summary>
        /// Shared by txtVon and txtVonDate; the TextBoxType picks the matching bis box. Only
        /// errorVon is reset here. Checks run only with a filterName and enabled icons. Conversion
        /// failures flag the side that failed, and the three range checks below run in order, so at
        /// most one of them reports.
        /// </summary>
        private void txtVon_Validating(object sender, CancelEventArgs e)
        {
            var von = sender as ExtendedTextBox;
            ExtendedTextBox bis;
            if (von.TextBoxType == ExtendedTextBox.TextBoxTypes.DateTime)
            {
                bis = txtBisDate;
            }
            else
            {
                bis = txtBis;
            }
            errorVon = false;

            if (filterName != null && !disableErrorProvider)
            {
                IFilterField cmbFieldValue = dynDatasource.CmbFieldValue;
                // Text typed before a field is chosen is flagged on the von side.
                if (cmbFieldValue == null && string.IsNullOrEmpty(von.Text) == false)
                {
                    ErrorProvider1Enable(von, errorProvider1,
                                         Resources.FilterListCondition_txtBis_Validating_Bitte_Suchparameter_einstellen_);
                    errorVon = true;
                }
                else
                {
                    object valueVon = null;
                    object valueBis = null;
                    try
                    {
                        valueVon = ConvertValue(von.Text, cmbFieldValue);
                    }
                    catch
                    {
                        ErrorProvider1Enable(von, errorProvider1,
                                             Resources.FilterListCondition_txtVon_Validating_Der_Wert_ist_nicht_gueltig);
                        errorVon = true;
                    }
                    try
                    {
                        valueBis = ConvertValue(bis.Text, cmbFieldValue);
                    }
                    catch
                    {
                        ErrorProvider1Enable(bis, errorProvider2,
                                             Resources.FilterListCondition_txtVon_Validating_Der_Wert_ist_nicht_gueltig);
                        errorBis = true;
                    }
                    // An out-of-range von blocks the later comparisons. A bis below von counts as
                    // a von error only when bis holds non-empty text different from oldValue.
                    // Otherwise errorVon stays false and the icon CheckBisGreaterVon just set is
                    // cleared below.
                    if (CheckMinMaxValue(von, valueVon))
                    {
                        errorVon = true;
                    }
                    else if (bis.Visible && CheckBisGreaterVon(von, errorProvider1, valueVon, valueBis))
                    {
                        if (dynDatasource.DynamicValue2 != null &&
                            string.IsNullOrEmpty(dynDatasource.DynamicValue2.ToString()) == false &&
                            oldValue != dynDatasource.DynamicValue2.ToString() || !txtBis.Visible &&
                                                                                  !txtBisDate.Visible)
                        {
                            errorVon = true;
                        }
                    }
                    else if (bis.Visible && CheckVonNullBisNotNull(cmbFieldValue, errorProvider1, von, valueVon, valueBis))
                    {
                        errorBis = true;
                    }
                }
            }
            // On success the von icon is cleared. If bis was flagged, bis is re-checked against
            // the now valid von so that a stale bis error can disappear.
            if (!errorVon)
            {
                errorProvider1.Clear();
                if (ErrorProviderOff != null)
                {
                    ErrorProviderOff(this, EventArgs.Empty);
                }
                if (errorBis)
                {
                    txtBis_Validating(bis, new CancelEventArgs(false));
                }
            }
        }

        /// <summary>
        /// With a filterName and icons disabled, it only clears the bis icon. Unlike the von
        /// handler, it runs the checks when filterName is null.
        /// </summary>
        private void txtBis_Validating(object sender, CancelEventArgs e)
        {
            if (filterName != null && disableErrorProvider)
            {
                errorProvider2.Clear();
                if (ErrorProviderOff != null)
                {
                    ErrorProviderOff(this, EventArgs.Empty);
                }
                return;
            }
            // Mirrors the von check from the bis side: min/max on bis, then bis below von, then
            // bis without von. Each of them sets errorBis.
            IFilterField cmbFieldValue = dynDatasource.CmbFieldValue;
            var bis = sender as ExtendedTextBox;
            errorBis = false;
            ExtendedTextBox von;
            if (bis.TextBoxType == ExtendedTextBox.TextBoxTypes.DateTime)
            {
                von = txtVonDate;
            }
            else
            {
                von = txtVon;
            }
            if (cmbFieldValue == null && string.IsNullOrEmpty(bis.Text) == false)
            {
                ErrorProvider1Enable(bis, errorProvider2,
                                     Resources.FilterListCondition_txtBis_Validating_Bitte_Suchparameter_einstellen_);
                errorBis = true;
            }
            else
            {
                object valueVon = null;
                object valueBis = null;
                try
                {
                    valueVon = ConvertValue(von.Text, cmbFieldValue);
                }
                catch
                {
                    ErrorProvider1Enable(von, errorProvider2,
                                         Resources.FilterListCondition_txtVon_Validating_Der_Wert_ist_nicht_gueltig);
                    errorBis = true;
                }
                try
                {
                    valueBis = ConvertValue(bis.Text, cmbFieldValue);
                }
                catch
                {
                    ErrorProvider1Enable(bis, errorProvider1,
                                         Resources.FilterListCondition_txtVon_Validating_Der_Wert_ist_nicht_gueltig);
                    errorBis = true;
                }
                if (CheckMinMaxValue(bis, valueBis))
                {
                    errorBis = true;
                }
                else if (CheckBisGreaterVon(bis, errorProvider2, valueVon, valueBis))
                {
                    errorBis = true;
                }
                else if (CheckVonNullBisNotNull(cmbFieldValue, errorProvider2, bis, valueVon, valueBis))
                {
                    errorBis = true;
                }
            }
            // On success the bis icon is cleared, and a pending von error is re-checked because
            // its cause may have been this bis value.
            if (!errorBis)
            {
                errorProvider2.Clear();
                // Event high
                if (ErrorProviderOff != null)
                {
                    ErrorProviderOff(this, EventArgs.Empty);
                }
                if (errorVon)
                {
                    txtVon_Validating(von, new CancelEventArgs(false));
                }
            }
        }

        /// <summary>
        /// Does nothing while error icons are disabled. Otherwise it places the icon middle-left
        /// with a negative padding equal to the caption padding plus the caption width, which moves
        /// the icon by that many pixels towards the control, over its caption. It then sets the
        /// message and raises ErrorProviderOn.
        /// </summary>
        private void ErrorProvider1Enable(ExtendedTextBox txtBox, ErrorProvider errorProv, string error)
        {
            if (DisableErrorProvider)
            {
                return;
            }
            errorProv.BlinkStyle = ErrorBlinkStyle.NeverBlink;
            errorProv.SetIconAlignment(txtBox, ErrorIconAlignment.MiddleLeft);
            errorProv.SetIconPadding(txtBox, -1 * (txtBox.CaptionPaddingX + txtBox.CalculateCaptionWidth()));
            errorProv.SetError(txtBox, error);
            if (ErrorProviderOn != null)
            {
                ErrorProviderOn(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Empty text gives null. Fields with a DeId and a property descriptor use the special
        /// converters for DeIds 1602 and 10015/1277 and the standard converter for the rest.
        /// Without a descriptor, DeIds 262 and 1602 have their own paths. Everything else uses
        /// Convert.ChangeType to the underlying type in the current culture, so "abc" for an int
        /// field throws, and the callers catch that as an invalid value.
        /// </summary>
        private object ConvertValue(string val, IFilterField f)
        {
            if (string.IsNullOrEmpty(val))
            {
                return null;
            }
            var ff = f as IExtendedFilterField;
            object value;
            if (ff != null && ff.DeId != null && ff.GetPropertyDescriptor() != null)
            {
                if (ff.DeId.Value == 1602)
                {
                    value = NutzungsdauerConverter.ConvertTo(val);
                }
                else if (ff.DeId.Value == 10015 || ff.DeId.Value == 1277)
                {
                    var kst = KostenstelleConverter.IgnoreInvalidKstCharacters(val);
                    value = KostenstelleConverter.TrimKstToDbFormat(kst);
                }
                else
                {
                    var context = new DataelementValueTypeDescriptorContext(null, null,
                                                                            ff.GetPropertyDescriptor(), deMgr);
                    var converter = new StandardTypeConverter(workItem.Context);
                    value = converter.ConvertFrom(context, CultureInfo.CurrentCulture, val);
                }
            }
            else if (ff != null && ff.DeId != null && ff.DeId.Value == 262)
            {
                value = Convert.ToInt32(KontonummerConverter.GetValueFromUI(val), CultureInfo.InvariantCulture);
            }
            else if (ff != null && ff.DeId.HasValue && ff.DeId.Value == 1602)
            {
                value = NutzungsdauerConverter.ConvertTo(val);
            }
            else
            {
                // Nullable.GetUnderlyingType returns null for non-nullable types, so int? converts
                // to int and a plain int stays int.
                value = Convert.ChangeType(val, Nullable.GetUnderlyingType(f.PropertyType) ?? f.PropertyType, CultureInfo.CurrentCulture);
            }

            return value;
        }

        //wenn der bis valueBis mit einem Wert belegt ist muss bei numerischen ein Vonwert eingegeben werden
        private bool CheckVonNullBisNotNull(IFilterField f, ErrorProvider errorProvider, ExtendedTextBox textBox,
                                            object valueVon, object valueBis)
        {
            // Applies only when bis is set and von is missing, on an extended field without a
            // BusinessNullValue whose type derives directly from ValueType. int and DateTime
            // qualify, and so does Nullable<T>, which is a struct. Strings and enums do not,
            // because their base types differ.
            if (valueBis != null && valueVon == null)
            {
                var ff = f as IExtendedFilterField;
                if (ff != null && ff.BusinessNullValue == null && ff.PropertyType.BaseType == typeof(ValueType))
                {
                    ErrorProvider1Enable(textBox, errorProvider,
                                         Resources.FilterListCondition_txtBis_Validating_Der_Von_Wert_muss_auch_ausgefuellt_werden);
                    return true;
                }
            }
            return false;
        }

        //minwert darf nicht grösser sein als maxwert bei zeitstempeln
        private bool CheckBisGreaterVon(ExtendedTextBox textBox, ErrorProvider errorProvider, object valueVon,
                                        object valueBis)
        {
            // Compares only when both values are IComparable. Von 10 with bis 5 gives a negative
            // CompareTo result and reports the error on the given box and provider.
            var von = valueVon as IComparable;
            var bis = valueBis as IComparable;

            if (von != null && bis != null)
            {
                if (bis.CompareTo(von) < 0)
                {
                    ErrorProvider1Enable(textBox, errorProvider,
                                         Resources.FilterListCondition_txtVon_Validating_Der_Von_Wert_ist_groesser_als_der_Bis_Wert);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Checks only when the field defines both MinValue and MaxValue. If the maximum's type
        /// differs from the input's type, both bounds are converted to the input type with the
        /// invariant culture. A failed conversion is rethrown as InvalidCastException, and the
        /// validating handlers do not catch it.
        /// </summary>
        private bool CheckMinMaxValue(ExtendedTextBox textBox, object value)
        {
            bool checkError = false;
            IFilterField filterTmp = dynDatasource.CmbFieldValue;
            if (value != null && filterTmp != null && filterTmp.FieldInfo.MaxValue != null &&
                filterTmp.FieldInfo.MinValue != null)
            {
                object tmpMin = filterTmp.FieldInfo.MinValue;
                object tmpMax = filterTmp.FieldInfo.MaxValue;
                if (!filterTmp.FieldInfo.MaxValue.GetType().Equals(value.GetType()))
                {
                    try
                    {
                        tmpMax = Convert.ChangeType(filterTmp.FieldInfo.MaxValue, value.GetType(),
                                                    CultureInfo.InvariantCulture);
                        tmpMin = Convert.ChangeType(filterTmp.FieldInfo.MinValue, value.GetType(),
                                                    CultureInfo.InvariantCulture);
                    }
                    catch
                    {
                        throw new InvalidCastException("Cannot Cast MaxValue Or MinValue Type to InputType");
                    }
                }
                var maxValue = tmpMax as IComparable;
                var minValue = tmpMin as IComparable;
                var input = value as IComparable;
                // Example: maximum 100 and input 150 gives a negative CompareTo result, and the
                // message gets "100" appended. Both bound messages always go to errorProvider2,
                // whichever box is checked.
                if (maxValue != null && input != null && maxValue.CompareTo(input) < 0)
                {
                    ErrorProvider1Enable(textBox, errorProvider2,
                                         Resources.FilterListCondition_CheckMinMaxValue_Der_Wert_ist_größer_als_der_erlaubt_Maximalwert__ + maxValue);
                    checkError = true;
                }
                else if (minValue != null && input != null && minValue.CompareTo(input) > 0)
                {
                    ErrorProvider1Enable(textBox, errorProvider2,
                                         Resources.FilterListCondition_CheckMinMaxValue_Der_Wert_ist_größer_als_der_erlaubt_Minimalwert__ + minValue);
                    checkError = true;
                }
            }
            return checkError;
        }

        #endregion

        /// <summary>
        /// reset des combox
        /// </summary>
        /// <param name="save">ist gesetzt, wenn die Anzahl der Controls verändert werden soll.</param>
        public void ResetComboBox(IList<IFilterField> save)
        {
            // A null argument reloads fieldCollection. The list always starts with a blank item at
            // index 0, which cmbField_Enter and SetFocus select to mean "no field".
            IList<IFilterField> tmp;
            if (save == null)
            {
                tmp = fieldCollection;
            }
            else
            {
                tmp = save;
            }
            cmbField.Items.Clear();
            cmbField.Items.Add("");
            cmbField.DisplayMember = "DisplayName";
            foreach (IFilterField filterItem in tmp)
            {
                cmbField.Items.Add(filterItem);
            }
            btnAdd.Enabled = false;
            var von = new DisplayNameAttribute("von");
            var bis = new DisplayNameAttribute("bis");
            // A fresh datasource is created here. resetTextBox rebinds only txtVon and txtBis to
            // it, and the date boxes are rebound later by SetDataBindings.
            dynDatasource = new DynamicObjectforDatasource();

            AddAttribute(dynDatasource, "DynamicValue1", von);
            AddAttribute(dynDatasource, "DynamicValue2", bis);
            resetTextBox();
            resetOperationCmb();
            hideControls();
            actualField = null;
        }

        /// <summary>
        /// reset of ComboBox cmbVon. Here you get all possible valuelists of IFilterfield
        /// </summary>
        /// <param name="f"></param>
        public void ResetCmbVon(IFilterField f)
        {
            // Rebuilds the list as a blank item followed by the value-list keys. After Clear
            // nothing is selected, so a field with a BusinessNullValue stores that value's text in
            // CmbVonValue.
            cmbVon.Items.Clear();
            cmbVon.Items.Add("");
            cmbVon.Text = string.Empty;
            if (f != null)
            {
                foreach (string name in f.FieldInfo.ValueList.Keys)
                {
                    cmbVon.Items.Add(name);
                }
                var ff = f as IExtendedFilterField;
                if (ff != null && ff.BusinessNullValue != null)
                {
                    if (string.IsNullOrEmpty((string) cmbVon.SelectedItem))
                    {
                        dynDatasource.CmbVonValue = ff.BusinessNullValue.ToString();
                    }
                }
            }
        }

        /// <summary>
        /// An index past the item count appends. An index equal to the count inserts at the end.
        /// Index 0 inserts before the blank item. Example: with 3 items, index 5 appends and index
        /// 3 inserts as the fourth item.
        /// </summary>
        public void AddIFilterField(IFilterField f, int index)
        {
            if (cmbField.Items.Count < index)
            {
                cmbField.Items.Add(f);
            }
            else
            {
                cmbField.Items.Insert(index, f);
            }
        }

        /// <summary>
        /// Removes by reference from the combo box only; fieldCollection is unchanged.
        /// </summary>
        public void RemoveIFilterField(IFilterField f)
        {
            cmbField.Items.Remove(f);
        }

        /// <summary>
        /// With a field chosen, it focuses txtVon when txtVon is empty or nextEmptyField is false,
        /// and otherwise txtBis under the same rule. If txtVon has no container control it returns
        /// false without trying txtBis. With no field, it focuses cmbField and silently selects the
        /// blank item.
        /// </summary>
        public bool SetFocus(bool nextEmptyField)
        {
            if (actualField != null)
            {
                // first you look for the priority
                //sets control focus to Textbox 1 (num values)
                if (txtVon != null && txtVon.Parent != null)
                {
                    if (string.IsNullOrEmpty(txtVon.Text) || !nextEmptyField)
                    {
                        IContainerControl activeControl = txtVon.Parent.GetContainerControl();
                        if (activeControl == null)
                        {
                            return false;
                        }
                        activeControl.ActiveControl = txtVon;
                        if (txtVon != null)
                        {
                            txtVon.ActiveControl = txtVon.InnerControl;
                        }
                        return true;
                    }
                }
                //sets control focus to Textbox2(num values)
                if (txtBis != null && txtBis.Parent != null)
                {
                    if (string.IsNullOrEmpty(txtBis.Text) || !nextEmptyField)
                    {
                        IContainerControl activeControl = txtBis.Parent.GetContainerControl();
                        if (activeControl != null)
                        {
                            activeControl.ActiveControl = txtBis;
                            if (txtBis != null)
                            {
                                txtBis.ActiveControl = txtBis.InnerControl;
                            }
                            return true;
                        }
                    }
                }
            }
            //sets control focus to the combobox (IField selection)
            else if (cmbField != null && cmbField.Parent != null)
            {
                IContainerControl active = cmbField.Parent.GetContainerControl();
                if (active != null)
                {
                    active.ActiveControl = cmbField;
                    if (cmbField != null)
                    {
                        cmbField.ActiveControl = cmbField.InnerControl;
                    }
                    cmbField.SelectedItemChanged -= cmbField_SelectedItemChanged;
                    cmbField.SelectedIndex = 0;
                    cmbField.SelectedItemChanged += cmbField_SelectedItemChanged;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Validates the combobox and the textboxx... in programmatic way.
        /// If the combobox or the text is un valid, the method give the right exception  with a detailed information back.
        /// </summary>
        /// <param name="errorObj">contains all informations about a specific exception</param>
        /// <returns>true, if success and error Exception is not null, false if error exception is not null</returns>
        public bool MyValidate(out FilterError errorObj)
        {
            // Checks run in stages: missing von values first, then trial conversions for
            // data-element fields, then the end-of-day adjustment for dates, and finally the
            // validation manager. The first failure returns false with a FilterError.
            bool valideResult = true;
            if (actControl is ExtendedComboBox)
            {
                // A value-list row needs a chosen value unless the operator is Empty or NotEmpty.
                if (dynDatasource.CmbVonValue == null || string.IsNullOrEmpty(dynDatasource.CmbVonValue.ToString()))
                {
                    if (!actOperator.Name.Equals(CompareOperator.Empty.AsOperator.Name)
                        && !actOperator.Name.Equals(CompareOperator.NotEmpty.AsOperator.Name))
                    {
                        errorObj = ShowMessage("Fehler bei Filterkondition " + dynDatasource.CmbFieldValue.DisplayName +
                                               " im Wert 'Von'.");
                        return false;
                    }
                }
            }
            else if (actControl is ExtendedTextBox
                     && dynDatasource.DynamicValue2 != null &&
                     !string.IsNullOrEmpty(dynDatasource.DynamicValue2.ToString()))
            {
                if (
                    dynDatasource.DynamicValue1 == null ||
                    string.IsNullOrEmpty(dynDatasource.DynamicValue1.ToString()))
                {
                    errorObj = ShowMessage("Fehler bei Filterkondition " + dynDatasource.CmbFieldValue.DisplayName +
                                           " im Wert 'Von'.");
                    return false;
                }
            }
            else if (!IsTextBoxWithEmptyNullableValue() && actControl is ExtendedTextBox && dynDatasource.CmbFieldValue != null && dynDatasource.CmbFieldValue.PropertyType.BaseType == typeof(ValueType))
            {
                if (
                    dynDatasource.DynamicValue1 == null ||
                    string.IsNullOrEmpty(dynDatasource.DynamicValue1.ToString()))
                {
                    errorObj = ShowMessage("Fehler bei Filterkondition " + dynDatasource.CmbFieldValue.DisplayName +
                                           " im Wert 'Von'.");
                    return false;
                }
            }
            var ff = dynDatasource.CmbFieldValue as IExtendedFilterField;
            if (ff != null && ff.DeId != null && ff.GetPropertyDescriptor() != null)
            {
                // Data-element fields need either a combo value or a non-empty von unless the
                // operator is Empty or NotEmpty. This reads CmbOperatorValue rather than
                // actOperator.
                if (!(dynDatasource.CmbOperatorValue.Name == CompareOperator.Empty.AsOperator.Name || dynDatasource.CmbOperatorValue.Name == CompareOperator.NotEmpty.AsOperator.Name) && dynDatasource.CmbVonValue == null && (dynDatasource.DynamicValue1 == null || string.IsNullOrEmpty(dynDatasource.DynamicValue1.ToString())) )
                {
                    errorObj = ShowMessage("Fehler bei Filterkondition " + dynDatasource.CmbFieldValue.DisplayName +
                                           " im Wert 'Von'.");
                    return false;
                }
            }
            else if (!IsTextBoxWithEmptyNullableValue() && actControl is ExtendedTextBox && dynDatasource.CmbFieldValue != null && dynDatasource.CmbFieldValue.PropertyType.BaseType == typeof(ValueType))
            {
                if (
                    dynDatasource.DynamicValue1 == null ||
                    string.IsNullOrEmpty(dynDatasource.DynamicValue1.ToString()))
                {
                    errorObj = ShowMessage("Fehler bei Filterkondition " + dynDatasource.CmbFieldValue.DisplayName +
                                           " im Wert 'Von'.");
                    return false;
                }
            }
            if (ff != null && ff.DeId != null && ff.GetPropertyDescriptor() != null)
            {
                // The same data-element attribute goes on both properties so that the validation
                // manager below checks von and bis against the field's element.
                var von = new DataelementAttribute(ff.DeId.Value, ff.ProjectInventoryName);
                AddAttribute(dynDatasource, "DynamicValue1", von);
                AddAttribute(dynDatasource, "DynamicValue2", von);

                var context = new DataelementValueTypeDescriptorContext(null, null, ff.GetPropertyDescriptor(), deMgr);
                //Von test convert the value
                try
                {
                    // The conversions are trials: their results are thrown away, and only an
                    // exception marks the value as invalid.
                    ff.TypeConverter.ConvertTo(context, CultureInfo.CurrentCulture, dynDatasource.DynamicValue1,
                                               ff.PropertyType);
                }
                catch
                {
                    errorObj = ShowMessage("Typ-Fehler bei Filterkondition " + dynDatasource.CmbFieldValue.DisplayName +
                                           " im Wert 'Von'. '" + dynDatasource.DynamicValue1 + "' ist kein gültiger Wert");
                    return false;
                }
                //Bis test convert
                try
                {
                    // For value-type fields an empty-string bis becomes null before its trial
                    // conversion.
                    if (dynDatasource.CmbFieldValue.PropertyType.BaseType == typeof (ValueType)
                        && dynDatasource.DynamicValue2 != null && string.IsNullOrEmpty(dynDatasource.DynamicValue2.ToString()))
                    {
                        dynDatasource.DynamicValue2 = null;
                    }
                    ff.TypeConverter.ConvertTo(context, CultureInfo.CurrentCulture, dynDatasource.DynamicValue2,
                                               ff.PropertyType);
                }
                catch
                {
                    errorObj = ShowMessage("Typ-Fehler bei Filterkondition " + dynDatasource.CmbFieldValue.DisplayName +
                                           " im Wert 'Bis'. '" + dynDatasource.DynamicValue2 +
                                           "' ist kein gültiger Wert");
                    return false;
                }
                // This changes the datasource that the FilterCondition getter reads. A DateTime
                // bis moves to 23:59:59 on its day. Without bis, a DateTime von at 08:15 produces
                // a bis at 23:59:59 on the same day, so a single date covers the whole day.
                if (dynDatasource.DynamicValue2 != null && dynDatasource.DynamicValue2 is DateTime)
                {
                    var tmp = (DateTime) dynDatasource.DynamicValue2;
                    dynDatasource.DynamicValue2 = new DateTime(tmp.Year, tmp.Month, tmp.Day, 23, 59, 59);
                }
                else if (dynDatasource.DynamicValue2 == null && dynDatasource.DynamicValue1 != null &&
                         dynDatasource.DynamicValue1 is DateTime)
                {
                    var tmp = (DateTime) dynDatasource.DynamicValue1;
                    dynDatasource.DynamicValue2 = new DateTime(tmp.Year, tmp.Month, tmp.Day, 23, 59, 59);
                }
                //Propertype int oder string und Feldtyp 
                if (dynDatasource.CmbFieldValue != null && dynDatasource.CmbFieldValue.FieldInfo.ValueList.Count == 0
                    && actControl != cmbVon
                    && !actOperator.Name.Equals(CompareOperator.Empty.AsOperator.Name)
                    && !actOperator.Name.Equals(CompareOperator.NotEmpty.AsOperator.Name))
                {
                    // Free-text data-element rows with DeId 10011 or 10009 skip the validation
                    // manager and pass.
                    if (ff.DeId != null && (ff.DeId.Value == 10011 ||
                                            ff.DeId.Value ==
                                            10009))
                    {
                        errorObj = null;
                        return true;
                    }
                    // valideResult is never reset, so the first failing result returns. Results
                    // for DynamicValue1 and CmbVonValue always fail, while DynamicValue2 fails
                    // only when the checked item has text.
                    IValidationResultCollection validErrors = validManager.Validate(dynDatasource);
                    foreach (IValidationResult result in validErrors)
                    {
                        if (result.ValidationItemName.Equals("DynamicValue1"))
                        {
                            valideResult = false;
                        }
                        else if (result.ValidationItemName.Equals("CmbVonValue"))
                        {
                            valideResult = false;
                        }
                        else if (result.ValidationItemName.Equals("DynamicValue2") &&
                                 !string.IsNullOrEmpty(result.ValidationItem.ToString()))
                        {
                            valideResult = false;
                        }
                        if (!valideResult)
                        {
                            errorObj = new FilterError();
                            errorObj.FilterCondition = dynDatasource.CmbFieldValue;
                            errorObj.FilterParam = result.ValidationItemDisplayName;
                            errorObj.MessageObject = vmm.ConvertToMessageObject(result, true, false);
                            return false;
                        }
                    }
                }
            }
            else
                //falsche oder nicht vorhandene Extended-Filter-Properties oder keine defind
            {
                // Extended fields without a data-element descriptor: text rows get trial
                // conversions through ConvertValue, and value-list rows need a combo value.
                var extField = dynDatasource.CmbFieldValue as IExtendedFilterField;

                if (extField != null)
                {
                    if (txtVon.Visible)
                    {
                        try
                        {
                            if (!extField.DeId.HasValue && extField.DeId != 1602)
                            {
                                ConvertValue(dynDatasource.DynamicValue1.ToString(), extField);
                            }
                        }
                        catch
                        {
                            errorObj = ShowMessage("Fehler bei Filterkondition " + dynDatasource.CmbFieldValue.DisplayName +
                                           " im Wert 'Von'.");
                            return false;
                        }
                        if (dynDatasource.DynamicValue2 != null)
                        {
                            try
                            {
                                if (!extField.DeId.HasValue && extField.DeId != 1602)
                                {
                                    ConvertValue(dynDatasource.DynamicValue2.ToString(), extField);
                                }
                            }
                            catch
                            {
                                errorObj = ShowMessage("Fehler bei Filterkondition " +
                                                       dynDatasource.CmbFieldValue.DisplayName + " im Wert 'Von'.");
                                return false;
                            }
                        }
                    }
                    else if (cmbVon.Visible)
                    {
                        if (dynDatasource.CmbVonValue == null)
                        {
                            errorObj = ShowMessage("Fehler bei Filterkondition " + dynDatasource.CmbFieldValue.DisplayName +
                                           " im Wert 'Von'.");
                            return false;
                        }
                    }
                }
            }
            errorObj = null;
            return true;
        }

        /// <summary>
        /// True only for a text input with an Empty or NotEmpty operator (matched by the literal
        /// names) on a Nullable&lt;T&gt; field whose von is empty.
        /// </summary>
        private bool IsTextBoxWithEmptyNullableValue()
        {
            if (actControl is ExtendedTextBox)
            {
                if (actOperator.Name.Equals("Empty") || actOperator.Name.Equals("NotEmpty"))
                {
                    return (dynDatasource.CmbFieldValue != null && IsNullableType(dynDatasource.CmbFieldValue.PropertyType) && IsNullOrEmpty(dynDatasource.DynamicValue1));
                }
            }
            return false;
        }

        private static bool IsNullableType(Type type)
        {
            // Matches only Nullable<T>; int? gives true, while int and string give false.
            return (type.IsGenericType
                         && (type.GetGenericTypeDefinition() == typeof(Nullable<>)));
        }

        private static bool IsNullOrEmpty(object value)
        {
            // Treats null and objects whose text is empty alike.
            return value == null || string.IsNullOrEmpty(value.ToString());
        }

        /// <summary>
        /// FilterParam is always "Von". The message comes from the message manager under id
        /// "10069", with the prompt as its text parameter.
        /// </summary>
        private FilterError ShowMessage(string errorPrompt)
        {
            var errorObj = new FilterError();
            errorObj.FilterCondition = dynDatasource.CmbFieldValue;
            errorObj.FilterParam = "Von";
            IMessageObject resultMessage = mm.GetMessageObject("10069");
            resultMessage.SetTextParams(new object[] {errorPrompt});
            errorObj.MessageObject = resultMessage;
            return errorObj;
        }

        #endregion

        /// <summary>
        /// Runs once the handle exists. The operator combo gets its work item, an untouched row
        /// loads its field list, and both date boxes are seeded from the context.
        /// </summary>
        protected override void OnCreateControl()
        {
            base.OnCreateControl();
            cmbOperator.OwnerWorkItem = workItem;
            if (editFilterCondition == null && cmbField.Items.Count == 0)
            {
                ResetComboBox(null);
            }
            if (editFilterCondition == null && cmbField.Items.Count == 0)
            {
                ResetComboBox(null);
            }
            InitializeTxtDate(txtVonDate);
            InitializeTxtDate(txtBisDate);
        }

        void txtVon_SizeChanged(object sender, EventArgs e)
        {
        }

        #region Events

        /// <summary>
        /// ErrorProviderOn is raised by ErrorProvider1Enable. ErrorProviderOff is raised by
        /// hideControls and by each validating handler that passes.
        /// </summary>
        internal event EventHandler<EventArgs> ErrorProviderOn;
        internal event EventHandler<EventArgs> ErrorProviderOff;
        internal event EventHandler<EventArgs> AddFilterListCondition;
        internal event EventHandler<EventArgs> RemoveFilterListCondition;

        /// <summary>
        /// Highlights the focused row; OnLeave restores the colour captured in the constructor.
        /// </summary>
        protected override void OnEnter(EventArgs e)
        {
            BackColor = selectedBackColor;
            base.OnEnter(e);
        }

        protected override void OnLeave(EventArgs e)
        {
            BackColor = originBackColor;
            base.OnLeave(e);
        }

        /// <summary>
        /// SelectedItemChanged carries the newly chosen field. SelectedItemChanged2 carries the
        /// field that was just replaced.
        /// </summary>
        public event EventHandler<DataEventArgs<IFilterField>> SelectedItemChanged;
        public event EventHandler<DataEventArgs<IFilterField>> SelectedItemChanged2;

        /// <summary>
        /// The blank item casts to null, which clears the operators. resetOperationCmb binds with
        /// the old actControl. hideControls then picks the new one, and the second SetDataBindings
        /// call rebinds to match it.
        /// </summary>
        private void cmbField_SelectedItemChanged(object sender, EventArgs e)
        {
            var field = cmbField.SelectedItem as IFilterField;
            dynDatasource.CmbFieldValue = field;

            var ff = cmbField.SelectedItem as IExtendedFilterField;
            if (ff != null)
            {
                dynDatasource.DynamicValue1 = ff.BusinessNullValue;
            }
            resetOperationCmb(field);
            if (field == null)
            {
                resetOperationCmb();
            }
            hideControls();
            SetDataBindings();
            // btnAdd is enabled only when a non-null field is chosen and a listener is attached.
            if (SelectedItemChanged != null)
            {
                if (field != null)
                {
                    btnAdd.Enabled = true;
                    SelectedItemChanged(this, new DataEventArgs<IFilterField>(field));
                }
            }
            // The previous field is reported whenever the selection changes, including a change to
            // the blank item.
            if (actualField != null && SelectedItemChanged2 != null)
            {
                if (field != actualField)
                {
                    SelectedItemChanged2(this, new DataEventArgs<IFilterField>(actualField));
                }
            }
            actualField = field;
        }

        /// <summary>
        /// Parse handler that SetControlDataBindings attaches to "Text" bindings; it turns typed
        /// text into the stored value. For fields with a DeId, empty text passes through unchanged
        /// and the special DeIds get their own converters. Other fields go through ConvertValue,
        /// and if that throws, e.value keeps the raw text.
        /// </summary>
        private void ExtendedTextBoxDemo_Parse(object sender, ConvertEventArgs e)
        {
            var ff = dynDatasource.CmbFieldValue as IExtendedFilterField;

            if (ff != null && ff.DeId != null)
            {
                if (!string.IsNullOrEmpty(e.Value.ToString()))
                {
                    if (ff.DeId.Value == 262)
                    {
                        //Kontonummer
                        e.Value = Convert.ToInt32(KontonummerConverter.GetValueFromUI(e.Value),
                                                  CultureInfo.InvariantCulture);
                    }
                    else if (ff.DeId.Value == 1602)
                    {
                        e.Value = Convert.ToInt32(NutzungsdauerConverter.ConvertTo(e.Value.ToString()));
                    }
                    else if (ff.DeId.Value == 10015 || ff.DeId.Value == 1277)
                    {
                        string valueString = e.Value.ToString();
                        valueString = KostenstelleConverter.IgnoreInvalidKstCharacters(valueString);
                        e.Value = KostenstelleConverter.TrimKstToDbFormat(valueString);
                    }
                    else
                    {
                        if (ff.GetPropertyDescriptor() != null)
                        {
                            var context = new DataelementValueTypeDescriptorContext(null, null,
                                                                                    ff.GetPropertyDescriptor(), deMgr);
                            var converter = new StandardTypeConverter(workItem.Context);
                            e.Value = converter.ConvertFrom(context, CultureInfo.CurrentCulture, e.Value);
                        }
                    }
                }
            }
            else
            {
                var field = dynDatasource.CmbFieldValue;
                try
                {
                    e.Value = ConvertValue(e.Value.ToString(), field);
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Format handler that turns stored values into display text. Empty values pass through.
        /// Data-element fields use the special converters, except DeId 262, which is left as
        /// stored. Fields without a descriptor get Nutzungsdauer formatting for DeId 1602, and
        /// exact DateTime properties get the current culture's short date.
        /// </summary>
        private void FilterListCondition_Format(object sender, ConvertEventArgs e)
        {
            // Bemerkungen: Sonderegelungen für den Datentyp durchsetzen, da die trygetValue Methode versagt folg. Fehlermeldung
            //siehe FKB Q-Nr.:187804. u. 190305.
            if (e.Value != null && !string.IsNullOrEmpty(e.Value.ToString()))
            {
                var ff = dynDatasource.CmbFieldValue as IExtendedFilterField;
                if ((ff != null && ff.GetPropertyDescriptor() != null))
                {
                    if (ff.DeId != null && ff.DeId.Value == 1602)
                    {
                        // The cast requires the stored value to be an int, as
                        // ExtendedTextBoxDemo_Parse produces for this DeId.
                        e.Value = NutzungsdauerConverter.ConvertFrom((int) e.Value);
                    }
                    else if (ff.DeId != null && (ff.DeId.Value == 10015 || ff.DeId.Value == 1277))
                    {
                        var valueString = e.Value.ToString();
                        valueString = KostenstelleConverter.IgnoreInvalidKstCharacters(valueString);
                        e.Value = KostenstelleConverter.TrimKstToDbFormat(valueString);
                    }
                    else if (ff.DeId.Value != 262)
                    {
                        var context = new DataelementValueTypeDescriptorContext(null, null,
                                                                                ff.GetPropertyDescriptor(), deMgr);
                        var converter = new StandardTypeConverter(workItem.Context);

                        e.Value = converter.ConvertTo(context, CultureInfo.CurrentCulture, e.Value, e.DesiredType);
                    }
                }
                else
                {
                    if (ff != null && ff.DeId != null && ff.DeId.Value == 1602)
                    {
                        e.Value = NutzungsdauerConverter.ConvertFrom(Convert.ToInt32(e.Value));
                        return;
                    }

                    var filtertmp = dynDatasource.CmbFieldValue;

                    if (filtertmp != null && (filtertmp.PropertyType == typeof(DateTime)))
                    {
                        DateTime tmp;
                        if (DateTime.TryParse(e.Value.ToString(), out tmp))
                        {
                            e.Value = tmp.ToShortDateString();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Rebinds according to actControl. Fields with a DeId get data-element bindings for the
        /// text or date pair, or a reloaded value list. Other text rows get their display names
        /// back, lose any DataelementAttribute, and receive plain "Text" bindings. Value-list rows
        /// are reloaded.
        /// </summary>
        private void SetDataBindings()
        {
            IFilterField cmbFieldValue = dynDatasource.CmbFieldValue;
            var ff = dynDatasource.CmbFieldValue as IExtendedFilterField;
            if (ff != null && ff.DeId != null)
            {
                if (actControl == txtVon)
                {
                    System.Windows.Forms.Binding von = SetDataelements("von", "DynamicValue1", ff);
                    SetControlDataBindings(this.txtVon, von);
                    System.Windows.Forms.Binding bis = SetDataelements("bis", "DynamicValue2", ff);
                    SetControlDataBindings(this.txtBis, bis);
                }
                else if (actControl == txtVonDate)
                {
                    if (ff != null)
                    {
                        System.Windows.Forms.Binding von = SetDataelements("von", "DynamicValue1", ff);
                        SetControlDataBindings(this.txtVonDate, von);
                        System.Windows.Forms.Binding bis = SetDataelements("bis", "DynamicValue2", ff);
                        SetControlDataBindings(this.txtBisDate, bis);
                    }
                }
                else if (actControl == cmbVon)
                {
                    if (ff != null && ff.FieldInfo != null && ff.FieldInfo.ValueList.Count > 0)
                    {
                        ResetCmbVon(ff);
                    }
                }
            }
            else
            {
                if (actControl == cmbVon)
                {
                    if ((cmbFieldValue != null && cmbFieldValue.FieldInfo != null) &&
                        cmbFieldValue.FieldInfo.ValueList.Count > 0)
                    {
                        ResetCmbVon(cmbFieldValue);
                    }
                }
                else
                {
                    var von = new DisplayNameAttribute("von");
                    var bis = new DisplayNameAttribute("bis");
                    AddAttribute(dynDatasource, "DynamicValue1", von);
                    AddAttribute(dynDatasource, "DynamicValue2", bis);
                    // The removal runs after the DisplayName additions and strips only
                    // DataelementAttribute instances, so the "von"/"bis" captions stay.
                    RemoveDataelementAttribute(dynDatasource, "DynamicValue1");
                    RemoveDataelementAttribute(dynDatasource, "DynamicValue2");
                    if (actControl == txtVon)
                    {
                        var vontext = new Binding("Text", dynDatasource, "DynamicValue1");
                        resetTextBox(txtVon);
                        var bistext = new Binding("Text", dynDatasource, "DynamicValue2");
                        resetTextBox(txtBis);
                        SetControlDataBindings(txtVon, vontext);
                        SetControlDataBindings(txtBis, bistext);
                    }
                    else if (actControl == txtVonDate)
                    {
                        var vondatetxt = new Binding("Text", dynDatasource, "DynamicValue1");
                        var bisdatetxt = new Binding("Text", dynDatasource, "DynamicValue2");
                        SetControlDataBindings(txtVonDate, vondatetxt);
                        SetControlDataBindings(txtBisDate, bisdatetxt);
                    }
                }
            }
        }

        /// <summary>
        /// A null box is ignored; otherwise the box goes back to plain text formatting.
        /// </summary>
        private static void resetTextBox(ExtendedTextBox textBox)
        {
            if (textBox == null)
            {
                return;
            }
            textBox.TorderelFormatType = FormatType.Text;
        }

        /// <summary>
        /// Replaces every binding on the control. The "Text" binding then has the control's own
        /// parse and format handlers swapped for this class's handlers, so all conversions go
        /// through ExtendedTextBoxDemo_Parse and FilterListCondition_Format.
        /// </summary>
        private void SetControlDataBindings(MetaDataControlBase control, Binding bind)
        {
            control.OwnerWorkItem = workItem;
            control.DataBindings.Clear();
            if (bind != null)
            {
                control.DataBindings.Add(bind);
            }
            if (control.DataBindings["Text"] != null)
            {
                control.DataBindings["Text"].Parse -= control.ParseConversionEventHandler;
                control.DataBindings["Text"].Parse += ExtendedTextBoxDemo_Parse;
                control.DataBindings["Text"].Format -= control.FormatConversionEventHandler;
                control.DataBindings["Text"].Format += FilterListCondition_Format;
            }
        }

        /// <summary>
        /// Binds txtVon and txtBis to the new datasource using the dummy data element 1 of the
        /// internal inventory. These bindings keep the controls' own parse and format handlers.
        /// </summary>
        private void resetTextBox()
        {
            txtVon.DataBindings.Clear();
            var von = new DataelementAttribute(1, InternalProjectId);
            AddAttribute(dynDatasource, "DynamicValue1", von);
            var vontext = new Binding("Text", dynDatasource, "DynamicValue1");
            txtVon.DataBindings.Add(vontext);
            txtBis.DataBindings.Clear();
            von = new DataelementAttribute(1, InternalProjectId);
            AddAttribute(dynDatasource, "DynamicValue2", von);
            vontext = new Binding("Text", dynDatasource, "DynamicValue2");
            txtBis.DataBindings.Add(vontext);
        }

        /// <summary>
        /// True once a datasource exists and a field is chosen.
        /// </summary>
        public bool Selected()
        {
            if (dynDatasource != null && dynDatasource.CmbFieldValue != null)
            {
                return true;
            }
            return false;
        }


        #region PropertyDescriptor-AttributeManipulation

        /// <summary>
        /// Adds an attribute to the specified propertyName
        /// on value
        /// </summary>
        /// <param name="value">The target object</param>
        /// <param name="propertyName">The target property name</param>
        /// <param name="newAttribute">The new attribute to
        /// add</param>
        private static void AddAttribute(object value, string propertyName, Attribute newAttribute)
        {
            // noCustomTypeDesc is true, so only the type's reflected descriptors are changed.
            // Their non-public AttributeArray property is overwritten.
            // AttributeCollection.FromExisting puts the new attribute in place of one with the
            // same type id, so a second DisplayNameAttribute replaces the first.
            PropertyDescriptorCollection props = TypeDescriptor.GetProperties(value, true);
            foreach (PropertyDescriptor prop in props)
            {
                if (prop.Name == propertyName)
                {
                    Type type = prop.GetType();
                    PropertyInfo pi = type.GetProperty("AttributeArray",
                                                       BindingFlags.Instance | BindingFlags.NonPublic);
                    // if we are directly able to access the property
                    if ((pi != null) && (pi.CanWrite))
                    {
                        AttributeCollection attributes =
                            AttributeCollection.FromExisting(prop.Attributes, newAttribute);
                        Attribute[] newAttributes = new Attribute[attributes.Count];
                        attributes.CopyTo(newAttributes, 0);
                        pi.SetValue(prop, newAttributes, null);
                    }
                }
            }
        }

        /// <summary>
        /// Removes the attributes from the specified property.
        /// </summary>
        /// <param name="value">The target object</param>
        /// <param name="propertyName">The target property</param>
        private static void RemoveDataelementAttribute(object value, string propertyName)
        {
            // Same reflection approach as AddAttribute, but it keeps only attributes that are not
            // DataelementAttribute and stops after the first property with that name.
            PropertyDescriptorCollection props = TypeDescriptor.GetProperties(value, true);
            foreach (PropertyDescriptor prop in props)
            {
                if (prop.Name == propertyName)
                {
                    IList<Attribute> newAttribs = new List<Attribute>();
                    Type type = prop.GetType();
                    PropertyInfo pi = type.GetProperty("AttributeArray",
                                                       BindingFlags.Instance | BindingFlags.NonPublic);
                    // if we are directly able to access the property
                    if ((pi == null) || (!pi.CanWrite))
                    {
                        break;
                    }
                    foreach (object val in prop.Attributes)
                    {
                        if (!(val is DataelementAttribute))
                        {
                            newAttribs.Add((Attribute) val);
                        }
                    }
                    Attribute[] attribs = new Attribute[newAttribs.Count];
                    newAttribs.CopyTo(attribs, 0);
                    pi.SetValue(prop, attribs, null);
                    break;
                }
            }
        }

        /// <summary>
        /// Uses the field's own data element, with ValidationNullable set, when the field's project
        /// inventory exists and contains that DeId. Otherwise it falls back to the dummy element. A
        /// field with a descriptor and a TypeConverter also replaces all datasource extenders with
        /// one built from that converter.
        /// </summary>
        private Binding SetDataelements(string displayName, string propertyName, IExtendedFilterField f)
        {
            DataelementAttribute de;
            DisplayNameAttribute dom;
            bool dienste = false;
            if (deMgr.ContainsProjectInventory(f.ProjectInventoryName))
            {
                IProjectInventory proInventory = deMgr.GetProjectInventory(f.ProjectInventoryName);
                if (f.DeId != null)
                {
                    if (proInventory.ContainsDataelement(f.DeId.Value))
                    {
                        dienste = true;
                    }
                }
            }
            if (f.DeId != null && dienste != false)
            {
                de = new DataelementAttribute(f.DeId.Value, f.ProjectInventoryName);
                de.ValidationNullable = true;
                dom = new DisplayNameAttribute(displayName);
            }
            else
            {
                de = new DataelementAttribute(1, InternalProjectId);
                dom = new DisplayNameAttribute(displayName);
            }
            AddAttribute(dynDatasource, propertyName, de);
            AddAttribute(dynDatasource, propertyName, dom);
            var context = workItem.Context;
            if (f.GetPropertyDescriptor() != null && f.TypeConverter != null)
            {
                var dataelementValueTypeDescriptorContext = new DataelementValueTypeDescriptorContext(null, null,
                                                                                                      f.
                                                                                                          GetPropertyDescriptor(),
                                                                                                      deMgr);
                var extender = TypeConvToExtender.ConvertTo(f.TypeConverter, dataelementValueTypeDescriptorContext);

                dynDatasource.RemoveAllExtenders();
                dynDatasource.AddExtender(extender);
            }


            return new Binding("Text", dynDatasource, propertyName);
        }

        #endregion

        /// <summary>
        /// clientsizechange on controls
        /// </summary>
        private void flowLayoutPanel1_ClientSizeChanged(object sender, EventArgs e)
        {
            // Keeps the 43-pixel rule: top-caption text boxes get the panel width minus their
            // 43-pixel indent, and other controls, including cmbVon, get the full width.
            foreach (Control control in flowLayoutPanel1.Controls)
            {
                var extended = control as ExtendedTextBox;
                if (extended != null)
                {
                    if (extended.CaptionAlign == CaptionAlignment.Top)
                    {
                        control.Width = flowLayoutPanel1.Width - 43;
                    }
                    else
                    {
                        control.Width = flowLayoutPanel1.Width;
                    }
                }
                else
                {
                    control.Width = flowLayoutPanel1.Width;
                }
            }
        }

        /// <summary>
        /// A null selection, such as the blank item from cmbOperator_Enter, falls back to Equal.
        /// ResetCmbVon may set CmbVonValue, but hideControls then resets all stored values, so
        /// changing the operator clears what was entered.
        /// </summary>
        private void cmbOperator_SelectedItemChanged(object sender, EventArgs e)
        {
            dynDatasource.CmbOperatorValue = cmbOperator.SelectedItem as IOperator;
            actOperator = dynDatasource.CmbOperatorValue;
            if (actOperator == null)
            {
                actOperator = new CompareOperator("Equal", "gleich", false);
            }
            ResetCmbVon(dynDatasource.CmbFieldValue);
            hideControls();
        }

        /// <summary>
        /// Mirrors the logic in ResetCmbVon: a blank selection on a field with a BusinessNullValue
        /// is stored as that value's text, and any other selection is stored as is.
        /// </summary>
        private void cmbVon_SelectedItemChanged(object sender, EventArgs e)
        {
            var ff = cmbField.SelectedItem as IExtendedFilterField;
            if (ff != null && ff.BusinessNullValue != null)
            {
                if (string.IsNullOrEmpty((string)cmbVon.SelectedItem))
                {
                    dynDatasource.CmbVonValue = ff.BusinessNullValue.ToString();
                }
                else
                {
                    dynDatasource.CmbVonValue = cmbVon.SelectedItem;
                }
            }
            else
            {
                dynDatasource.CmbVonValue = cmbVon.SelectedItem;
            }
        }

        /// <summary>
        /// Stretches both bis boxes to the panel width; they have no indented layout.
        /// </summary>
        private void flowLayoutPanel2_ClientSizeChanged(object sender, EventArgs e)
        {
            foreach (Control control in flowLayoutPanel2.Controls)
            {
                control.Width = flowLayoutPanel2.Width;
            }
        }

        /// <summary>
        /// Selects the blank item when nothing is selected. The handler is detached so that this
        /// does not count as a field change.
        /// </summary>
        private void cmbField_Enter(object sender, EventArgs e)
        {
            if (cmbField.SelectedIndex == -1)
            {
                cmbField.SelectedItemChanged -= cmbField_SelectedItemChanged;
                cmbField.SelectedIndex = 0;
                cmbField.SelectedItemChanged += cmbField_SelectedItemChanged;
            }
        }

        /// <summary>
        /// Before a field is chosen the operator list is empty, so a blank item is added to give
        /// the silent selection of index 0 something to select.
        /// </summary>
        private void cmbOperator_Enter(object sender, EventArgs e)
        {
            if (cmbOperator.SelectedIndex == -1)
            {
                if (cmbOperator.Items.Count == 0)
                {
                    cmbOperator.DataSource = null;
                    cmbOperator.Items.Add("");
                }
                cmbOperator.SelectedItemChanged -= cmbOperator_SelectedItemChanged;
                cmbOperator.SelectedIndex = 0;
                cmbOperator.SelectedItemChanged += cmbOperator_SelectedItemChanged;
            }
        }

        /// <summary>
        /// Same silent blank selection for the value list.
        /// </summary>
        private void cmbVon_Enter(object sender, EventArgs e)
        {
            if (cmbVon.SelectedIndex == -1)
            {
                cmbVon.SelectedItemChanged -= cmbVon_SelectedItemChanged;
                cmbVon.SelectedIndex = 0;
                cmbVon.SelectedItemChanged += cmbVon_SelectedItemChanged;
            }
        }

        #endregion

        /// <summary>
        /// Clears both date boxes and seeds them again from the changed context.
        /// </summary>
        public void RefreshBecauseOfContextChanged(ContextChangeInfo contextChangeInfo)
        {
            txtVonDate.ResetText();
            txtBisDate.ResetText();
            InitializeTxtDate(txtVonDate);
            InitializeTxtDate(txtBisDate);
        }

        /// <summary>
        /// btnAdd raises AddFilterListCondition and btnRemove raises RemoveFilterListCondition; the
        /// owning list acts on them.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            if (AddFilterListCondition != null)
            {
                AddFilterListCondition(this, EventArgs.Empty);
            }
        }

        private void button2_Click(object sender, EventArgs e)
        {
            if (RemoveFilterListCondition != null)
            {
                RemoveFilterListCondition(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Ob ein bis-Textfeld sichtbar ist und wenn ja ob dieser einen Wert hat. Wenn das so ist und Wert unverändert wird bei
        /// leaveVonFeld der Inhalt des bis-Textfeldes zurückgesetzt.
        /// </summary>
        private void txtVon_Validated(object sender, EventArgs e)
        {
            // Copies von into bis when no bis box is visible, bis is empty, or bis still equals
            // the previous von. Example: von "5" with empty bis sets bis to "5". Changing von to
            // "7" then moves bis to "7", but a bis typed as "9" stays.
            if ((!txtBis.Visible && !txtBisDate.Visible) || (dynDatasource.DynamicValue2 == null || string.IsNullOrEmpty(dynDatasource.DynamicValue2.ToString()) || (oldValue == dynDatasource.DynamicValue2.ToString())))
            {
                dynDatasource.DynamicValue2 = dynDatasource.DynamicValue1;
            }
            if (dynDatasource.DynamicValue1 != null)
            {
                oldValue = dynDatasource.DynamicValue1.ToString();
            }
        }
    }
}
