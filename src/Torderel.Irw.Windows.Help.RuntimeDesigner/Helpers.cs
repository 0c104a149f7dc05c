/*
 * Static helpers for a runtime help designer built on a WinForms PropertyGrid. They filter which
 * controls take part, build help keys from control types and names, and rewrite component-model
 * attributes on help-link objects so the grid shows them under German display names in a
 * "HelpData" category. BrowseHelpLinkItem and ShouldDisableBrowseLabel switch on those same
 * display names, so the labels set in ModifyHelpLinkOrHelpLinkRefAttributes must match the strings
 * they compare against. Other helpers search or prune help link references across every help data
 * handler of an IHelpManager, and read or move the grid's label splitter through non-public
 * members found by reflection.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing.Design;
using System.Globalization;
using Torderel.Framework.Collections;
using Torderel.Framework.CommonId;
using Torderel.Framework.PresentationModel.Help;

namespace Torderel.Irw.Windows.Help.RuntimeDesigner
{
    class Helpers
    {
        /// <summary>
        /// The private constructor keeps the class from being instantiated, since every member is
        /// static.
        /// </summary>
        private Helpers() {}

        /// <summary>
        /// The exclusion list is checked first and returns before the inclusion list is reached, so
        /// a control that matches types in both lists is rejected. A control that matches neither
        /// list also returns false, so only the listed kinds and their subclasses or implementers
        /// are accepted.
        /// </summary>
        public static bool CheckControlFilterStandard(Control c)
        {
            if (c is Splitter || c is SplitterPanel || c is Label ||
                c is Framework.Windows.Controls.ExtendedLabel || c is SplitContainer ||
                c is Framework.Windows.Forms.ZoneWorkspace ||
                c is Framework.Windows.Forms.DeckWorkspace)
                return false;

            if (c is Framework.Windows.Controls.ExtendedGrid ||
                c is Framework.Windows.Controls.ExtendedControlBase ||
                c is Framework.Windows.Controls.ExtendedGridComboBox ||
                c is Framework.PresentationModel.SmartParts.IGotoSmartPart ||
                c is Framework.PresentationModel.SmartParts.ISmartPart || c is UserControl ||
                c is Framework.PresentationModel.SmartParts.IListBrowserSmartPart ||
                c is Button || c is LinkLabel || c is GroupBox || c is CheckBox || c is ComboBox || c is RadioButton)
                return true;

            return false;
        }

        /// <summary>
        /// For given property, replaces or if not present, adds the new attribute to existing property attributes.
        /// </summary>
        /// <param name="obj">object to get PropertyDescriptorCollection from, i.e. to change attributes for</param>
        /// <param name="propertyName">name of property for which the attribute is to be replaced or added</param>
        /// <param name="newAttribute">attribute which is to replace or to add in collection</param>
        /// <remarks>
        /// <para>Attribute is replaced if property already has such an attribute</para>
        /// <para>Attribute is added if it doesn't yet exist</para>
        /// </remarks>
        public static void ReplaceOrAddAttribute(object obj, string propertyName, Attribute newAttribute)
        {
            // Passing true asks for the descriptors without consulting a custom type descriptor.
            // The edits below are made on the descriptor objects returned here, not on obj itself.
            var propertyDescriptorCollection = TypeDescriptor.GetProperties(obj, true);
            foreach (PropertyDescriptor property in propertyDescriptorCollection)
            {
                // Every property with a matching name is processed. If no property matches,
                // nothing changes.
                if (property.Name == propertyName)
                {
                    //Replace existing attribute or add attribute if doesn't exist.
                    bool flag = false;
                    // Matching uses the exact runtime type, so an attribute of a subclass or base
                    // class of newAttribute's type counts as different and leads to an add rather
                    // than a replace.
                    foreach (Attribute attr in property.Attributes)
                    {
                        //Replaces Attribute, e.g.CategoryAttribute -> new CategoryAttribute.
                        if (attr.GetType() == newAttribute.GetType())
                        {
                            // The flag is set as soon as a same-type attribute is seen, even if
                            // the reflection write below cannot be done. In that case the add
                            // branch is also skipped and the property stays unchanged.
                            flag = true;
                            Type tProp = property.GetType();
                            // AttributeArray is a non-public property looked up by name on the
                            // descriptor's runtime type. If it is not found or has no setter, the
                            // change is silently skipped.
                            PropertyInfo pi1 = tProp.GetProperty("AttributeArray", BindingFlags.NonPublic | BindingFlags.Instance);
                            if (pi1 != null && pi1.CanWrite)
                            {
                                //get attributes from property via reflexion
                                var attributes = new Attribute[property.Attributes.Count];
                                // The attributes are copied into a fresh array. Every entry of
                                // newAttribute's type is swapped for newAttribute, and the other
                                // entries keep their values and order before the whole array is
                                // written back.
                                property.Attributes.CopyTo(attributes, 0);

                                //repair desired attribute
                                for (int i = 0; i < property.Attributes.Count; i++)
                                {
                                    if (attributes[i].GetType() == newAttribute.GetType())
                                        attributes[i] = newAttribute;
                                }
                                // set new attributes in property via reflexion
                                pi1.SetValue(property, attributes, null);
                            }
                        }
                    }

                    //If property has no such attribute, add it.
                    if (!flag)
                    {
                        Type tProp = property.GetType();
                        PropertyInfo pi2 = tProp.GetProperty("AttributeArray", BindingFlags.NonPublic | BindingFlags.Instance);
                        if (pi2 != null && pi2.CanWrite)
                        {
                            //get attributes from property via reflexion
                            AttributeCollection attributeColl = AttributeCollection.FromExisting(property.Attributes, newAttribute);
                            var attributes = new Attribute[attributeColl.Count];
                            attributeColl.CopyTo(attributes, 0);

                            // set new attributes in property via reflexion
                            pi2.SetValue(property, attributes, null);
                        }
                    }
                }

            }
        }

        /// <summary>
        /// Builds a dotted key from a type's full name and control names. With a parentView of type
        /// A.B.View named "view1" and a control named "txtName", the key is
        /// "A.B.View.view1.txtName". When both arguments are null, the result is an empty string.
        /// </summary>
        public static string GetHelpKey(Control parentView, Control control, bool showMessageOnEmptyName)
        {
            if (null == parentView && null == control)
                return string.Empty;

            if (control != null && string.IsNullOrEmpty(control.Name))
            {
                // The message is formatted whenever the control has no name but is only shown if
                // requested. The key is still built, so an empty name yields a key ending in a
                // dot, such as "A.B.View.view1.".
                string message =
                    string.Format(CultureInfo.InvariantCulture, Properties.Resources.RuntimeDesigner_NoControlNameSet,
                                  control.GetType().FullName);
                if (showMessageOnEmptyName)
                    MessageBox.Show(message);
            }

            // Reaching here with parentView null means control is non-null, because the both-null
            // case has already returned. The key is then two-part, built from the control alone.
            if(parentView == null)
                return control.GetType().FullName + "." + control.Name;

            // When the control is the view itself, the key names the view only, which avoids
            // repeating the name as a third part.
            if (parentView.Equals(control))
                return parentView.GetType().FullName + "." + parentView.Name;

            // A null control falls through to the two-part view key returned at the end.
            if (control != null && control.Name != null) 
                return parentView.GetType().FullName + "." + parentView.Name + "." + control.Name;

            return parentView.GetType().FullName + "." + parentView.Name;
        }

        /// <summary>
        /// A null object, or one that implements neither interface, is left unchanged. Each
        /// ReplaceOrAddAttribute call rewrites one attribute on one named property, so a property
        /// needing both a category and a display name takes two calls.
        /// </summary>
        public static void ModifyHelpLinkOrHelpLinkRefAttributes(object helpLinkOrHelpLinkRefObject)
        {
            if (helpLinkOrHelpLinkRefObject != null)
            {
                var helpLink = helpLinkOrHelpLinkRefObject as IHelpLink;
                if (helpLink != null)
                {
                    // Browsable:false for old properties to prevent confusion
                    Helpers.ReplaceOrAddAttribute(helpLink, "CustomParametersList", new BrowsableAttribute(false));

                    //set attribute to designable property HelpCommand
                    Helpers.ReplaceOrAddAttribute(helpLink, "HelpCommand", new CategoryAttribute("HelpData"));
                    // These display names are what the grid shows as labels, and
                    // BrowseHelpLinkItem compares against them.
                    Helpers.ReplaceOrAddAttribute(helpLink, "HelpCommand", new DisplayNameAttribute("Hilfe-Typ"));

                    //set attribute to designable property HelpFile
                    Helpers.ReplaceOrAddAttribute(helpLink, "HelpFile", new CategoryAttribute("HelpData"));
                    // "Hilfe-Datei-Name" is the label that makes BrowseHelpLinkItem open
                    // SelectHelpFilesForm.
                    Helpers.ReplaceOrAddAttribute(helpLink, "HelpFile", new DisplayNameAttribute("Hilfe-Datei-Name"));
                    
                    //set attribute to designable property HelpKey
                    Helpers.ReplaceOrAddAttribute(helpLink, "HelpKey", new ReadOnlyAttribute(false));
                    Helpers.ReplaceOrAddAttribute(helpLink, "HelpKey", new CategoryAttribute("HelpData"));
                    Helpers.ReplaceOrAddAttribute(helpLink, "HelpKey", new DisplayNameAttribute("Hilfe-Key"));

                    //set attribute to designable property HelpLinkType
                    Helpers.ReplaceOrAddAttribute(helpLink, "HelpLinkType", new CategoryAttribute("HelpData"));
                    Helpers.ReplaceOrAddAttribute(helpLink, "HelpLinkType", new DisplayNameAttribute("Type"));

                    //replace attributes from base class
                    Helpers.ReplaceOrAddAttribute(helpLink, "Key", new ReadOnlyAttribute(true));
                    Helpers.ReplaceOrAddAttribute(helpLink, "Key", new CategoryAttribute("HelpData"));
                    Helpers.ReplaceOrAddAttribute(helpLink, "Key", new DisplayNameAttribute("HelpLinkKey"));

                    //Browsable:false for not relevant properties
                    Helpers.ReplaceOrAddAttribute(helpLink, "Parent", new BrowsableAttribute(false));

                    //set attribute to designable property PopupHelp
                    Helpers.ReplaceOrAddAttribute(helpLink, "PopupHelp", new CategoryAttribute("HelpData"));
                    Helpers.ReplaceOrAddAttribute(helpLink, "PopupHelp", new DisplayNameAttribute("PopupHelp"));

                    //set attribute to designable property PresentationRef
                    Helpers.ReplaceOrAddAttribute(helpLink, "PresentationRef", new CategoryAttribute("HelpData"));
                    Helpers.ReplaceOrAddAttribute(helpLink, "PresentationRef", new DisplayNameAttribute("Text"));

                    //set attribute to designable property BasePresentationRef
                    Helpers.ReplaceOrAddAttribute(helpLink, "BasePresentationRef", new CategoryAttribute("HelpData"));
                    // "Symbol - Presentation" is the label that makes BrowseHelpLinkItem open
                    // HelpPresentationSelectionForm.
                    Helpers.ReplaceOrAddAttribute(helpLink, "BasePresentationRef",
                                                  new DisplayNameAttribute("Symbol - Presentation"));

                    //Browsable:false for not relevant properties
                    Helpers.ReplaceOrAddAttribute(helpLink, "Action", new BrowsableAttribute(false));

                    //set attribute to designable property ActionRef
                    Helpers.ReplaceOrAddAttribute(helpLink, "ActionRef", new DisplayNameAttribute("ActionKey"));
                }

                // This is a separate check rather than an else, so an object implementing both
                // interfaces gets both sets of attributes. Parent and PresentationRef receive the
                // same values from either set.
                var helpLinkRef = helpLinkOrHelpLinkRefObject as IHelpLinkRef;
                if (helpLinkRef != null)
                {
                    //Browsable:false for not relevant properties
                    Helpers.ReplaceOrAddAttribute(helpLinkRef, "HelpLink", new BrowsableAttribute(false));
                    Helpers.ReplaceOrAddAttribute(helpLinkRef, "HelpLinkWithoutState", new BrowsableAttribute(false));
                    Helpers.ReplaceOrAddAttribute(helpLinkRef, "HelpStateLinkRefs", new BrowsableAttribute(false));
                    Helpers.ReplaceOrAddAttribute(helpLinkRef, "HelpStateConditions", new BrowsableAttribute(false));

                    //set attribute to designable property IsContextHelp
                    Helpers.ReplaceOrAddAttribute(helpLinkRef, "IsContextHelp", new CategoryAttribute("HelpData"));
                    Helpers.ReplaceOrAddAttribute(helpLinkRef, "IsContextHelp",
                                                  new DisplayNameAttribute("Hilfelink erscheint bei F1"));

                    //set attribute to designable property IsHelpPanel
                    Helpers.ReplaceOrAddAttribute(helpLinkRef, "IsHelpPanel", new CategoryAttribute("HelpData"));
                    Helpers.ReplaceOrAddAttribute(helpLinkRef, "IsHelpPanel",
                                                  new DisplayNameAttribute("Hilfelink im HilfePanel anzeigen"));

                    //Browsable:false for not relevant properties
                    Helpers.ReplaceOrAddAttribute(helpLinkRef, "Parent", new BrowsableAttribute(false));

                    //set attribute to designable property PresentationRef
                    Helpers.ReplaceOrAddAttribute(helpLinkRef, "PresentationRef", new CategoryAttribute("HelpData"));
                    Helpers.ReplaceOrAddAttribute(helpLinkRef, "PresentationRef",
                                                  new DisplayNameAttribute("Text"));
                }
            }
        }

        /// <summary>
        /// Opens a selection dialog chosen by the label of the selected grid row. The result is
        /// true only when a dialog was shown, confirmed with OK and its value written. Any other
        /// label, or a grid without a selected object or item, returns false without showing
        /// anything.
        /// </summary>
        public static bool BrowseHelpLinkItem(PropertyGrid propertyGrid, HelpDataIssues helpDataIssues)
        {
            bool ret = false;
            if(propertyGrid != null && propertyGrid.SelectedObject != null && propertyGrid.SelectedGridItem != null)
            {
            // Dispatch is on the displayed label, not the property name, so these strings must
            // stay equal to the DisplayNameAttribute values set in
            // ModifyHelpLinkOrHelpLinkRefAttributes.
            switch (propertyGrid.SelectedGridItem.Label)
            {
                case "Hilfe-Datei-Name":
                    // The using block disposes the dialog whether or not the user confirms it.
                    using (var form = new SelectHelpFilesForm(helpDataIssues))
                    {
                        if (form.ShowDialog() == DialogResult.OK)
                        {
                            // The value is written through the row's PropertyDescriptor into the
                            // selected object. The Refresh that follows makes the grid redraw the
                            // new value.
                            propertyGrid.SelectedGridItem.PropertyDescriptor.SetValue(propertyGrid.SelectedObject, form.Selection);
                            propertyGrid.Refresh();
                            ret = true;
                        }
                    }
                    break;
                case "ActionKey":
                    using (var form = new SelectActionsForm(helpDataIssues))
                    {
                        if (form.ShowDialog() == DialogResult.OK)
                        {
                            propertyGrid.SelectedGridItem.PropertyDescriptor.SetValue(propertyGrid.SelectedObject, form.Selection);
                            propertyGrid.Refresh();
                            ret = true;
                        }
                    }
                    break;
                case "Symbol - Presentation":
                    using (var form = new HelpPresentationSelectionForm(helpDataIssues))
                    {
                        if (form.ShowDialog() == DialogResult.OK)
                        {
                            // This form exposes its result as SelectedPresentation rather than
                            // Selection.
                            propertyGrid.SelectedGridItem.PropertyDescriptor.SetValue(propertyGrid.SelectedObject, form.SelectedPresentation);
                            propertyGrid.Refresh();
                            ret = true;
                        }
                    }
                    break;
                }
            }
            return ret;
        }

        /// <summary>
        /// Returns true for exactly the three labels that BrowseHelpLinkItem handles, so both lists
        /// must be changed together. A null grid or no selected item returns false.
        /// </summary>
        public static bool ShouldDisableBrowseLabel(PropertyGrid propertyGrid)
        {
            if (propertyGrid != null && propertyGrid.SelectedGridItem != null)
            {
                if (propertyGrid.SelectedGridItem.Label == "ActionKey" || propertyGrid.SelectedGridItem.Label == "Hilfe-Datei-Name" || propertyGrid.SelectedGridItem.Label == "Symbol - Presentation")
                    return true;
            }
            return false;
        }

        /// <summary>
        /// For each help data handler, removes every link reference whose key equals the link's
        /// key. Afterwards it removes every help info that has no references left, including infos
        /// that already had none before the call. A null helpLink does nothing, and helpManager
        /// must be non-null.
        /// </summary>
        public static void RemoveHelpLinkRefsAndHelpInfos(IHelpLink helpLink, IHelpManager helpManager)
        {
            if (helpLink != null)
            {
                foreach (var helpDataHandler in helpManager.HelpDataHandlers)
                {
                    var keysHelpInfoToDelete = new List<IHelpInfo>();
                    foreach (var helpInfo in helpDataHandler.HelpInfos)
                    {
                        // Matches are collected first and removed afterwards, so the reference
                        // collection is not changed while it is being enumerated.
                        var helpLinkRefsToDelete = new List<IHelpLinkRef>();
                        foreach (var helpLinkRef in helpInfo.Value.HelpLinkRefs)
                        {
                            // The reference is cast to IKeyedObject to read its own Key, which is
                            // compared with the link's Key.
                            if (((IKeyedObject)helpLinkRef).Key == helpLink.Key)
                                helpLinkRefsToDelete.Add(helpLinkRef);
                        }

                        foreach (var helpLinkRef in helpLinkRefsToDelete)
                        {
                            helpInfo.Value.RemoveHelpLinkRef(helpLinkRef);
                        }
                        helpLinkRefsToDelete.Clear();

                        if (helpInfo.Value.HelpLinkRefs.Count == 0)
                            keysHelpInfoToDelete.Add(helpInfo.Value);
                    }

                    // Help infos are likewise removed only after the loop over HelpInfos has
                    // finished.
                    foreach (var helpInfo in keysHelpInfoToDelete)
                    {
                        helpDataHandler.RemoveHelpInfo(helpInfo);
                    }
                    keysHelpInfoToDelete.Clear();
                }
            }
        }

        /// <summary>
        /// Uses the same key match as RemoveHelpLinkRefsAndHelpInfos but only reads. It skips null
        /// infos, null reference lists, null references and references without a HelpLink. It
        /// always returns a list, which is empty when helpLink is null or nothing matches, and a
        /// reference is added once for each place it is found.
        /// </summary>
        public static IList<IHelpLinkRef> GetHelpLinkRefsFromHelpLink(IHelpLink helpLink, IHelpManager helpManager)
        {
            IList<IHelpLinkRef> helpLinkRefs = new List<IHelpLinkRef>();
            if (helpLink != null)
            {
                foreach (var helpDataHandler in helpManager.HelpDataHandlers)
                {
                    if (helpDataHandler.HelpInfos != null)
                    {
                        foreach (var helpInfo in helpDataHandler.HelpInfos)
                        {
                            if (helpInfo.Value != null && helpInfo.Value.HelpLinkRefs != null)
                            {
                                foreach (IHelpLinkRef helpLinkRef in helpInfo.Value.HelpLinkRefs)
                                {
                                    if (helpLinkRef != null && helpLinkRef.HelpLink != null &&
                                        ((IKeyedObject)helpLinkRef).Key == helpLink.Key)
                                    {
                                        helpLinkRefs.Add(helpLinkRef);
                                    }
                                }
                            }
                        }
                    }
                }
            }

            return helpLinkRefs;
        }

        /// <summary>
        /// Returns true at the first handler whose HelpLinks holds a value with the same Key,
        /// comparing the value's Key rather than the entry's own key. Both arguments must be
        /// non-null, and handlers with null HelpLinks are skipped.
        /// </summary>
        public static bool FindHelpLink(IHelpLink searchHelpLink, IHelpManager helpManager)
        {
            foreach (var helpDataHandler in helpManager.HelpDataHandlers)
            {
                if (helpDataHandler.HelpLinks != null)
                {
                    foreach (var helpLink in helpDataHandler.HelpLinks)
                    {
                        if (helpLink.Value.Key == searchHelpLink.Key)
                            return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Reads the grid's non-public gridView field, then that object's non-public labelWidth
        /// field. It returns 0 when the grid is null or either member is not found.
        /// </summary>
        public static int GetPropertyGridLabelWidth(PropertyGrid propertyGrid)
        {
            if (propertyGrid != null)
            {
                FieldInfo fieldInfo = propertyGrid.GetType().GetField("gridView", BindingFlags.NonPublic | BindingFlags.Instance);
                if (fieldInfo != null)
                {
                    var gridView = fieldInfo.GetValue(propertyGrid);
                    if (gridView != null)
                    {
                        FieldInfo fldInfo = gridView.GetType().GetField("labelWidth", BindingFlags.NonPublic | BindingFlags.Instance);
                        if (fldInfo != null)
                        {
                            // The field value is unboxed to int.
                            int labelWidth = (int)fldInfo.GetValue(gridView);
                            return labelWidth;
                        }
                    }
                }
            }
            return 0;
        }

        /// <summary>
        /// Moves the splitter by invoking the grid view's non-public MoveSplitterTo method with the
        /// width, rather than writing labelWidth directly. It does nothing when the grid is null or
        /// any member is not found.
        /// </summary>
        public static void SetPropertyGridLabelWidth(PropertyGrid propertyGrid, int labelWidth)
        {
            if (propertyGrid != null)
            {
                FieldInfo fieldInfo = propertyGrid.GetType().GetField("gridView", BindingFlags.NonPublic | BindingFlags.Instance);
                if (fieldInfo != null)
                {
                    var gridView = fieldInfo.GetValue(propertyGrid);
                    if (gridView != null)
                    {
                        MethodInfo methodInfo = gridView.GetType().GetMethod("MoveSplitterTo", BindingFlags.NonPublic | BindingFlags.Instance);
                        if (methodInfo != null)
                        {
                            methodInfo.Invoke(gridView, new object[] { labelWidth });
                        }
                    }
                }
            }
        }
    }
}
