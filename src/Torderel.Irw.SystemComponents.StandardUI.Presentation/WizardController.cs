/*
 * Holds the wizard's settings and button states as properties bound to named state keys, and
 * publishes the wizard's user actions as event topics with global scope. Changes to a chosen set
 * of state keys arrive in OnStateChanged on the user-interface thread. There each new value is
 * cast and assigned to the matching property, and most of those setters then raise PropertyChanged
 * so listeners can refresh. The On... methods carry data the other way: each raises its published
 * event only when at least one handler is attached. Dispose detaches several handler lists and
 * releases the step dictionary before the base controller's own disposal runs.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;

using Torderel.Framework;
using Torderel.Framework.EventModel;
using Torderel.Framework.StateModel;
using Torderel.Irw.Kernel;
using Torderel.Irw.SystemComponents.StandardUI.Interface;
using Torderel.Irw.SystemComponents.StandardUI.InternalShares;

namespace Torderel.Irw.SystemComponents.StandardUI.Presentation
{
  /// <summary>
  /// Steuerungsklasse des Wizards.
  /// </summary>
  public class WizardController : ControllerBase
  {
    /// <summary>
    /// Raised by OnStepSelected with the presentation key of the chosen step as event data, under
    /// the topic string shown and with global publication scope.
    /// </summary>
    [EventPublication("topic://Torderel.Irw.BusinessComponents.Common.Common.InternalShares.Wizard.StepSelected", PublicationScope.Global)]
    public event EventHandler<DataEventArgs<string>> StepSelected;

    /// <summary>
    /// Raised only through the internal OnStepValidating, so code outside this assembly cannot
    /// trigger it through this controller.
    /// </summary>
    [EventPublication("topic://Torderel.Irw.BusinessComponents.Common.Common.InternalShares.Wizard.StepValidating", PublicationScope.Global)]
    public event EventHandler<StepCancelEventArgs> StepValidating;

    /// <summary>
    /// Raised by OnCanceled with EventArgs.Empty and no payload.
    /// </summary>
    [EventPublication("topic://Torderel.Irw.BusinessComponents.Common.Common.InternalShares.Wizard.WizardCanceled", PublicationScope.Global)]
    public event EventHandler WizardCanceled;

    [EventPublication("topic://Torderel.Irw.BusinessComponents.Common.Common.InternalShares.Wizard.WizardFinished", PublicationScope.Global)]
    public event EventHandler WizardFinished;

    [EventPublication("topic://Torderel.Irw.BusinessComponents.Common.Common.InternalShares.Wizard.WizardSaved", PublicationScope.Global)]
    public event EventHandler WizardSaved;

    /// <summary>
    /// Raised by OnUserButtonClicked; the user button's enabled state is kept in EnableUserButton.
    /// </summary>
    [EventPublication("topic://Torderel.Irw.BusinessComponents.Common.Common.InternalShares.Wizard.WizardUserButtonClicked", PublicationScope.Global)]
    public event EventHandler WizardUserButtonClicked;

    /// <summary>
    /// Raised by OnCheckBoxCloseCheckedChanged with the checkbox state wrapped in
    /// DataEventArgs&lt;bool&gt;.
    /// </summary>
    [EventPublication("topic://Torderel.Irw.BusinessComponents.Common.Common.InternalShares.Wizard.CheckBoxCloseCheckedChanged", PublicationScope.Global)]
    public event EventHandler<DataEventArgs<bool>> CheckBoxCloseCheckedChanged;

    [EventPublication("topic://Torderel.Irw.BusinessComponents.Common.Common.InternalShares.Wizard.WizardOnLoaded", PublicationScope.Global)]
    public event EventHandler WizardOnLoaded;

    /// <summary>
    /// Raised by the internal OnWizardDropDownButtonClicked with the clicked entry's key string as
    /// data.
    /// </summary>
    [EventPublication("topic://Torderel.Irw.BusinessComponents.Common.Common.InternalShares.Wizard.WizardDropDownButtonClicked", PublicationScope.Global)]
    public event EventHandler<DataEventArgs<string>> WizardDropDownButtonClicked;

    /// <summary>
    /// Plain .NET event with no topic attribute. The property names it reports are the fixed
    /// strings in the setters, which start with a different prefix than the state keys, so
    /// listeners must compare against those exact strings.
    /// </summary>
    public event PropertyChangedEventHandler PropertyChanged;

    /// <summary>
    /// Dispose all resources held by this object.
    /// </summary>
    /// <param name="disposing"></param>
    protected override void Dispose(bool disposing)
    {
      // The IsDisposed check skips the cleanup when the object already reports itself disposed.
      // When disposing is false, nothing in this block runs and only the base disposal happens.
      if (disposing && !IsDisposed)
      {
        // Assigning null removes every subscriber of these four events and of PropertyChanged. The
        // matching On... methods then find no handler and do nothing.
        StepSelected = null;
        WizardCanceled = null;
        WizardFinished = null;
        WizardSaved = null;
        PropertyChanged = null;
        // Drops only this controller's reference; the dictionary and its IWizardStep entries are
        // neither cleared nor disposed here.
        stepDictionary = null;
      }
      // Called on both paths so the base controller's disposal always runs.
      base.Dispose(disposing);
    }

    /// <summary>
    /// Dieses Feld wird zum Durchreichen an die MessageBox Factory benotigt, darüber erfolgt die Konfiguration
    /// der BRAVO-Hilfe. Diese muss im WizardView konfiguriert werden.
    /// </summary>
    [State("Torderel.Irw.BusinessComponents.Common.Common.InternalShares.Wizard.HelpConfigurationExtension")]
    public string HelpConfigurationExtension { get; set; }

    /// <summary>
    /// Property Dictionary.
    /// </summary>
    [State("Torderel.Irw.BusinessComponents.Common.Common.InternalShares.Wizard.StepDictionaryData")]
    public Dictionary<string, IWizardStep> StepDictionary
    {
      get
      {
        return stepDictionary;
      }
      set
      {
        // Stores the given dictionary reference as is and raises no PropertyChanged; the separate
        // ChangeStepDictionary flag is the property that notifies.
        stepDictionary = value;
      }
    }

    /// <summary>
    /// Property Change Dictionary.
    /// </summary>
    [State("Torderel.Irw.BusinessComponents.Common.Common.InternalShares.Wizard.ChangeStepDictionaryData")]
    public bool ChangeStepDictionary
    {
      get
      {
        return changestepDictionary;
      }
      set
      {
        // Notifies on every assignment, even when the value is unchanged. Setting true twice
        // raises PropertyChanged twice.
        changestepDictionary = value;
        if (PropertyChanged != null)
        {
          PropertyChanged(this, new PropertyChangedEventArgs("Torderel.Irw.SystemComponentsImportExport.Presentation.ChangeStepDictionaryData"));
        }
      }
    }

    /// <summary>
    /// Property Modal
    /// </summary>
    [State("Torderel.Irw.BusinessComponents.Common.Common.InternalShares.Wizard.WizardShowModal")]
    public bool Modal{get; private set;}

    /// <summary>
    /// Property Topmost.
    /// </summary>
    [State("Torderel.Irw.BusinessComponents.Common.Common.InternalShares.Wizard.WizardTopmost")]
    public bool Topmost { get; private set; }

    /// <summary>
    /// Property
    /// </summary>
    [State("Torderel.Irw.BusinessComponents.Common.Common.InternalShares.Wizard.WizardFreezeCurrentStep")]
    public bool FreezeCurrentStep
    {
      get
      {
        return freezeCurrentStep;
      }
      set
      {
        // Same pattern as ChangeStepDictionary: store the value, then raise PropertyChanged with
        // the fixed name string if a handler is attached.
        freezeCurrentStep = value;
        if (PropertyChanged != null)
        {
          PropertyChanged(this, new PropertyChangedEventArgs("Torderel.Irw.SystemComponentsImportExport.Presentation.WizardFreezeCurrentStep"));
        }
      }
    }

    /// <summary>
    /// Property
    /// </summary>
    [State("Torderel.Irw.BusinessComponents.Common.Common.InternalShares.Wizard.WizardSelectStep")]
    public string SelectStep
    {
      get
      {
        return selectStep;
      }
      set
      {
        // Accepts null. OnStateChanged passes a null new value through unchanged, because a
        // reference cast of null does not throw.
        selectStep = value;
        if (PropertyChanged != null)
        {
          PropertyChanged(this, new PropertyChangedEventArgs("Torderel.Irw.SystemComponentsImportExport.Presentation.WizardSelectStep"));
        }
      }
    }

    /// <summary>
    /// Property
    /// </summary>
    [State("Torderel.Irw.BusinessComponents.Common.Common.InternalShares.Wizard.WizardBeginUpdate")]
    public bool BeginUpdate
    {
      get
      {
        return beginUpdate;
      }
      set
      {
        // Notifies on every assignment, so setting true and then false produces two notifications
        // that listeners can pair up.
        beginUpdate = value;
        if (PropertyChanged != null)
        {
          PropertyChanged(this, new PropertyChangedEventArgs("Torderel.Irw.SystemComponentsImportExport.Presentation.WizardBeginUpdate"));
        }
      }
    }

    /// <summary>
    /// Property
    /// </summary>
    [State("Torderel.Irw.BusinessComponents.Common.Common.InternalShares.Wizard.BiggestSizeSmartPart")]
    public Size BiggestSmartPartSize
    {
      get
      {
        return biggestSmartPartSize;
      }
      set
      {
        // Size is a struct, so the value is copied in. No notification is raised, so later changes
        // reach listeners only when they read the property again.
        biggestSmartPartSize = value;
      }
    }

    /// <summary>
    /// Property
    /// </summary>
    [State("Torderel.Irw.BusinessComponents.Common.Common.InternalShares.Wizard.SaveButtonPresentationKey")]
    public string WizardSaveButtonPresentationKey
    {
      get
      {
        return wizardSaveButtonPresentationKey;
      }
      set
      {
        // Plain storage without notification. Like the other key properties, it is read rather
        // than observed.
        wizardSaveButtonPresentationKey = value;
      }
    }

    /// <summary>
    /// Property
    /// </summary>
    [State("Torderel.Irw.BusinessComponents.Common.Common.InternalShares.Wizard.SaveButtonPresentationResourceDataKey")]
    public string WizardSaveButtonPresentationResourceDataKey
    {
      get
      {
        return wizardSaveButtonPresentationResourceDataKey;
      }
      set
      {
        wizardSaveButtonPresentationResourceDataKey = value;
      }
    }

    /// <summary>
    /// Property
    /// </summary>
    [State("Torderel.Irw.BusinessComponents.Common.Common.InternalShares.Wizard.UserButtonPresentationKey")]
    public string WizardUserButtonPresentationKey { get; private set; }

    /// <summary>
    /// Property
    /// </summary>
    [State("Torderel.Irw.BusinessComponents.Common.Common.InternalShares.Wizard.UserButtonPresentationResourceDataKey")]
    public string WizardUserButtonPresentationResourceDataKey { get; private set; }

    /// <summary>
    /// Property
    /// </summary>
    [State("Torderel.Irw.BusinessComponents.Common.Common.InternalShares.Wizard.WizardPresentationKey")]
    public string WizardPresentationKey
    {
      get
      {
        return wizardPresentationKey;
      }
      set
      {
        wizardPresentationKey = value;
      }
    }

    /// <summary>
    /// Property
    /// </summary>
    [State("Torderel.Irw.BusinessComponents.Common.Common.InternalShares.Wizard.WizardPresentationResourceDataKey")]
    public string WizardPresentationResourceDataKey
    {
      get
      {
        return wizardPresentationResourceDataKey;
      }
      set
      {
        wizardPresentationResourceDataKey = value;
      }
    }

    /// <summary>
    /// Property
    /// </summary>
    [State("Torderel.Irw.BusinessComponents.Common.Common.InternalShares.Wizard.EnableMainActionButton")]
    public bool EnableMainActionButton
    {
      get
      {
        return enableMainActionButton;
      }
      set
      {
        // Unlike WindowTitle, this setter has no equality check, so repeated equal values still
        // notify.
        enableMainActionButton = value;
        if (PropertyChanged != null)
        {
          PropertyChanged(this, new PropertyChangedEventArgs("Torderel.Irw.SystemComponentsImportExport.Presentation.EnableMainActionButton"));
        }
      }
    }

    /// <summary>
    /// Enables or disabled DropDownButton.
    /// </summary>
    [State("Torderel.Irw.BusinessComponents.Common.Common.InternalShares.Wizard.EnableDropDownButton")]
    public bool EnableDropDownButton
    {
      get
      {
        return enableDropDownButton;
      }
      set
      {
        // The backing field starts as true, so the drop-down button is enabled until a false value
        // is assigned.
        enableDropDownButton = value;
        if (PropertyChanged != null)
        {
          PropertyChanged(this, new PropertyChangedEventArgs("Torderel.Irw.SystemComponentsImportExport.Presentation.EnableDropDownButton"));
        }
      }
    }

    /// <summary>
    /// Property
    /// </summary>
    [State("Torderel.Irw.BusinessComponents.Common.Common.InternalShares.Wizard.EnableSaveButton")]
    public bool EnableSaveButton
    {
      get
      {
        return enableSaveButton;
      }
      set
      {
        // Reached from OnStateChanged when the EnableSaveButton state key changes; the
        // notification then comes on the user-interface thread.
        enableSaveButton = value;
        if (PropertyChanged != null)
        {
          PropertyChanged(this, new PropertyChangedEventArgs("Torderel.Irw.SystemComponentsImportExport.Presentation.EnableSaveButton"));
        }
      }
    }

    /// <summary>
    /// Property
    /// </summary>
    [State("Torderel.Irw.BusinessComponents.Common.Common.InternalShares.Wizard.EnableUserButton")]
    public bool EnableUserButton
    {
      get
      {
        return enableUserButton;
      }
      // Private setter: from outside, the value changes only through the EnableUserButton state
      // key handled in OnStateChanged.
      private set
      {
        enableUserButton = value;
        if (PropertyChanged != null)
        {
          PropertyChanged(this, new PropertyChangedEventArgs("Torderel.Irw.SystemComponentsImportExport.Presentation.EnableUserButton"));
        }
      }
    }

    /// <summary>
    /// Property
    /// </summary>
    [State("Torderel.Irw.BusinessComponents.Common.Common.InternalShares.Wizard.WindowTitle")]
    public string WindowTitle
    {
      get
      {
        return windowTitle;
      }
      set
      {
        // The only setter here with an equality check. Assigning "Import" twice notifies once, and
        // going from the initial null to "Import" notifies because the values differ.
        if (windowTitle != value)
        {
          windowTitle = value;
          if (PropertyChanged != null)
          {
            // Raised only after the field has changed, so a handler that reads WindowTitle sees
            // the new title.
            PropertyChanged(this, new PropertyChangedEventArgs("Torderel.Irw.SystemComponentsImportExport.Presentation.WindowTitle"));
          }
        }
      }
    }

    /// <summary>
    /// Der PresentationKey des Hintergrundbilds, das im Seitenkopf angezeigt wird.
    /// </summary>
    [State("Torderel.Irw.BusinessComponents.Common.Common.InternalShares.Wizard.BackgroundImagePresentationKey")]
    public string BackgroundImagePresentationKey { get { return this.backgroundImagePresentationKey; } set { this.backgroundImagePresentationKey = value; } }

    /// <summary>
    /// The PresentationKey of the first DropDownButton button that is displayed in the dropdown menu.
    /// </summary>
    [State("Torderel.Irw.BusinessComponents.Common.Common.InternalShares.Wizard.DropdownButtonDrop1PresentationKey")]
    public string DropDownButtonDrop1PresentationKey { get { return this.dropdownButtonDrop1PresentationKey; } set { this.dropdownButtonDrop1PresentationKey = value; } }

    /// <summary>
    /// The PresentationKey of the second DropDownButton button that is displayed in the dropdown menu.
    /// </summary>
    [State("Torderel.Irw.BusinessComponents.Common.Common.InternalShares.Wizard.DropdownButtonDrop2PresentationKey")]
    public string DropDownButtonDrop2PresentationKey { get { return this.dropdownButtonDrop2PresentationKey; } set { this.dropdownButtonDrop2PresentationKey = value; } }

    /// <summary>
    /// The PresentationKey of the last DropDownButton button that is displayed in the dropdown menu.
    /// </summary>
    [State("Torderel.Irw.BusinessComponents.Common.Common.InternalShares.Wizard.DropdownButtonDrop3PresentationKey")]
    public string DropDownButtonDrop3PresentationKey { get { return this.dropdownButtonDrop3PresentationKey; } set { this.dropdownButtonDrop3PresentationKey = value; } }

    /// <summary>
    /// The ResourceDataKey of the first DropDownButton button that is displayed in the dropdown menu.
    /// </summary>
    [State("Torderel.Irw.BusinessComponents.Common.Common.InternalShares.Wizard.DropdownButtonDrop1ResourceDataKey")]
    public string DropDownButtonDrop1ResourceDataKey { get { return this.dropdownButtonDrop1ResourceDataKey; } set { this.dropdownButtonDrop1ResourceDataKey = value; } }

    /// <summary>
    /// The ResourceDataKey of the second DropDownButton button that is displayed in the dropdown menu.
    /// </summary>
    [State("Torderel.Irw.BusinessComponents.Common.Common.InternalShares.Wizard.DropdownButtonDrop2ResourceDataKey")]
    public string DropDownButtonDrop2ResourceDataKey { get { return this.dropdownButtonDrop2ResourceDataKey; } set { this.dropdownButtonDrop2ResourceDataKey = value; } }

    /// <summary>
    /// The ResourceDataKey of the last DropDownButton button that is displayed in the dropdown menu.
    /// </summary>
    [State("Torderel.Irw.BusinessComponents.Common.Common.InternalShares.Wizard.DropdownButtonDrop3ResourceDataKey")]
    public string DropDownButtonDrop3ResourceDataKey { get { return this.dropdownButtonDrop3ResourceDataKey; } set { this.dropdownButtonDrop3ResourceDataKey = value; } }

    /// <summary>
    /// Der ResourceDataKey des Hintergrundbilds, das im Seitenkopf angezeigt wird.
    /// </summary>
    [State("Torderel.Irw.BusinessComponents.Common.Common.InternalShares.Wizard.BackgroundImagePresentationResourceDataKey")]
    public string BackgroundImagePresentationResourceDataKey { get { return this.backgroundImagePresentationResourceDataKey; } set { this.backgroundImagePresentationResourceDataKey = value; } }

    /// <summary>
    /// Der PresentationKey des Help-Buttons im Navigationsbereich W1.
    /// </summary>
    [State("Torderel.Irw.BusinessComponents.Common.Common.InternalShares.Wizard.HelpButtonPresentationKey")]
    public string HelpButtonPresentationKey { get { return this.helpButtonPresentationKey; } set { this.helpButtonPresentationKey = value; } }

    /// <summary>
    /// Der ResourceDataKey des Help-Buttons im Navigationsbereich W1.
    /// </summary>
    [State("Torderel.Irw.BusinessComponents.Common.Common.InternalShares.Wizard.HelpButtonPresentationResourceDataKey")]
    public string HelpButtonPresentationResourceDataKey { get { return this.helpButtonPresentationResourceDataKey; } set { this.helpButtonPresentationResourceDataKey = value; } }

    /// <summary>
    /// Der PresentationKey des Abbrechen-Buttons im Navigationsbereich W1.
    /// </summary>
    [State("Torderel.Irw.BusinessComponents.Common.Common.InternalShares.Wizard.CancelButtonPresentationKey")]
    public string CancelButtonPresentationKey { get { return this.cancelButtonPresentationKey; } set { this.cancelButtonPresentationKey = value; } }

    /// <summary>
    /// Der ResourceDataKey des Abbrechen-Buttons im Navigationsbereich W1.
    /// </summary>
    [State("Torderel.Irw.BusinessComponents.Common.Common.InternalShares.Wizard.CancelButtonPresentationResourceDataKey")]
    public string CancelButtonPresentationResourceDataKey { get { return this.cancelButtonPresentationResourceDataKey; } set { this.cancelButtonPresentationResourceDataKey = value; } }

    /// <summary>
    /// Der PresentationKey des Zurück-Buttons im Navigationsbereich W1.
    /// </summary>
    [State("Torderel.Irw.BusinessComponents.Common.Common.InternalShares.Wizard.BackButtonPresentationKey")]
    public string BackButtonPresentationKey { get { return this.backButtonPresentationKey; } set { this.backButtonPresentationKey = value; } }

    /// <summary>
    /// Der ResourceDataKey des Zurück-Buttons im Navigationsbereich W1.
    /// </summary>
    [State("Torderel.Irw.BusinessComponents.Common.Common.InternalShares.Wizard.BackButtonPresentationResourceDataKey")]
    public string BackButtonPresentationResourceDataKey { get { return this.backButtonPresentationResourceDataKey; } set { this.backButtonPresentationResourceDataKey = value; } }

    /// <summary>
    /// Der PresentationKey des Weiter-Buttons im Navigationsbereich W1.
    /// </summary>
    [State("Torderel.Irw.BusinessComponents.Common.Common.InternalShares.Wizard.NextButtonPresentationKey")]
    public string NextButtonPresentationKey { get { return this.nextButtonPresentationKey; } set { this.nextButtonPresentationKey = value; } }

    /// <summary>
    /// Der ResourceDataKey des Weiter-Buttons im Navigationsbereich W1.
    /// </summary>
    [State("Torderel.Irw.BusinessComponents.Common.Common.InternalShares.Wizard.NextButtonPresentationResourceDataKey")]
    public string NextButtonPresentationResourceDataKey { get { return this.nextButtonPresentationResourceDataKey; } set { this.nextButtonPresentationResourceDataKey = value; } }

    /// <summary>
    /// Der PresentationKey des Fertigstellen-Buttons im Navigationsbereich W1.
    /// </summary>
    [State("Torderel.Irw.BusinessComponents.Common.Common.InternalShares.Wizard.FinishButtonPresentationKey")]
    public string FinishButtonPresentationKey { get { return this.finishButtonPresentationKey; } set { this.finishButtonPresentationKey = value; } }

    /// <summary>
    /// Der ResourceDataKey des Fertigstellen-Buttons im Navigationsbereich W1.
    /// </summary>
    [State("Torderel.Irw.BusinessComponents.Common.Common.InternalShares.Wizard.FinishButtonPresentationResourceDataKey")]
    public string FinishButtonPresentationResourceDataKey { get { return this.finishButtonPresentationResourceDataKey; } set { this.finishButtonPresentationResourceDataKey = value; } }

    /// <summary>
    /// Der PresentationKey der Checkbox unter der letzten Seite.
    /// </summary>
    [State("Torderel.Irw.BusinessComponents.Common.Common.InternalShares.Wizard.CheckBoxPresentationKey")]
    public string CheckBoxPresentationKey { get { return this.checkBoxPresentationKey; } set { this.checkBoxPresentationKey = value; } }

    /// <summary>
    /// Der ResourceDataKey der Checkbox unter der letzten Seite.
    /// </summary>
    [State("Torderel.Irw.BusinessComponents.Common.Common.InternalShares.Wizard.CheckBoxPresentationResourceDataKey")]
    public string CheckBoxPresentationResourceDataKey {get {return checkBoxPresentationResourceDataKey; } set {checkBoxPresentationResourceDataKey = value; } }

    /// <summary>
    /// Default ist false. True wenn Beschreibungstext einer Seite mehrere Zeilen sind.
    /// </summary>
    [State("Torderel.Irw.BusinessComponents.Common.Common.InternalShares.Wizard.StepTextMoreLines")]
    public bool StepTextMoreLines{ get; set; }

    /// <summary>
    /// Die ViewNameExtension ist für die Wizard-Übergabe erforderlich.
    /// </summary>
    [State("Torderel.Irw.SystemComponents.StandardUI.Wizard.ViewNameExtension")]
    public string ViewNameExtension { get; set; }

    /// <summary>
    /// Kann der Trennstrich zwischen der StepView und den SmartParts verschoben werden,
    /// wird hier die Trennstrich-Position gespeichert.
    /// </summary>
    [State("Torderel.Irw.BusinessComponents.Common.Common.InternalShares.Wizard.SplitterDistance")]
    public int SplitterDistance { get; set; }

    /// <summary>
    /// Höhe des ebenfalls aufklappbaren StepInfoPanel.
    /// </summary>
    [State("Torderel.Irw.BusinessComponents.Common.Common.InternalShares.Wizard.HeightStepInfo")]
    public int HeightStepInfo { get; set; }

    /// <summary>
    /// Zu aktivierende Seite, XSLT mit StepKeys befüllbar.
    /// </summary>
    [State("Torderel.Irw.BusinessComponents.Common.Common.InternalShares.Wizard.StepToActivate")]
    public int StepToActivate { get; set; }

    /// <summary>
    /// Property.
    /// </summary>
    [State("Torderel.Irw.BusinessComponents.Common.Common.InternalShares.Wizard.WizardSelectionMode")]
    public WizardSelectionMode WizardSelectionMode
    {
      get
      {
        return wizardSelectionMode;
      }
      // Stored without PropertyChanged, even though OnStateChanged assigns it from the
      // WizardSelectionMode state key.
      set
      {
        wizardSelectionMode = value;
      }
    }

    /// <summary>
    /// Property.
    /// </summary>
    [State("Torderel.Irw.BusinessComponents.Common.Common.InternalShares.Wizard.WizardStepVisibility")]
    public KeyValuePair<int, bool> WizardStepVisibility
    {
      get
      {
        return wizardStepVisibility;
      }
      set
      {
        // A new pair replaces the previous one as a whole. Assigning (2, false) and then (3, true)
        // leaves only (3, true), and each assignment notifies once.
        wizardStepVisibility = value;
        if (PropertyChanged != null)
        {
          PropertyChanged(this, new PropertyChangedEventArgs("Torderel.Irw.SystemComponentsImportExport.Presentation.WizardStepVisibility"));
        }
      }
    }

    /// <summary>
    /// Property.
    /// </summary>
    [State("Torderel.Irw.BusinessComponents.Common.Common.InternalShares.Wizard.WizardStyle")]
    public WizardStyle Style
    {
      get
      {
        return style;
      }
      set
      {
        // Plain storage with no notification and no state-change case in OnStateChanged.
        style = value;
      }
    }

    /// <summary>
    /// Property AllowMinimize.
    /// </summary>
    [State("Torderel.Irw.BusinessComponents.Common.Common.InternalShares.Wizard.WizardAllowMinimize")]
    public bool AllowMinimize { get; private set; }

    /// <summary>
    /// True, wenn die Seite nicht bewegt (gewechselt) werden kann und ein Wechsel für den User nicht sichtbar ist.
    /// Erste Anforderung ist, dass nach AsV die Wizard-Seite nicht wechselt.
    /// </summary>
    [State("Torderel.Irw.BusinessComponents.Common.Common.InternalShares.Wizard.WizardSkipCurrentStepValidation")]
    public bool WizardSkipCurrentStepValidation { get; set; }

    /// <summary>
    /// Every StepValidating handler receives the same StepCancelEventArgs instance. The caller can
    /// therefore read, after this returns, whatever the handlers set on it. With no subscriber, the
    /// args come back untouched.
    /// </summary>
    internal void OnStepValidating(StepCancelEventArgs e)
    {
      if (StepValidating != null)
      {
        StepValidating(this, e);
      }
    }

    /// <summary>
    /// State change implementation.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    [StateChanged("Torderel.Irw.BusinessComponents.Common.Common.InternalShares.Wizard.ChangeStepDictionaryData", ThreadOption.UserInterface)]
    [StateChanged("Torderel.Irw.BusinessComponents.Common.Common.InternalShares.Wizard.EnableMainActionButton", ThreadOption.UserInterface)]
    [StateChanged("Torderel.Irw.BusinessComponents.Common.Common.InternalShares.Wizard.EnableDropDownButton", ThreadOption.UserInterface)]
    [StateChanged("Torderel.Irw.BusinessComponents.Common.Common.InternalShares.Wizard.WindowTitle", ThreadOption.UserInterface)]
    [StateChanged("Torderel.Irw.BusinessComponents.Common.Common.InternalShares.Wizard.StepToActivate", ThreadOption.UserInterface)]
    [StateChanged("Torderel.Irw.BusinessComponents.Common.Common.InternalShares.Wizard.WizardStepVisibility", ThreadOption.UserInterface)]
    [StateChanged("Torderel.Irw.BusinessComponents.Common.Common.InternalShares.Wizard.WizardFreezeCurrentStep", ThreadOption.UserInterface)]
    [StateChanged("Torderel.Irw.BusinessComponents.Common.Common.InternalShares.Wizard.WizardSelectStep", ThreadOption.UserInterface)]
    [StateChanged("Torderel.Irw.BusinessComponents.Common.Common.InternalShares.Wizard.EnableUserButton", ThreadOption.UserInterface)]
    [StateChanged("Torderel.Irw.BusinessComponents.Common.Common.InternalShares.Wizard.EnableSaveButton", ThreadOption.UserInterface)]
    [StateChanged("Torderel.Irw.BusinessComponents.Common.Common.InternalShares.Wizard.WizardBeginUpdate", ThreadOption.UserInterface)]
    [StateChanged("Torderel.Irw.BusinessComponents.Common.Common.InternalShares.Wizard.WizardSkipCurrentStepValidation", ThreadOption.UserInterface)]
    [StateChanged("Torderel.Irw.BusinessComponents.Common.Common.InternalShares.Wizard.WizardSelectionMode", ThreadOption.UserInterface)]
    public void OnStateChanged(object sender, StateChangedEventArgs e)
    {
      // Because of the UserInterface thread option, this runs on the user-interface thread, and so
      // does every PropertyChanged raised by the setters below. Each case casts e.NewValue to the
      // property type. Unboxing null or a value of another type throws, and WindowTitle's ToString
      // call throws on null. Keys without a case leave the controller unchanged.
      switch (e.Key)
      {
        case "Torderel.Irw.BusinessComponents.Common.Common.InternalShares.Wizard.EnableDropDownButton":
          // Assigning through the property rather than the field is what raises PropertyChanged
          // with the property's fixed name.
          this.EnableDropDownButton = (bool)e.NewValue;
          break;
        case "Torderel.Irw.BusinessComponents.Common.Common.InternalShares.Wizard.EnableMainActionButton":
          this.EnableMainActionButton = (bool)e.NewValue;
          break;
        case "Torderel.Irw.BusinessComponents.Common.Common.InternalShares.Wizard.EnableSaveButton":
          this.EnableSaveButton = (bool)e.NewValue;
          break;
        case "Torderel.Irw.BusinessComponents.Common.Common.InternalShares.Wizard.EnableUserButton":
          // This case is the only route into the private EnableUserButton setter shown here.
          this.EnableUserButton = (bool)e.NewValue;
          break;
        case "Torderel.Irw.BusinessComponents.Common.Common.InternalShares.Wizard.WindowTitle":
          // ToString accepts any non-null type, so a new value of 5 becomes the title "5". The
          // equality check in the setter then decides whether anyone is notified.
          this.WindowTitle = e.NewValue.ToString();
          break;
        case "Torderel.Irw.BusinessComponents.Common.Common.InternalShares.Wizard.ChangeStepDictionaryData":
          this.ChangeStepDictionary = (bool)e.NewValue;
          break;
        case "Torderel.Irw.BusinessComponents.Common.Common.InternalShares.Wizard.StepToActivate":
          // StepToActivate is an auto-property, so this assignment raises no PropertyChanged,
          // unlike most cases in this switch.
          this.StepToActivate = (int)e.NewValue;
          break;
        case "Torderel.Irw.BusinessComponents.Common.Common.InternalShares.Wizard.WizardStepVisibility":
          // The boxed value must be exactly a KeyValuePair<int, bool>. A pair with other type
          // arguments fails the unboxing cast.
          this.WizardStepVisibility = (KeyValuePair<int, bool>)e.NewValue;
          break;
        case "Torderel.Irw.BusinessComponents.Common.Common.InternalShares.Wizard.WizardFreezeCurrentStep":
          this.FreezeCurrentStep = (bool)e.NewValue;
          break;
        case "Torderel.Irw.BusinessComponents.Common.Common.InternalShares.Wizard.WizardSelectStep":
          // A null new value is stored as null and still raises PropertyChanged.
          this.SelectStep = (string)e.NewValue;
          break;
        case "Torderel.Irw.BusinessComponents.Common.Common.InternalShares.Wizard.WizardBeginUpdate":
          this.BeginUpdate = (bool)e.NewValue;
          break;
        case "Torderel.Irw.BusinessComponents.Common.Common.InternalShares.Wizard.WizardSkipCurrentStepValidation":
          // Auto-property with no notification; listeners see the new value only by reading it.
          this.WizardSkipCurrentStepValidation = (bool)e.NewValue;
          break;
        case "Torderel.Irw.BusinessComponents.Common.Common.InternalShares.Wizard.WizardSelectionMode":
          // The value is unboxed to the enum type and stored without notification.
          this.WizardSelectionMode = (WizardSelectionMode)e.NewValue;
          break;
      }
    }

    /// <summary>
    /// Passes the step's presentation key through unchanged, including null or an empty string, and
    /// does nothing when no handler is attached.
    /// </summary>
    public void OnStepSelected(string presentationKeyStep)
    {
      if (StepSelected != null)
      {
        StepSelected(this, new DataEventArgs<string>(presentationKeyStep));
      }
    }
    /// <summary>
    /// No payload is sent; subscribers learn of completion only from the topic.
    /// </summary>
    public void OnFinished()
    {
      if (WizardFinished != null)
      {
        WizardFinished(this, EventArgs.Empty);
      }
    }

    /// <summary>
    /// Raised with EventArgs.Empty; any data to save has to be read from elsewhere by the
    /// subscribers.
    /// </summary>
    public void OnSaved()
    {
      if (WizardSaved != null)
      {
        WizardSaved(this, EventArgs.Empty);
      }
    }

    /// <summary>
    /// Raised whenever a caller invokes it; this method does not check EnableUserButton.
    /// </summary>
    public void OnUserButtonClicked()
    {
      if (WizardUserButtonClicked != null)
      {
        WizardUserButtonClicked(this, EventArgs.Empty);
      }
    }

    /// <summary>
    /// Forwards the checkbox state as DataEventArgs&lt;bool&gt;: true when checked, false when
    /// cleared.
    /// </summary>
    public void OnCheckBoxCloseCheckedChanged(bool isChecked)
    {
      if (CheckBoxCloseCheckedChanged != null)
      {
        CheckBoxCloseCheckedChanged(this, new DataEventArgs<bool>(isChecked));
      }
    }

    /// <summary>
    /// No null check beyond the handler list, so calls after Dispose do nothing because the list
    /// was cleared.
    /// </summary>
    public void OnCanceled()
    {
      if (WizardCanceled != null)
      {
        WizardCanceled(this, EventArgs.Empty);
      }
    }

    /// <summary>
    /// Internal, so only code in this assembly can signal that the wizard has loaded.
    /// </summary>
    internal void OnWizardOnLoaded()
    {
      if (WizardOnLoaded != null)
      {
        WizardOnLoaded(this, EventArgs.Empty);
      }
    }

    /// <summary>
    /// Subscribers receive the key string exactly as passed in and can tell drop-down entries apart
    /// only by it.
    /// </summary>
    internal void OnWizardDropDownButtonClicked(string dropDownResourceKey)
    {
      if (WizardDropDownButtonClicked != null)
      {
        WizardDropDownButtonClicked(this, new DataEventArgs<string>(dropDownResourceKey));
      }
    }

    // Created Identifiers
    private string backButtonPresentationKey = string.Empty;
    /// <summary>
    /// These key fields start as string.Empty, so their properties return an empty string rather
    /// than null until a value is assigned.
    /// </summary>
    private string backButtonPresentationResourceDataKey = string.Empty;
    private string backgroundImagePresentationKey = string.Empty;
    private string backgroundImagePresentationResourceDataKey = string.Empty;
    private string cancelButtonPresentationKey = string.Empty;
    private string cancelButtonPresentationResourceDataKey = string.Empty;
    private string checkBoxPresentationKey = string.Empty;
    private string checkBoxPresentationResourceDataKey = string.Empty;
    private string dropdownButtonDrop1PresentationKey = string.Empty;
    private string dropdownButtonDrop1ResourceDataKey = string.Empty;
    private string dropdownButtonDrop2PresentationKey = string.Empty;
    private string dropdownButtonDrop2ResourceDataKey = string.Empty;
    private string dropdownButtonDrop3PresentationKey = string.Empty;
    private string dropdownButtonDrop3ResourceDataKey = string.Empty;
    private string finishButtonPresentationKey = string.Empty;
    private string finishButtonPresentationResourceDataKey = string.Empty;
    private string helpButtonPresentationKey = string.Empty;
    private string helpButtonPresentationResourceDataKey = string.Empty;
    private string nextButtonPresentationKey = string.Empty;
    private string nextButtonPresentationResourceDataKey = string.Empty;
    private string wizardPresentationKey = string.Empty;
    private string wizardPresentationResourceDataKey = string.Empty;
    private string wizardSaveButtonPresentationKey = string.Empty;
    private string wizardSaveButtonPresentationResourceDataKey = string.Empty;

    // Non-Created Identifiers
    private Size biggestSmartPartSize;
    private bool changestepDictionary;
    /// <summary>
    /// The drop-down button starts enabled, while the main-action, save and user buttons start with
    /// the default false.
    /// </summary>
    private bool enableDropDownButton = true;
    private bool enableMainActionButton;
    private bool enableSaveButton;
    private bool enableUserButton;
    private bool freezeCurrentStep;
    /// <summary>
    /// Null until assigned through StepDictionary; Dispose sets it back to null.
    /// </summary>
    private Dictionary<string, IWizardStep> stepDictionary;
    /// <summary>
    /// Starts null, so the first non-null title always differs and raises PropertyChanged.
    /// </summary>
    private string windowTitle;
    private WizardSelectionMode wizardSelectionMode;
    /// <summary>
    /// The default pair is (0, false) until a visibility value arrives.
    /// </summary>
    private KeyValuePair<int, bool> wizardStepVisibility;
    private WizardStyle style;
    /// <summary>
    /// Null until a step is selected through SelectStep or its state key.
    /// </summary>
    private string selectStep;
    private bool beginUpdate;
  }
}
