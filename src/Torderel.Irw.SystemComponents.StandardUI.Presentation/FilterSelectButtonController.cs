/*
 * Holds the display state of the filter select button. Each property is tied to a state key, and a
 * matching StateChanged handler, run on the user-interface thread, copies the new value into that
 * property when the key changes. Most handlers then raise PropertyChanged with the property's name
 * so bound UI can refresh, while OnChangeCommandbarSettings updates its property without raising
 * it. Each handler rejects null event args through Guard and casts NewValue directly, so a value
 * of another type throws before any listener is told.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using Torderel.Framework.Diagnostics;
using Torderel.Framework.EventModel;
using Torderel.Framework.StateModel;
using Torderel.Irw.Kernel;
using Torderel.Irw.SystemComponents.StandardUI.Interface;

namespace Torderel.Irw.SystemComponents.StandardUI.Presentation
{
  /// <summary>
  /// The key strings in the State and StateChanged attributes are matched pair by pair; each
  /// handler listens on the same key as the property it writes.
  /// </summary>
  public class FilterSelectButtonController : ControllerBase, INotifyPropertyChanged
  {
    #region property
    /// <summary>
    /// Property for rbalisierung des Filtercombos
    /// </summary>
    [State("Torderel.Irw.SystemComponents.StandardUI.FilterSelectionPresentations")]
    public IList<string> Presentations { get; set; }
    /// <summary>
    /// Property for Commandbar-Settings
    /// </summary>
    [State("Torderel.Irw.SystemComponents.StandardUI.FilterSelectionCommandBarKeys")]
    public FilterCommandBarHostSettings CommandbarSettings { get; set; }
    /// <summary>
    /// Property for die aktuelle Filter-Anzeige des Buttons in der Oberfläche
    /// </summary>
    [State("Torderel.Irw.SystemComponents.StandardUI.FilterComment")]
    public string ActualPresentation { get; set; }
    /// <summary>
    /// Property for die Aussehen des Filterbuttons in der Oberfläche 
    /// </summary>
    [State("Torderel.Irw.SystemComponents.StandardUI.FilterSelectButtonParams")]
    public FilterSelectButtonParams FilterSelectButtonParam { get; set; }
    /// <summary>
    /// Property für die Anzeige in Klammer für "kein Filter"
    /// </summary>
    [State("Torderel.Irw.SystemComponents.StandardUI.NoFilterTextExtension")]
    public string NoFilterTextExtension { get; set; }
    /// <summary>
    /// Property für die Anzeige in Klammer für "individuell"
    /// </summary>
    [State("Torderel.Irw.SystemComponents.StandardUI.IndivFilterTextExtension")]
    public string IndivFilterTextExtension { get; set; }
    /// <summary>
    /// IndexProperty für den gewählten Filter
    /// </summary>
    [State("Torderel.Irw.SystemComponents.StandardUI.SelectedFilter")]
    public System.String SelectedFilter { get; set; }

    #endregion

    #region StateChangedMethoden
    [StateChanged("Torderel.Irw.SystemComponents.StandardUI.FilterSelectionPresentations", ThreadOption.UserInterface)]
    public void OnChangePrestationsState(object sender, StateChangedEventArgs se)
    {
      Guard.ArgumentNotNull(se, "se");

      // Stored before PropertyChanged is raised, so a listener reading Presentations inside its
      // handler already sees the new list.
      Presentations = (IList<String>)se.NewValue;
      // The name passed must equal the property name exactly, or bound listeners refresh the wrong
      // property or none.
      if (PropertyChanged != null)
        this.PropertyChanged(this, new PropertyChangedEventArgs("Presentations"));
    }

    [StateChanged("Torderel.Irw.SystemComponents.StandardUI.FilterSelectionCommandBarKeys", ThreadOption.UserInterface)]
    public void OnChangeCommandbarSettings(object sender, StateChangedEventArgs se)
    {
      Guard.ArgumentNotNull(se, "se");

      // No PropertyChanged follows, so listeners see new settings only when they next read
      // CommandbarSettings.
      CommandbarSettings = (FilterCommandBarHostSettings)se.NewValue;
    }

    [StateChanged("Torderel.Irw.SystemComponents.StandardUI.FilterSelectButtonParams", ThreadOption.UserInterface)]
    public void OnChangeFilterSelectionParam(object sender, StateChangedEventArgs se)
    {
      Guard.ArgumentNotNull(se, "se");

      FilterSelectButtonParam = (FilterSelectButtonParams)se.NewValue;
      if (PropertyChanged != null)
        this.PropertyChanged(this, new PropertyChangedEventArgs("FilterSelectButtonParam"));
    }

    /// <summary>
    /// One handler serves both text-extension keys and uses se.Key to choose which property to
    /// write.
    /// </summary>
    [StateChanged("Torderel.Irw.SystemComponents.StandardUI.NoFilterTextExtension", ThreadOption.UserInterface)]
    [StateChanged("Torderel.Irw.SystemComponents.StandardUI.IndivFilterTextExtension", ThreadOption.UserInterface)]
    public void OnChangeTextExtension(object sender, StateChangedEventArgs se)
    {
      Guard.ArgumentNotNull(se, "se");

      // A key that matches neither string changes nothing, so these strings must stay identical to
      // the two in the attributes above.
      if (se.Key.Equals("Torderel.Irw.SystemComponents.StandardUI.NoFilterTextExtension"))
      {
        NoFilterTextExtension = (String)se.NewValue;
        if (PropertyChanged != null)
          this.PropertyChanged(this, new PropertyChangedEventArgs("NoFilterTextExtension"));
      }
      else if (se.Key.Equals("Torderel.Irw.SystemComponents.StandardUI.IndivFilterTextExtension"))
      {
        IndivFilterTextExtension = (String)se.NewValue;
        if (PropertyChanged != null)
          this.PropertyChanged(this, new PropertyChangedEventArgs("IndivFilterTextExtension"));
      }
    }

    [StateChanged("Torderel.Irw.SystemComponents.StandardUI.FilterComment", ThreadOption.UserInterface)]
    public void OnChangeActualPresentation(object sender, StateChangedEventArgs se)
    {
      Guard.ArgumentNotNull(se, "se");

      // Same pattern as the other handlers: cast, store, then notify under the property's own
      // name.
      ActualPresentation = (String)se.NewValue;
      if (PropertyChanged != null)
        this.PropertyChanged(this, new PropertyChangedEventArgs("ActualPresentation"));
    }
    
    [StateChanged("Torderel.Irw.SystemComponents.StandardUI.SelectedFilter", ThreadOption.UserInterface)]
    public void OnChangeSelectedFilter(object sender, StateChangedEventArgs se)
    {
      Guard.ArgumentNotNull(se, "se");

      // The new value is cast to String, so a non-string state value throws here and the property
      // keeps its old value.
      SelectedFilter = (String)se.NewValue;
      if (PropertyChanged != null)
        this.PropertyChanged(this, new PropertyChangedEventArgs("SelectedFilter"));
    }
    #endregion


    #region PropertyChanged
    /// <summary>
    /// Raised only from the StateChanged handlers above, not from the property setters, so
    /// assigning a property directly notifies no one.
    /// </summary>
    public event PropertyChangedEventHandler PropertyChanged;
    #endregion
  }
}
