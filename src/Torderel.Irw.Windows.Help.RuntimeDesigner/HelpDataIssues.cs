/*
 * Edits, saves and reloads the help configuration of one top-level control while the application
 * runs, working on the help data handlers that the work item's help manager holds. Saving and
 * reloading follow the same pattern. Live help state values are first copied into a private map
 * and blanked, then the handler data is changed and persisted or reloaded, then the values are
 * written back. Afterwards embedded help explorer views are refreshed and the form's OnActivated
 * is called again. Many steps reach non-public members by reflection, and a missing member is
 * usually skipped or reported in a message box. Help keys built by Helpers.GetHelpKey tie controls
 * to help infos, adapters and links.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing.Design;
using System.Reflection;
using System.Windows.Forms;
using Torderel.Framework;
using Torderel.Framework.Collections;
using Torderel.Framework.ConfigurationModel;
using Torderel.Framework.Diagnostics;
using Torderel.Framework.Interface;
using Torderel.Framework.PresentationModel;
using Torderel.Framework.PresentationModel.Help;
using Torderel.Framework.StateModel;
using Torderel.Framework.WorkItemModel;
using Torderel.Framework.Windows.Forms;
using Torderel.Framework.PresentationModel.SmartParts;
using Torderel.Irw.Windows.Help.RuntimeDesigner.Properties;

namespace Torderel.Irw.Windows.Help.RuntimeDesigner
{
    internal sealed class HelpDataIssues
    {
        /// <summary>
        /// Stays empty when the constructor gets no work item; GetHelpDataHandler then looks up the
        /// handler with an empty name.
        /// </summary>
        private readonly string helpDataHandlerName = string.Empty;
        private readonly Control topControl;
        private readonly ITypeCatalog typeCatalog;
        private readonly UIWorkItem workItem;
        private IHelpManager helpManager;
        /// <summary>
        /// Saved state values keyed by HelpState.Key. SaveAndResetHelpStates fills this map,
        /// RestoreSavedHelpStates reads it, and ClearSavedHelpStates disposes and empties it at the
        /// start of the next save.
        /// </summary>
        private readonly Dictionary<string, State> savedHelpStatesValues = new Dictionary<string, State>();
        #region Konstante
        /// <summary>
        /// Placeholder that CheckForResolvedTokens puts into the helpNamespace of HTML help links
        /// if it is not already there.
        /// </summary>
        private const string TokenForHelpNamespace = "{irw.helpfile.derivat}";
        /// <summary>
        /// Suffixes that CheckForResolvedTokens cuts out of a helpNamespace and replaces with the
        /// token; the first suffix found wins.
        /// </summary>
        private static readonly string[] DerivatHelpFileSuffixe = { "_IRW20210" };
        #endregion

        #region ctor
        /// <summary>
        /// With a null work item every field keeps its default, so the help manager is null and
        /// most instance methods do nothing or return null.
        /// </summary>
        public HelpDataIssues(UIWorkItem workItem, Control topControl, string helpDataHandlerKey)
        {
            if (workItem != null)
            {
                this.workItem = workItem;
                helpManager = workItem.RootWorkItem.Services.Get<IHelpManager>();
                typeCatalog = workItem.RootWorkItem.Services.Get<ITypeCatalog>();
                helpDataHandlerName = helpDataHandlerKey;
                this.topControl = topControl;
                // An empty handler key falls back to the key of the first registered handler; with
                // no handlers the name stays empty.
                if (string.IsNullOrEmpty(helpDataHandlerKey) && helpManager.HelpDataHandlers.Count > 0)
                {
                    helpDataHandlerName = helpManager.HelpDataHandlers[0].Key;
                }
            }
        }
        #endregion

        #region Properties
        public IHelpManager HelpManager
        {
            get { return helpManager; }
            set { helpManager = value; }
        }

        public string HelpDataHandlerName
        {
            get { return helpDataHandlerName; }
        }

        public UIWorkItem WorkItem
        {
            get { return workItem; }
        }
        #endregion

        #region Public Methoden
        /// <summary>
        /// The help key comes from Helpers.GetHelpKey(topLevelControl, control, false) and is
        /// looked up in the manager. The result is null when there is no manager or no entry, or
        /// when a ConfigurationException occurs; that exception is only traced.
        /// </summary>
        public static IHelpInfo GetHelpInfo(Control topLevelControl, Control control, IHelpManager helpManager)
        {
            Guard.ArgumentNotNull(control, "control");
            try
            {
                string objectId = Helpers.GetHelpKey(topLevelControl, control, false);
                IHelpInfo helpInfo = null;
                if (helpManager != null)
                    helpInfo = helpManager.GetHelpInfo(objectId);
                if (helpInfo != null)
                    return helpInfo;
            }
            catch (ConfigurationException ex)
            {
                Trace.TraceError(ex.Message);
            }
            return null;
        }

        /// <summary>
        /// The new info goes into the handler chosen by GetHelpDataHandler, keyed like GetHelpInfo;
        /// the result is null when no handler is found.
        /// </summary>
        public IHelpInfo CreateNewHelpInfo(Control tc, Control controlForHelpInfo)
        {
            IHelpInfo helpInfo = null;
            IHelpDataHandler helpDataHandler = GetHelpDataHandler();
            if (helpDataHandler != null)
            {
                string helpKey = Helpers.GetHelpKey(tc, controlForHelpInfo, false);
                helpInfo = helpDataHandler.AddNewHelpInfo(helpKey);
            }
            return helpInfo;
        }

        /// <summary>
        /// Does nothing when the handler or the help info for the control's key does not exist.
        /// </summary>
        public void DeleteHelpInfo(Control tc, Control controlForHelpInfo)
        {
            IHelpDataHandler helpDataHandler = GetHelpDataHandler();
            if (helpDataHandler != null)
            {
                string helpKey = Helpers.GetHelpKey(tc, controlForHelpInfo, false);
                IHelpInfo helpInfo = helpDataHandler.GetHelpInfo(helpKey);
                if (helpInfo != null)
                    helpDataHandler.RemoveHelpInfo(helpInfo);
            }
        }

        /// <summary>
        /// Blanking the states before ReloadFromSetup and writing the saved values back afterwards
        /// keeps the current state values across the reload.
        /// </summary>
        public void Reload()
        {
            // get and clear help states values
            SaveAndResetHelpStates();

            // get the helpStates member
            FieldInfo fieldInfoHelpStates = helpManager.GetType().GetField("helpStates", BindingFlags.NonPublic | BindingFlags.Instance);
            // Only the field's presence is checked; when it is missing, an error box is shown and
            // the reload still goes on.
            if (fieldInfoHelpStates is null)
            {
                MessageBox.Show(Resources.ErrorHelpDataHandlerNoFieldHelpStates, Resources.LoadHelpDataHandler, MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
            foreach (IHelpDataHandler helpDataHandler in HelpManager.HelpDataHandlers)
            {
                ReloadHelpDataHandler(helpDataHandler);
            }

            RestoreSavedHelpStates();
            UpdateEmbeddedHelpExplorerViews(topControl);
            // Needs a non-null topControl; FindForm yields null for a control not on a form, and
            // InvokeOnActivated then does nothing.
            InvokeOnActivated(topControl.FindForm());
        }

        /// <summary>
        /// Returns true if any adapter, link, info or link reference in any handler got a new key.
        /// It returns false without changes when topControl is null or either key is empty.
        /// </summary>
        public bool ReplaceHelpKey(string oldHelpKey, string newHelpKey)
        {
            bool helpKeyReplaced = false;
            if (topControl != null && !string.IsNullOrEmpty(oldHelpKey) && !string.IsNullOrEmpty(newHelpKey))
            {
                foreach (IHelpDataHandler helpDataHandler in helpManager.HelpDataHandlers)
                {
                    // The flag is passed by ref, so each helper can only turn it on and a later
                    // helper never resets it.
                    ReplaceHelpKeyHelpObjectAdapters(helpDataHandler, ref helpKeyReplaced, oldHelpKey, newHelpKey);
                    ReplaceHelpKeyHelpLinks(helpDataHandler, ref helpKeyReplaced, oldHelpKey, newHelpKey);
                    ReplaceHelpKeyHelpInfos(helpDataHandler, ref helpKeyReplaced, oldHelpKey, newHelpKey);
                }
            }
            return helpKeyReplaced;
        }

        /// <summary>
        /// An adapter whose ObjectHelpId equals oldHelpKey exactly gets rebound to topControl, with
        /// a fresh private key of topControl.Name + "@@@" + a new Guid. Its sub-object ids are
        /// rewritten by prefix match, and that happens for every adapter, matched or not.
        /// </summary>
        private void ReplaceHelpKeyHelpObjectAdapters(IHelpDataHandler helpDataHandler, ref bool helpKeyReplaced, string oldHelpKey, string newHelpKey)
        {
            foreach (KeyValuePair<string, IHelpObjectAdapter> kvp in helpDataHandler.HelpObjectAdapters)
            {
                if (kvp.Value.ObjectHelpId == oldHelpKey)
                {
                    SetFieldViaReflection(kvp.Value, "key", topControl.Name + "@@@" + Guid.NewGuid());
                    kvp.Value.ObjectId = topControl.Name;
                    if (kvp.Value.ObjectHelpId.StartsWith(oldHelpKey, StringComparison.Ordinal))
                    {
                        // string.Replace swaps every occurrence, not only the prefix. For example,
                        // old "FormA" and new "FormB" turn "FormA.FormA1" into "FormB.FormB1".
                        SetFieldViaReflection(kvp.Value, "objectHelpId", kvp.Value.ObjectHelpId.Replace(oldHelpKey, newHelpKey));
                        helpKeyReplaced = true;
                    }

                    kvp.Value.AdaptedObject = topControl;
                }

                foreach (ISubObjectHelpInfo subObjectHelpInfo in kvp.Value.SubObjectHelpInfos)
                {
                    if (subObjectHelpInfo.ObjectHelpId.StartsWith(oldHelpKey, StringComparison.Ordinal))
                    {
                        subObjectHelpInfo.ObjectHelpId = subObjectHelpInfo.ObjectHelpId.Replace(oldHelpKey, newHelpKey);
                        helpKeyReplaced = true;
                    }
                }
            }
        }

        /// <summary>
        /// Link keys that start with oldHelpKey are rewritten through a property that may have a
        /// non-public setter.
        /// </summary>
        private static void ReplaceHelpKeyHelpLinks(IHelpDataHandler helpDataHandler, ref bool helpKeyReplaced, string oldHelpKey, string newHelpKey)
        {
            foreach (KeyValuePair<string, IHelpLink> kvp in helpDataHandler.HelpLinks)
            {
                if (kvp.Value.Key.StartsWith(oldHelpKey, StringComparison.Ordinal))
                {
                    SetPropertyViaReflection(kvp.Value, "Key", kvp.Value.Key.Replace(oldHelpKey, newHelpKey));
                    helpKeyReplaced = true;
                }
            }
        }

        /// <summary>
        /// A link reference's private key is rewritten only when its owning help info's key
        /// matched. State link references are checked on their own, by the prefix of their link's
        /// key.
        /// </summary>
        private static void ReplaceHelpKeyHelpInfos(IHelpDataHandler helpDataHandler, ref bool helpKeyReplaced, string oldHelpKey, string newHelpKey)
        {
            foreach (KeyValuePair<string, IHelpInfo> kvp in helpDataHandler.HelpInfos)
            {
                bool helpInfoKeyMatches = kvp.Value.Key.StartsWith(oldHelpKey, StringComparison.Ordinal);
                if (helpInfoKeyMatches)
                {
                    SetPropertyViaReflection(kvp.Value, "Key", kvp.Value.Key.Replace(oldHelpKey, newHelpKey));
                    helpKeyReplaced = true;
                }

                if (kvp.Value.HelpLinkRefs != null)
                {
                    foreach (IHelpLinkRef helpLinkRef in kvp.Value.HelpLinkRefs)
                    {
                        if (helpInfoKeyMatches)
                        {
                            SetFieldViaReflection(helpLinkRef, "key", helpLinkRef.Key.Replace(oldHelpKey, newHelpKey));
                            helpKeyReplaced = true;
                        }

                        if (helpLinkRef.HelpStateLinkRefs != null)
                        {
                            foreach (IHelpStateLinkRef helpStateLinkRef in helpLinkRef.HelpStateLinkRefs)
                            {
                                if (helpStateLinkRef.HelpLink.Key.StartsWith(oldHelpKey, StringComparison.Ordinal))
                                {
                                    SetPropertyViaReflection(helpStateLinkRef.HelpLink, "Key", helpStateLinkRef.HelpLink.Key.Replace(oldHelpKey, newHelpKey));
                                    helpKeyReplaced = true;
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Finds public or non-public instance properties. It silently does nothing for a null
        /// object or an unknown name; a property without any setter makes SetValue throw.
        /// </summary>
        private static void SetPropertyViaReflection(object obj, string propertyName, object propertyValue)
        {
            if (obj != null)
            {
                PropertyInfo propertyInfoHelpLinkKey = obj.GetType().GetProperty(propertyName, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
                propertyInfoHelpLinkKey?.SetValue(obj, propertyValue, null);
            }
        }

        /// <summary>
        /// Searches non-public instance fields on the runtime type only. Private fields declared
        /// only on a base type are not found, so the assignment is skipped.
        /// </summary>
        private static void SetFieldViaReflection(object obj, string fieldName, object fieldValue)
        {
            if (obj != null)
            {
                FieldInfo fieldInfoHelpLinkKey = obj.GetType().GetField(fieldName, BindingFlags.Instance | BindingFlags.NonPublic);
                fieldInfoHelpLinkKey?.SetValue(obj, fieldValue);
            }
        }

        /// <summary>
        /// Calls the form's protected OnActivated with null EventArgs, so Activated handlers run
        /// again and see the updated help data.
        /// </summary>
        private static void InvokeOnActivated(Form formToActivate)
        {
            if (formToActivate != null)
            {
                MethodInfo methodInfoOnActivated = formToActivate.GetType().GetMethod("OnActivated", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
                if (methodInfoOnActivated != null)
                {
                    object[] parameterForMethodInvocation = { null };
                    methodInfoOnActivated.Invoke(formToActivate, parameterForMethodInvocation);
                }
            }
        }

        private static void ReloadHelpDataHandler(IHelpDataHandler helpDataHandler)
        {
            if (helpDataHandler != null)
                helpDataHandler.ReloadFromSetup(false);
        }

        /// <summary>
        /// Each saved State is disposed before the map is emptied; null entries are skipped.
        /// </summary>
        private void ClearSavedHelpStates()
        {
            if (savedHelpStatesValues != null)
            {
                foreach (string key in savedHelpStatesValues.Keys)
                {
                    State stateValues = savedHelpStatesValues[key];

                    if (stateValues != null) stateValues.Dispose();
                }
                savedHelpStatesValues.Clear();
            }
        }

        /// <summary>
        /// store help state values
        /// </summary>
        private void SaveAndResetHelpStates()
        {
            ClearSavedHelpStates();

            foreach (IHelpDataHandler helpDataHandler in helpManager.HelpDataHandlers)
            {
                {
                    foreach (KeyValuePair<string, HelpState> keyHelpStatePair in helpDataHandler.HelpStates)
                    {
                        HelpState helpState = keyHelpStatePair.Value;

                        // get current state values
                        State stateValues;

                        if (savedHelpStatesValues.ContainsKey(helpState.Key))
                            stateValues = savedHelpStatesValues[helpState.Key];
                        else
                        {
                            stateValues = new State();
                            savedHelpStatesValues.Add(helpState.Key, stateValues);
                        }

                        // save states
                        List<string> keys = new List<string>();
                        foreach (string keyString in helpState.State.Keys)
                        {
                            keys.Add((string)keyString);
                        }
                        foreach (string keyString in keys)
                        {
                            stateValues[keyString] = helpState.State[keyString];
                            helpState.State[keyString] = string.Empty;
                        }
                        keys.Clear();
                    }
                }
            }
        }

        /// <summary>
        /// Only states whose key was saved are touched. A saved value that is null or not a string
        /// is not written back, so that entry stays blank from the reset; for example, a saved
        /// "abc" is restored but a saved null leaves "".
        /// </summary>
        private void RestoreSavedHelpStates()
        {
            foreach (IHelpDataHandler helpDataHandler in helpManager.HelpDataHandlers)
            {
                foreach (KeyValuePair<string, HelpState> keyHelpStatePair in helpDataHandler.HelpStates)
                {
                    HelpState helpState = keyHelpStatePair.Value;
                    if (savedHelpStatesValues.ContainsKey(helpState.Key))
                    {
                        // restore the states with their previous values
                        State stateValues = savedHelpStatesValues[helpState.Key];
                        List<string> keys = new List<string>();
                        foreach (string keyString in helpState.State.Keys)
                        {
                            keys.Add((string)keyString);
                        }
                        foreach (string keyString in keys)
                        {
                            if (stateValues != null && stateValues[keyString] is string newValueString)
                                helpState.State[keyString] = newValueString;
                        }
                        keys.Clear();
                    }
                }
            }
        }

        /// <summary>
        /// saves the data for the handler
        /// </summary>
        public void Save()
        {
            // get and clear help states values
            SaveAndResetHelpStates();

            // An existing adapter for topControl is checked for removal; a missing one is created
            // and later gets help support attached.
            IHelpObjectAdapter helpObjectAdapter = GetHelpAdapter(topControl);
            bool newAdapter = false;

            var removeAdapter = false;
            if (helpObjectAdapter == null)
            {
                helpObjectAdapter = CreateNewHelpAdapter(topControl);
                newAdapter = true;
            }
            else
            {
                removeAdapter = CheckHelpObjectAdapterRemoval(helpObjectAdapter);
            }

            // A removed adapter skips the sub-object update, but the handlers are still persisted
            // below, so the removal gets saved.
            if (helpObjectAdapter != null && !removeAdapter)
            {
                CreateSubObjectHelpInfos(topControl.Controls, helpObjectAdapter, newAdapter);
                CheckForGhostSubObjects(helpObjectAdapter);
                if (newAdapter) AttachHelpSupport(helpObjectAdapter);
            }

            foreach (IHelpDataHandler helpDataHandler in HelpManager.HelpDataHandlers)
            {
                // persist if not framework common help
                if (!helpDataHandler.Key.StartsWith("Torderel.Framework.", StringComparison.Ordinal))
                {
                    CheckForResolvedTokens(helpDataHandler);

                    // SaveConfiguration is found by name, public or not, and called without
                    // arguments; a missing method only shows an error box.
                    MethodInfo methodInfoSaveConfiguration = helpDataHandler.GetType().GetMethod(
                        "SaveConfiguration",
                        BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
                    if (methodInfoSaveConfiguration != null)
                        methodInfoSaveConfiguration.Invoke(helpDataHandler, null);
                    else
                    {
                        MessageBox.Show(Resources.ErrorHelpDataHandlerNoSaveConfiguration, Resources.SaveHelpDataHandler, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    }
                }
            }

            // restore previous states
            RestoreSavedHelpStates();

            // Weitere üblicherweise aufrzurufende Dinge
            UpdateEmbeddedHelpExplorerViews(topControl);

            InvokeOnActivated(topControl.FindForm());
        }

        /// <summary>
        /// HTML help links whose helpNamespace lacks the token get it inserted. If a known suffix
        /// is present, the suffix is cut out and the token goes in its place. Otherwise the token
        /// goes before the first ".chm", matched case-insensitively; for example, "manual.chm"
        /// becomes "manual{irw.helpfile.derivat}.chm". A namespace without ".chm" and without a
        /// suffix is left unchanged.
        /// </summary>
        private static void CheckForResolvedTokens(IHelpDataHandler helpDataHandler)
        {
            if (helpDataHandler is null)
            {
                return;
            }

            foreach (KeyValuePair<string, IHelpLink> keyHelpLink in helpDataHandler.HelpLinks)
            {
                IHelpLink helpLink = keyHelpLink.Value;

                // The link type is matched by comparing its text form with the full HTML help link
                // type name.
                if (helpLink != null && helpLink.HelpLinkType.ToString() == "Torderel.Framework.PresentationModel.Help.HelpLinkHtmlHelp")
                {
                    if (helpLink.CustomParameters["helpNamespace"] is string helpNamespace && !string.IsNullOrEmpty(helpNamespace))
                    {
                        {
                            if (!helpNamespace.Contains(TokenForHelpNamespace))
                            {
                                // Sind irgendwelhce abzuschneidenden Reste der Datei vorhander?
                                string derivatHelpFileSuffixe = string.Empty;
                                int actualDerivatHelpFileSuffixeIndex = -1;
                                foreach (string currentSuffixString in DerivatHelpFileSuffixe)
                                {
                                    if (helpNamespace.Contains(currentSuffixString))
                                    {
                                        derivatHelpFileSuffixe = currentSuffixString;
                                        break;
                                    }
                                }

                                // gibt es die abzirneddensten Reste
                                if (!string.IsNullOrEmpty(derivatHelpFileSuffixe))
                                {
                                    actualDerivatHelpFileSuffixeIndex = helpNamespace.IndexOf(derivatHelpFileSuffixe, StringComparison.CurrentCulture);
                                }

                                // Pfaddatei mit gefundenem Token Tokenkomponente erweitern
                                if (actualDerivatHelpFileSuffixeIndex > -1)
                                {
                                    // Abschnieden der erkannten "Reste" ab Anfang des TOken
                                    if (derivatHelpFileSuffixe != null) helpNamespace = helpNamespace.Remove(actualDerivatHelpFileSuffixeIndex, derivatHelpFileSuffixe.Length);

                                    // Tokeneinfügung an gefundenem Index 
                                    helpLink.CustomParameters["helpNamespace"] = helpNamespace.Insert(actualDerivatHelpFileSuffixeIndex, TokenForHelpNamespace);
                                }
                                else
                                {
                                    int lastIndexOfChmExtension = helpNamespace.IndexOf(".chm", StringComparison.CurrentCultureIgnoreCase);
                                    if (lastIndexOfChmExtension > -1)
                                        // solange es die Endung überhaupt gibt (IT-Präfix macht sie wieder zunichte)
                                        helpLink.CustomParameters["helpNamespace"] = helpNamespace.Insert(lastIndexOfChmExtension, TokenForHelpNamespace);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Check if IHelpObjectAdapter and also IHelpInfo for adapter.AdaptedObject exists.
        /// If not, remove the adapter.
        /// </summary>
        /// <param name="adapter">to possibly remove</param>
        /// <returns>true if Adapter removed</returns>
        private bool CheckHelpObjectAdapterRemoval(IHelpObjectAdapter adapter)
        {
            try
            {
                if (adapter.AdaptedObject is Control)
                {
                    // Helpinfo exists
                    var helpinfo = GetHelpInfo(topControl, (Control)adapter.AdaptedObject, helpManager);
                    if (helpinfo is null || helpinfo.HelpLinkRefs.Count == 0)
                    {
                        // We are responsible for Adapters for topControl only
                        var helpDataHandler = GetHelpDataHandler();
                        if (helpDataHandler != null)
                        {
                            helpDataHandler.RemoveHelpObjectAdapter(adapter);
                            /* Because HelpDateHandler.RemoveHelpObjectAdapter doesn't remove the
                             * relevant helpObjectAdapterSetup, I have to remove that, in order 
                             * to be able to save the removal of the adapter in xml. After
                             * reloading the up to date setup reflects the adapter removal.
                             */
                            var helpDataSetup = helpDataHandler.GetType().GetField("helpDataSetup", BindingFlags.Instance | BindingFlags.NonPublic)?.GetValue(helpDataHandler);
                            if (helpDataSetup != null)
                            {
                                var helpObjectAdapterSetups = helpDataSetup.GetType()
                                    .GetField("helpObjectAdapterSetups", BindingFlags.NonPublic | BindingFlags.Instance)
                                    ?.GetValue(helpDataSetup);
                                if (helpObjectAdapterSetups != null)
                                {
                                    var helpObjectAdapterSetupsDictionary = helpObjectAdapterSetups as System.Collections.IDictionary;
                                    var keyOfHelpObjectAdapterSetupToRemove = string.Empty;
                                    if (helpObjectAdapterSetupsDictionary != null)
                                    {
                                        // The matching key is only noted here and removed after
                                        // the loop, since removing from a dictionary while
                                        // enumerating its Values breaks the enumeration.
                                        foreach (var setup in helpObjectAdapterSetupsDictionary.Values)
                                        {
                                            if (setup != null)
                                            {
                                                var key = setup.GetType().GetField("key", BindingFlags.Instance | BindingFlags.NonPublic)
                                                    ?.GetValue(setup) as string;
                                                // A setup entry matches when its private key field
                                                // equals the adapter's ObjectId.
                                                if (!string.IsNullOrEmpty(key) && key == adapter.ObjectId)
                                                {
                                                    keyOfHelpObjectAdapterSetupToRemove = key;
                                                    break;
                                                }
                                            }
                                        }

                                        if (!string.IsNullOrEmpty(keyOfHelpObjectAdapterSetupToRemove))
                                            // we found it, now remove object adapter setup
                                            helpObjectAdapterSetupsDictionary.Remove(keyOfHelpObjectAdapterSetupToRemove);
                                    }
                                }
                            }

                            // adapter has been removed, we are done
                            return true;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
            return false;
        }

        /// <summary>
        /// Like Save, but it skips the adapter removal check, help support attachment and token
        /// rewriting, and persists only the handler from GetHelpDataHandler.
        /// </summary>
        public void SaveCurrentHelpDataHandler()
        {
            // get and clear help states values
            SaveAndResetHelpStates();

            IHelpObjectAdapter helpObjectAdapter = GetHelpAdapter(topControl);
            bool newAdapter = false;

            if (helpObjectAdapter == null)
            {
                helpObjectAdapter = CreateNewHelpAdapter(topControl);
                newAdapter = true;
            }
            if (helpObjectAdapter != null)
            {
                CreateSubObjectHelpInfos(topControl.Controls, helpObjectAdapter, newAdapter);
                CheckForGhostSubObjects(helpObjectAdapter);
            }

            // persist help data handler
            IHelpDataHandler helpDataHandler = GetHelpDataHandler();
            if (helpDataHandler != null)
            {
                // Save the configuration of the helpDataHandler
                MethodInfo methodInfoSaveConfiguration = helpDataHandler.GetType().GetMethod(
                    "SaveConfiguration",
                    BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
                if (methodInfoSaveConfiguration != null)
                    methodInfoSaveConfiguration.Invoke(helpDataHandler, null);
                else
                {
                    MessageBox.Show(Resources.ErrorHelpDataHandlerNoSaveConfiguration, Resources.SaveHelpDataHandler, MessageBoxButtons.OK, MessageBoxIcon.Hand);

                }

            }

            // restore previous states
            RestoreSavedHelpStates();

            // Weitere üblicherweise aufrzurufende Dinge
            UpdateEmbeddedHelpExplorerViews(topControl);

            InvokeOnActivated(topControl.FindForm());
        }

        /// <summary>
        /// Walks all descendants depth-first and adds a sub-object entry, named after the control,
        /// for each control that has help info. For an existing adapter, a name that already has an
        /// entry is skipped. The recursion continues below controls without help info.
        /// </summary>
        private void CreateSubObjectHelpInfos(Control.ControlCollection controls, IHelpObjectAdapter adapter, bool newAdapter)
        {
            Guard.ArgumentNotNull(adapter, "adapter");
            foreach (Control control in controls)
            {
                string helpKey = Helpers.GetHelpKey(topControl, control, false);
                IHelpInfo helpInfo = GetHelpInfo(topControl, control, helpManager);
                if (helpInfo != null)
                    if (newAdapter || GetSubObjectHelpId(adapter, control.Name) == null)
                        adapter.AddNewSubObjectHelpInfo(control.Name, helpKey, false);
                CreateSubObjectHelpInfos(control.Controls, adapter, newAdapter);
            }
        }

        /// <summary>
        /// Sub-objects with an empty help id, or whose help id has no help info in the manager, are
        /// removed. Walking from the end keeps the indices of the entries not yet visited stable.
        /// </summary>
        private void CheckForGhostSubObjects(IHelpObjectAdapter adapter)
        {
            Guard.ArgumentNotNull(adapter, "adapter");
            Guard.MemberNotNull(helpManager, "helpManager");

            IList<ISubObjectHelpInfo> subObjectHelpInfos = adapter.SubObjectHelpInfos;
            if (subObjectHelpInfos != null && subObjectHelpInfos.Count > 0)
            {
                for (int i = subObjectHelpInfos.Count - 1; i >= 0; i--)
                {
                    if (string.IsNullOrEmpty(subObjectHelpInfos[i].ObjectHelpId) || helpManager.GetHelpInfo(subObjectHelpInfos[i].ObjectHelpId) == null)
                        adapter.SubObjectHelpInfos.Remove(subObjectHelpInfos[i]);
                }
            }
        }

        /// <summary>
        /// Called only for adapters created during Save. It invokes the adapter's non-public
        /// AttachHelpSupportToEnter if present and then registers the adapted object with the help
        /// manager.
        /// </summary>
        private void AttachHelpSupport(IHelpObjectAdapter adapter)
        {
            if (adapter != null)
            {
                MethodInfo methodInfoAttachHelpSupportToEnter = adapter.GetType().GetMethod("AttachHelpSupportToEnter", BindingFlags.Instance | BindingFlags.NonPublic);
                if (methodInfoAttachHelpSupportToEnter != null)
                    methodInfoAttachHelpSupportToEnter.Invoke(adapter, new object[] { });
                if (adapter.AdaptedObject != null)
                    helpManager.AttachHelp(adapter.AdaptedObject);
            }
        }

        /// <summary>
        /// The handler comes from the passed key, not from HelpDataHandlerName, and a missing
        /// handler gives null. The key is the control's help key plus "_" and a new Guid, so
        /// repeated calls for one control create separate links. Each link type is resolved by name
        /// from the type catalog and created with placeholder parameters.
        /// </summary>
        public IHelpLink CreateNewHelpLink(Control tc, Control controlForHelpInfo, HelpLinkTypes helpLinkType, string helpDataHandlerKey)
        {
            IHelpLink helpLink = null;
            IHelpDataHandler helpDataHandler = helpManager.GetHelpDataHandler(helpDataHandlerKey);
            string controlHelpKey = Helpers.GetHelpKey(tc, controlForHelpInfo, false);
            string helpLinkKey = controlHelpKey + "_" + Guid.NewGuid();
            IDictionary<string, object> objectCreationParameters = new Dictionary<string, object>();
            if (helpDataHandler != null)
            {
                switch (helpLinkType)
                {
                    case HelpLinkTypes.ExternProgram:
                        objectCreationParameters.Add("directory", string.Empty);
                        objectCreationParameters.Add("file", string.Empty);
                        objectCreationParameters.Add("parameters", string.Empty);
                        helpLink = helpDataHandler.AddNewHelpLink(helpLinkKey,
                            typeCatalog.GetRegisteredType("Torderel.Framework.PresentationModel.Help.HelpLinkExternProgram"),
                            string.Empty, objectCreationParameters);
                        break;

                    case HelpLinkTypes.Action:
                        objectCreationParameters.Add("actionRef", string.Empty);
                        helpLink = helpDataHandler.AddNewHelpLink(helpLinkKey,
                            typeCatalog.GetRegisteredType("Torderel.Framework.PresentationModel.Help.HelpLinkAction"), string.Empty,
                            objectCreationParameters);
                        break;

                    case HelpLinkTypes.LexInform:
                        objectCreationParameters.Add("parameters", string.Empty);
                        helpLink = helpDataHandler.AddNewHelpLink(helpLinkKey,
                            typeCatalog.GetRegisteredType("Torderel.Framework.PresentationModel.Help.HelpLinkLexInform"), string.Empty,
                            objectCreationParameters);
                        break;

                    case HelpLinkTypes.Url:
                        objectCreationParameters.Add("url", "http://www.help.example/");
                        helpLink = helpDataHandler.AddNewHelpLink(helpLinkKey,
                            typeCatalog.GetRegisteredType("Torderel.Framework.PresentationModel.Help.HelpLinkUrl"), string.Empty,
                            objectCreationParameters);
                        break;

                    // Covers the HTML help type and every other enum value not listed above.
                    default:
                        objectCreationParameters.Add("helpKey", string.Empty);
                        objectCreationParameters.Add("helpCommand", ContextHelpCommand.Topic.ToString());
                        objectCreationParameters.Add("helpString", "helpstring");
                        objectCreationParameters.Add("helpNamespace", string.Empty);
                        helpLink = helpDataHandler.AddNewHelpLink(helpLinkKey,
                            typeCatalog.GetRegisteredType("Torderel.Framework.PresentationModel.Help.HelpLinkHtmlHelp"), string.Empty,
                            objectCreationParameters);
                        break;
                }
            }
            return helpLink;
        }
        #endregion

        #region private methods
        /// <summary>
        /// Returns the adapter's own help id when its ObjectId matches; otherwise it returns the
        /// first matching sub-object's id, or null when nothing matches.
        /// </summary>
        private static string GetSubObjectHelpId(IHelpObjectAdapter adapter, string objectId)
        {
            string objectHelpId = null;
            if (adapter.ObjectId == objectId)
                objectHelpId = adapter.ObjectHelpId;
            else
                foreach (ISubObjectHelpInfo subObjectHelpInfo in adapter.SubObjectHelpInfos)
                {
                    if (subObjectHelpInfo.ObjectId == objectId)
                    {
                        objectHelpId = subObjectHelpInfo.ObjectHelpId;
                        break;
                    }
                }
            return objectHelpId;
        }

        /// <summary>
        /// Returns the normalized form of the adapter that the current handler holds for the
        /// control, or null.
        /// </summary>
        private IHelpObjectAdapter GetHelpAdapter(Control tc)
        {
            IHelpObjectAdapter helpObjectAdapter = null;
            IHelpDataHandler helpDataHandler = GetHelpDataHandler();
            if (helpDataHandler != null)
            {
                helpObjectAdapter = helpDataHandler.GetHelpObjectAdapter(tc);
                if (helpObjectAdapter != null)
                    helpObjectAdapter = helpObjectAdapter.NormalizedHelpObjectAdapter;
            }
            return helpObjectAdapter;
        }

        /// <summary>
        /// The object help id is always built from topControl while the adapter is keyed by
        /// tc.Name; Save and SaveCurrentHelpDataHandler pass topControl for both.
        /// </summary>
        private IHelpObjectAdapter CreateNewHelpAdapter(Control tc)
        {
            IHelpObjectAdapter helpObjectAdapter = null;
            string objectHelpId = Helpers.GetHelpKey(topControl, null, false);
            var subObjectHelpInfos = new List<ISubObjectHelpInfo>();
            var parameters = new Dictionary<string, object>
            {
              {"objectHelpId", objectHelpId}, 
              {"subObjectHelpInfos", subObjectHelpInfos}
            };
            IHelpDataHandler helpDataHandler = GetHelpDataHandler();
            if (helpDataHandler != null)
                helpObjectAdapter = helpDataHandler.AddNewHelpObjectAdapter(tc.Name,
                    typeCatalog.GetRegisteredType("Torderel.Framework.PresentationModel.Help.WinControlHelpAdapter"), tc, parameters);
            if (helpObjectAdapter != null)
                helpObjectAdapter.IsNormalizedHelpObjectAdapter = true;
            return helpObjectAdapter;
        }

        /// <summary>
        /// Checks only descendants, not the control passed in, and refreshes every help explorer
        /// view found at any depth.
        /// </summary>
        private static void UpdateEmbeddedHelpExplorerViews(Control control)
        {
            if (control != null)
            {
                foreach (Control ctrl in control.Controls)
                {
                    if (ctrl is IHelpExplorerView helpExplorerView)
                        UpdateHelpExplorerView(helpExplorerView);
                    if (ctrl != null && ctrl.Controls.Count > 0)
                        UpdateEmbeddedHelpExplorerViews(ctrl);
                }
            }
        }

        private static void UpdateHelpExplorerView(IHelpExplorerView helpExplorerView)
        {
            if (helpExplorerView != null)
            {
                // Exceptions from a refresh are swallowed, so one failing view cannot stop a save
                // or reload.
                try
                {
                    helpExplorerView.RefreshHelpPanels();
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Returns the help info of the first descendant found in depth-first order. It returns
        /// null when checkControl is null or no descendant has help info.
        /// </summary>
        public static IHelpInfo CheckHelpInfoExists(Control topLevelControl, Control checkControl, IHelpManager myHelpManager)
        {
            if (checkControl != null)
            {
                foreach (Control childControl in checkControl.Controls)
                {
                    IHelpInfo value;
                    value = GetHelpInfo(topLevelControl, childControl, myHelpManager);
                    if (value != null)
                        return value;
                    value = CheckHelpInfoExists(topLevelControl, childControl, myHelpManager);
                    if (value != null)
                        return value;
                }
            }
            return null;
        }

        /// <summary>
        /// Returns null without a help manager; otherwise it looks up the handler by the name fixed
        /// in the constructor.
        /// </summary>
        public IHelpDataHandler GetHelpDataHandler()
        {
            if (helpManager == null)
                return null;

            IHelpDataHandler helpDataHandler = null;

            if (!string.IsNullOrEmpty(helpDataHandlerName))
            {
                helpDataHandler = HelpManager.GetHelpDataHandler(helpDataHandlerName);
            }

            if (helpDataHandler is null)
                helpDataHandler = HelpManager.GetHelpDataHandler(helpDataHandlerName);

            return helpDataHandler;
        }
        #endregion
    }
}
