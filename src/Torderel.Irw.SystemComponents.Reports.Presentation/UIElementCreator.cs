/*
 * Builds Windows Forms controls from XML elements that describe report properties. Create hands an
 * element to CreateInputControl, which picks a control from its ControlType attribute: first from
 * fixed names, then as a type name in several assemblies, and last as a smart part of the work
 * item. Every attribute of the element is then applied to a matching control property by
 * AssignStdProperties, either as a data binding when the attribute navigator is relative or as a
 * value converted by LoadValue. The element's text or child elements are then bound to the
 * control, all between BeginInit/BeginUpdate and EndUpdate/EndInit.
 */
using System;
using System.Windows.Forms;
using System.Xml;
using System.Xml.XPath;
using System.ComponentModel;
using Torderel.Framework.Diagnostics;
using Torderel.Framework.PresentationModel;
using Torderel.Framework.PresentationModel.SmartParts;
using Torderel.Framework.Windows.Controls;
using Torderel.Framework.WorkItemModel;

using Torderel.Irw.SystemComponents.Reports.Kernel;
using XPathTypeDescriptor = Torderel.Irw.SystemComponents.Reports.Kernel.XPathTypeDescriptor;
using Torderel.Irw.Kernel;


namespace Torderel.Irw.SystemComponents.Reports.Presentation
{
    public class UIElementCreator
    {
        /// <summary>
        /// Reads the DEID attribute and hands the element to CreateInputControl. A missing or empty
        /// DEID takes the overload that passes -1, while a non-numeric DEID makes Convert.ToInt32
        /// throw. Returns null for Category elements, since those create no control.
        /// </summary>
        public static Control Create(Control parent, XPathNavigator element, WorkItemBase workitem)
        {
            string deidAttr = element.GetAttribute("DEID", "");
            int deid = 0;
            Control uiElement = null;
            if (!string.IsNullOrEmpty(deidAttr))
            {
                deid = Convert.ToInt32(deidAttr);
                uiElement = CreateInputControl(parent, element, deid, workitem);
            }
            else
            {
                uiElement = CreateInputControl(parent, element, workitem);
            }

            return uiElement;
        }

        /// <summary>
        /// Within UIElementCreator this nested class hides the namespace-level myDESingleValue, so
        /// inside this class that name refers to this type.
        /// </summary>
        private class myDESingleValue
        {
            private myDESingleValue(object InternalValue, string StringValue)
            {
                m_InternalValue = InternalValue;
                m_StringValue = StringValue;
            }

            private object m_InternalValue = null;
            public object InternalValue
            {
                get
                {
                    return m_InternalValue;
                }
                set
                {
                    m_InternalValue = value;
                }
            }

            private string m_StringValue = null;
            [Browsable(true)]
            public string StringValue
            {
                get { return m_StringValue; }
                set { m_StringValue = value; }
            }

        }

        /// <summary>
        /// Passes -1 as deid for elements that carry no DEID attribute.
        /// </summary>
        private static Control CreateInputControl(Control parent, XPathNavigator navi, WorkItemBase workitem)
        {
            return CreateInputControl(parent, navi, -1, workitem);
        }


        /// <summary>
        /// Creates, configures and binds the control for one element, and throws
        /// ApplicationException when no control can be made, including when ControlType is missing
        /// or empty. Navigators are expected to be XPathNavigatorEx, since the TextEx case,
        /// CreateBinding and the attribute loop cast to it.
        /// </summary>
        private static Control CreateInputControl(Control parent, XPathNavigator navi, int deid, 
            WorkItemBase workitem)
        {
            Control control = null;
            string controlAttr = navi.GetAttribute("ControlType", "");
            string labelname = navi.GetAttribute("Name", "");
            System.Type type = null;

            // An empty ControlType skips all creation steps and ends in the exception below.
            if (controlAttr.Length > 0)
            {
                switch (controlAttr)
                {
                    case "Textbox":
                        control = new Text();
                        break;
                    case "TextEx":
                        // TextEx takes the Context variable of the navigator; a missing or
                        // non-IContext value is passed as null.
                        control = new TextEx(((XPathNavigatorEx)navi).Variablen["Context"] as IContext);
                        break;
                    case "Combobox":
                        control = new ComboboxEx();
                        break;
                    // These three names all produce the same OptionSet control.
                    case "Range":
                    case "OptionSet":
                    case "Radiobutton":
                        control = new OptionSet();
                        break;
                    case "Listbox":
                        control = new Listbox();
                        break;
                    case "Checkbox":
                        control = new CheckBox();
                        break;
                    case "NumericUpDown":
                    case "UpDown":
                        control = new UpDown();
                        break;
                    case "Button":
                        control = new System.Windows.Forms.Button();
                        break;
                    case "LinkLabel":
                        control = new LinkLabel();
                        break;
                    case "Workspacebox":
                        control = new Workspacebox(navi, workitem);
                        break;
                    case "Category":
                        // Category creates no control. It walks up from parent to the nearest
                        // ancestor whose type name ends in ".XmlPropertyView", attaches a Category
                        // to it, applies the element's attributes to that container and returns
                        // null. If no such ancestor exists, contr is null and no attributes are
                        // applied.
                        Control contr = parent;
                        while (contr != null && !contr.GetType().FullName.EndsWith(".XmlPropertyView"))
                        {
                            contr = contr.Parent;
                        }
                        new Category(navi, contr);
                        AssignDefaultProps(contr, navi);
                        return null;
                }
                if (control == null)
                {
                    // Unknown names are taken as full type names and looked up in the Windows
                    // Forms assembly, then in the assemblies of ExtendedTextBox, ExtendedGrid and
                    // this class; "System.Windows.Forms.TreeView" is found in the first. Only
                    // non-abstract Control types are created, through their parameterless
                    // constructor.
                    type = typeof(System.Windows.Forms.Button).Assembly.GetType(controlAttr, false);
                    if (type == null)
                        type = typeof(ExtendedTextBox).Assembly.GetType(controlAttr, false);
                    if (type == null)
                        type = typeof(ExtendedGrid).Assembly.GetType(controlAttr, false);
                    if (type == null)
                        type = typeof(UIElementCreator).Assembly.GetType(controlAttr, false);
                    if (type != null && typeof(Control).IsAssignableFrom(type) && !type.IsAbstract)
                        control = Activator.CreateInstance(type) as Control;
                }
                if (control == null)
                {
                    // As a last resort, asks the work item to add a smart part registered under
                    // the ControlType name, with a fresh GUID as its id, and uses its platform
                    // object with a transparent background.
                    ISmartPart smartpart = workitem.SmartPartManager.AddNewSmartPart(Guid.NewGuid().ToString(),
                        controlAttr, workitem);
                    if (smartpart != null)
                    {
                        control = smartpart.PlatformObject as Control;
                        control.BackColor = System.Drawing.Color.Transparent;
                    }
                }
            }
            if (control == null)
            {
                throw new System.ApplicationException("cant create Control" + navi.OuterXml);
            }

            // Controls that take an owner work item get it before any property or binding is
            // applied.
            IExtendedDflContext context = control as IExtendedDflContext;
            if (context != null)
            {
                context.OwnerWorkItem = workitem;
            }


            // The first text child is bound directly; the element children are collected only when
            // there is no text child, so textnav and listiter are never both set.
            XPathNodeIterator lis = navi.SelectChildren(XPathNodeType.Text);
            XPathNavigator textnav = null;
            XPathNodeIterator listiter = null;

            if (lis.MoveNext())
            {
                textnav = lis.Current;
            }
            if (textnav == null)
            {
                listiter = navi.SelectChildren(XPathNodeType.Element);
            }

            System.Type type2 = null;
            string type2Attr = navi.GetAttribute("Type", "");
            // Maps the Type attribute: Boolean, String, Number (int) and Datetime by name, other
            // names through Type.GetType; a missing or unresolved name falls back to string.
            switch (type2Attr)
            {
                case "Boolean":
                    type2 = typeof(bool);
                    break;
                case "String":
                    type2 = typeof(string);
                    break;
                case "Number":
                    type2 = typeof(int);
                    break;
                case "Datetime":
                    type2 = typeof(System.DateTime);
                    break;
                default:
                    if (type2Attr.Length > 0)
                        type2 = System.Type.GetType(type2Attr);
                    break;
            }
            if (type2 == null)
                type2 = typeof(string);
            if (textnav != null)
                textnav.ValueAs(type2);


            Guard.ArgumentNotNull(control, "Control sollte eigentlich nicht mehr null sein");

            ISupportInitialize suptControl = control as ISupportInitialize;
            try
            {
                // BeginInit and BeginUpdate are applied only if the control supports them; the
                // finally block ends both in reverse order even when applying properties or
                // bindings throws.
                if (suptControl != null) suptControl.BeginInit();
                CallMethod(control, "BeginUpdate");

                // XmlTag is set only on controls that have such a public property, while Tag
                // always gets the text navigator, which is null when the element has child
                // elements.
                SetProperty(control, "XmlTag", navi);
                control.Tag = textnav;
                control.Margin = UIStdSettings.Get().ControlMargin;

                // Attributes are applied before the data source or bindings are attached.
                AssignDefaultProps(control, navi);
                CreateComplexBinding(control, textnav, listiter);
            }
            finally
            {
                CallMethod(control, "EndUpdate");

                if (suptControl != null) suptControl.EndInit();

            }

            // Name joins Categorie and Name with a slash, as in "Layout/Width"; a missing
            // attribute reads as empty, giving "/Width".
            control.Name = navi.GetAttribute("Categorie", "") + '/' + labelname;


            return control;
        }


        private static void AssignDefaultProps(Control control, XPathNavigator navi)
        {
            if (control != null && navi != null)
            {
                AssignStdProperties(control, navi);
            }
        }

        /// <summary>
        /// Binds element content to the control: text goes to CreateBinding, a single Binding child
        /// sets DataSource from a service call, and other children become a BindingSource list.
        /// Controls without a DataSource property get no list.
        /// </summary>
        private static void CreateComplexBinding(Control control, XPathNavigator textnav, XPathNodeIterator listiter)
        {
            // A null listiter means the element had text, so a simple binding is enough.
            if (listiter == null)
            {
                CreateBinding(control, textnav);
                return;
            }
            XPathNodeIterator liste = listiter;
            if (liste != null && liste.Count > 0)
            {
                if (liste.Count == 1)
                {
                    XPathNodeIterator liste2 = liste.Clone();
                    // A lone Binding child is evaluated by InvokeServices with the Workitem and
                    // Context variables of its navigator, and the result becomes the DataSource;
                    // the method returns here whether or not the control has that property.
                    if (liste2.MoveNext() && liste2.Current.Name == "Binding")
                    {
                        XPathNavigatorEx bindingnavi = liste2.Current as XPathNavigatorEx;
                        WorkItem workitem = bindingnavi.Variablen["Workitem"] as WorkItem;
                        InvokeServices invokeservices = new InvokeServices(workitem.Services,
                            bindingnavi.Variablen["Context"] as IContext);
                        invokeservices.Binding = liste2.Current;
                        object o = invokeservices.Invoke();
                        System.Reflection.PropertyInfo pi = control.GetType().GetProperty("DataSource");
                        if (pi != null)
                        {
                            pi.SetValue(control, o, null);
                            XPathNavigatorEx changenavi = liste2.Current.Clone() as XPathNavigatorEx;
                            // When the Binding node has a ChangeOn attribute, each change of that
                            // node re-invokes the services and assigns the new result.
                            if (changenavi.MoveToAttribute("ChangeOn", ""))
                            {
                                changenavi.NodeChanged +=
                                    delegate(Object sender, XmlNodeChangedEventArgs e)
                                    {
                                        object o2 = invokeservices.Invoke();
                                        pi.SetValue(control, o2, null);
                                    };
                            }

                        }
                        return;
                    }
                }
                // Several children are bound as they stand; a single non-Binding child is treated
                // as a wrapper, so for <List><Item/><Item/></List> the two Item elements form the
                // list.
                if (listiter.Count > 1)
                {
                    liste = listiter.Clone();
                }
                else
                {
                    if (listiter.MoveNext())
                        liste = listiter.Current.SelectChildren(XPathNodeType.Element);
                }
                // Any failure while building or assigning the list is ignored, leaving the control
                // without a list data source.
                try
                {
                    // A ChangeOn attribute on an ancestor Description element makes node changes
                    // reassign the same BindingSource to DataSource.
                    XPathNavigatorEx changenavi = listiter.Current.SelectSingleNode("ancestor::Description/@ChangeOn") as XPathNavigatorEx;
                    Torderel.Irw.SystemComponents.Reports.Kernel.XPathTypeDescriptor.XPathDescriptorList liste2 = new XPathTypeDescriptor.XPathDescriptorList(liste);
                    BindingSource bs = new BindingSource(liste2, "");
                    System.Reflection.PropertyInfo pi = control.GetType().GetProperty("DataSource");
                    if (pi != null)
                    {
                        // The source is moved to position 1 before it is assigned and back to 0
                        // afterwards, so the control ends on the first item.
                        bs.Position = 1;
                        pi.SetValue(control, bs, null);
                        bs.Position = 0;
                        if (changenavi != null)
                        {
                            changenavi.NodeChanged +=
                                delegate(Object sender, XmlNodeChangedEventArgs e)
                                {
                                    pi.SetValue(control, bs, null);
                                };
                        }
                    }
                }
                catch (System.Exception)
                {
                }
            }
        }

        private static void bs_CurrentItemChanged(object sender, System.EventArgs e)
        {
        }

        private static void CreateBinding(Control control, XPathNavigator textnav)
        {
            if (textnav != null)
            {
                // textnav must be an XPathNavigatorEx. A non-relative text is copied once into
                // Text. A relative one is bound two-way: to SelectedValue if the control has it,
                // otherwise to Text, while controls with a Value property get no binding here.
                if (!(textnav as XPathNavigatorEx).IsRelative)
                {
                    control.Text = textnav.Value;
                }
                else
                {
                    System.Reflection.PropertyInfo pi = control.GetType().GetProperty("Value");
                    if (pi != null)
                    {
                        return;
                    }
                    pi = control.GetType().GetProperty("SelectedValue");
                    if (pi != null)
                    {
                        AddBinding(control, "SelectedValue", textnav);
                    }
                    else
                    {
                        AddBinding(control, "Text", textnav);
                    }
                }
            }
        }

        /// <summary>
        /// Applies every attribute of the element to the property of the same name on instance, for
        /// example Width="80" to Width; AssignProperty ignores attributes with no matching
        /// property. Each attribute must be an XPathNavigatorEx, because the foreach casts it.
        /// </summary>
        public static void AssignStdProperties(object instance, XPathNavigator navi)
        {
            foreach (XPathNavigatorEx attr in navi.Select("./@*"))
            {
                PropertyDescriptor prop = TypeDescriptor.GetProperties(instance)[attr.Name];
                AssignProperty(instance, attr, prop);
                continue;
            }
        }

        public static void AssignProperty(object instance, XPathNavigatorEx attr, PropertyDescriptor prop)
        {
            if (prop != null)
            {
                // Properties serialized by content cannot take an attribute value and are skipped
                // with a trace entry.
                bool Content = prop.Attributes.Contains(DesignerSerializationVisibilityAttribute.Content);
                if (Content)
                {
                    Helper.TraceInfo(Torderel.Irw.SystemComponents.Reports.ReportsOPCodes.UIPropsElements,
                        attr.Name + " has no Property");
                    return;
                }
                // Relative attributes become two-way bindings, but only on Controls; on other
                // instances they are ignored.
                if (attr.IsRelative)
                {
                    Control control = instance as Control;
                    if (control != null)
                    {
                        AddBinding(control, prop.Name, attr);
                    }
                }
                else
                {
                    object customvalue;
                    if (LoadValue(attr, prop.Converter, prop.PropertyType, out customvalue))
                    {
                        // Size values are passed through UIStdSettings.Scale before being set.
                        if (prop.PropertyType == typeof(System.Drawing.Size) && customvalue is System.Drawing.Size)
                        {
                            customvalue = UIStdSettings.Scale((System.Drawing.Size)customvalue);
                        }
                        prop.SetValue(instance, customvalue);
                    }

                }
            }
        }

        private static void AddBinding(Control control, String propertyName, XPathNavigator nav)
        {
            try
            {
                XPathNavigatorEx xnav = nav as XPathNavigatorEx;
                // The binding gets its own clone, so later moves of the caller's navigator do not
                // shift the bound node.
                xnav = xnav.Clone() as XPathNavigatorEx;
                // Binds to BindingValue of the navigator with formatting enabled and updates both
                // sides on every property change; any failure is traced and leaves the control
                // unbound.
                Binding b = control.DataBindings.Add(propertyName, xnav, "BindingValue", true);
                if (b != null)
                {
                    b.ControlUpdateMode = ControlUpdateMode.OnPropertyChanged;
                    b.DataSourceUpdateMode = DataSourceUpdateMode.OnPropertyChanged;
                }
            }
            catch (Exception ex)
            {
                Helper.TraceException(Torderel.Irw.SystemComponents.Reports.ReportsOPCodes.UIPropsElements, ex);
            }
        }

        private static void Binding_Format(object sender, ConvertEventArgs e)
        {
            Binding bound = sender as Binding;
        }

        private static void Binding_Parse(object sender, ConvertEventArgs e)
        {
            Binding bound = sender as Binding;
        }

        /// <summary>
        /// Converts an attribute value to outtype, trying these in order: the property's converter
        /// from an invariant string ("10, 20" for a Size), the converter from Base64 bytes, XPath
        /// typed conversion, and for serializable types Base64 binary deserialization. Returns true
        /// only if a non-null value results. An exception in the converter or decoding steps is
        /// traced and ends the attempt without trying the later steps.
        /// </summary>
        private static bool LoadValue(XPathNavigator attr, System.ComponentModel.TypeConverter converter, Type outtype,
            out object value)
        {
            value = null;
            try
            {
                if (converter != null)
                {
                    if (converter.CanConvertFrom(typeof(string)))
                    {
                        value = converter.ConvertFromInvariantString(attr.Value);
                    }
                    else if (converter.CanConvertFrom(typeof(Byte[])))
                    {
                        Byte[] b = Convert.FromBase64String(attr.Value);
                        value = converter.ConvertFrom(b);
                    }
                }
                if (value == null)
                {
                    try
                    {
                        // A failed typed conversion is swallowed so the serialization fallback can
                        // still run.
                        value = attr.ValueAs(outtype);
                    }
                    catch
                    { }
                }
                if (value == null && outtype.IsSerializable)
                {
                    Byte[] b = Convert.FromBase64String(attr.Value);
                    // An empty attribute decodes to zero bytes and leaves value null, so the
                    // result is false.
                    if (b.Length > 0)
                    {
                        System.Runtime.Serialization.Formatters.Binary.BinaryFormatter bf =
                            new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
                        // Deserialization goes through ExpectedTypeBinder, which limits which
                        // types the stream may name.
                        bf.Binder = new ExpectedTypeBinder(outtype);
                        System.IO.MemoryStream ms = new System.IO.MemoryStream(b);
                        value = bf.Deserialize(ms);
                    }

                }
            }
            catch (Exception e)
            {
                Helper.TraceException(Torderel.Irw.SystemComponents.Reports.ReportsOPCodes.UIPropsElements, e);
                Helper.TraceInfo(Torderel.Irw.SystemComponents.Reports.ReportsOPCodes.UIPropsElements,
                    string.Format("cant LoadValue {0} to Combobox-Value \nException:{1}", value, e));
            }
            return (value != null);
        }

        /// <summary>
        /// Resolves each type named in a serialized stream and throws SerializationException for
        /// names that do not load or that fail IsAllowed.
        /// </summary>
        internal sealed class ExpectedTypeBinder : System.Runtime.Serialization.SerializationBinder
        {
            private readonly Type m_ExpectedType;

            internal ExpectedTypeBinder(Type expectedType)
            {
                m_ExpectedType = expectedType;
            }

            public override Type BindToType(string assemblyName, string typeName)
            {
                Type type = Type.GetType(typeName + ", " + assemblyName, false);
                if (type == null || !IsAllowed(type))
                {
                    throw new System.Runtime.Serialization.SerializationException("type not allowed: " + typeName);
                }
                return type;
            }

            private bool IsAllowed(Type type)
            {
                // Arrays are judged by their element type, so int[][] counts as int.
                while (type.IsArray)
                {
                    type = type.GetElementType();
                }
                if (type == m_ExpectedType || type.IsPrimitive || type.IsEnum || type == typeof(string)
                    || type == typeof(decimal) || type == typeof(DateTime))
                {
                    return true;
                }
                // Any other type is accepted only when it comes from the expected type's own
                // assembly and that assembly is not in the global assembly cache.
                return type.Assembly == m_ExpectedType.Assembly && !type.Assembly.GlobalAssemblyCache;
            }
        }

        /// <summary>
        /// Invokes a public parameterless method by name if the type has one, and does nothing
        /// otherwise.
        /// </summary>
        private static void CallMethod(object o, string method)
        {
            System.Reflection.MethodInfo mi_beginInit = o.GetType().GetMethod(method, new Type[0]);
            if (mi_beginInit != null)
            {
                mi_beginInit.Invoke(o, new object[0]);
            }
        }
        /// <summary>
        /// Sets a public property by name if the type has one, and does nothing otherwise; a value
        /// of the wrong type still throws from SetValue.
        /// </summary>
        private static void SetProperty(object o, string property, object val)
        {
            System.Reflection.PropertyInfo pi = o.GetType().GetProperty(property);
            if (pi != null)
            {
                pi.SetValue(o, val, null);
            }
        }

    }
}
