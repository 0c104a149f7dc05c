/*
 * Shows a dialog for browsing the service interfaces registered in a work item and picking one
 * method, whose serialized form becomes SerialInfo. On load, the upper grid is filled with one Row
 * per service key from InvokeServices. Selecting or expanding a service loads its interface
 * methods through the ITypeCatalog. Selecting a method passes it to InvokeServices.SerializeMethod
 * and shows the result in the read-only text box. Workitem must be set before the form loads, and
 * the caller reads SerialInfo after the dialog returns OK.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using Torderel.Framework.Windows.Controls;
using Torderel.Framework.Collections;
using System.ComponentModel;
using Torderel.Irw.SystemComponents.Reports.Kernel;
using Torderel.Framework.WorkItemModel;
using Torderel.Framework.Windows.Forms;

namespace Torderel.Irw.SystemComponents.Reports.Diagnostics
{
    public partial class ServicesAsXML : Form
    {
        Torderel.Framework.WorkItemModel.WorkItem m_Workitem;
        ExtendedGrid m_GridServices;
        ExtendedGrid m_GridMethods;

        /// <summary>
        /// Holds the latest serialized method text; it is emptied when serialization fails.
        /// </summary>
        string m_SerialInfo;

        public string SerialInfo
        {
            get { return m_SerialInfo; }
            set { m_SerialInfo = value; }
        }

        /// <summary>
        /// Read during Load and in every lookup, so it must be assigned before the form is shown.
        /// </summary>
        public WorkItem Workitem
        {
            get { return m_Workitem; }
            set { m_Workitem = value; }
        }

        public ServicesAsXML()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Both grids are built here rather than in the designer and docked into the two split
        /// panels. The wait cursor is restored in finally even if a lookup throws.
        /// </summary>
        private void ServicesAsXML_Load(object sender, EventArgs e)
        {
            Cursor c = Cursor.Current;
            try
            {
                Cursor.Current = Cursors.WaitCursor;

                m_GridServices = new ExtendedGrid();
                m_GridServices.Dock = DockStyle.Fill;
                m_GridServices.Visible = true;
                m_GridServices.Parent = m_SplitContainer.Panel1;
                m_GridServices.SelectionChanged += new EventHandler<Torderel.Framework.Windows.Controls.SelectionChangedEventArgs>(m_GridServices_SelectionChanged);
                m_GridServices.RowExpanding += new EventHandler<Torderel.Framework.Windows.Controls.RowCancelEventArgs>(m_GridServices_RowExpanding);
                m_GridMethods = new ExtendedGrid();
                m_GridMethods.Dock = DockStyle.Fill;
                m_GridMethods.Visible = true;
                m_GridMethods.Parent = m_SplitContainer.Panel2;
                m_GridMethods.SelectionChanged += new EventHandler<Torderel.Framework.Windows.Controls.SelectionChangedEventArgs>(m_GridMethods_SelectionChanged);
                InvokeServices iv = new InvokeServices(m_Workitem.Services);
                m_GridServices.DataSource = new BindingSource();
                (m_GridServices.DataSource as BindingSource).DataSource = LookupAllServicesMethodes();
                m_GridServices.FilterVisible = true; // unable to set in designer
            }
            finally
            {
                Cursor.Current = c;
            }
        }

        /// <summary>
        /// Fills a service's method list the first time its row is expanded, so methods are only
        /// looked up for services the user opens.
        /// </summary>
        void m_GridServices_RowExpanding(object sender, Torderel.Framework.Windows.Controls.RowCancelEventArgs e)
        {
            Row r = e.CurrentRow.BindedObject as Row;
            if (r == null)
                return;

            // the first time the service is expanded load all methodes and save them in the service
            if (r.MethodList.Count == 1 && r.MethodList[0] == null)
            {
                r.MethodList.Clear();
                foreach (MethodInfo mi in LookupAllMethodes(r.ServiceKey))
                {
                    r.MethodList.Add(new MethodInfoEx() { MethodInfo = mi });
                }
            }
        }
        /// <summary>
        /// A selected service row lists its methods as plain MethodInfo objects in the lower grid.
        /// Any other bound object, such as an expanded method child row, is serialized directly. An
        /// empty selection makes Rows[0] throw, and the exception is only traced.
        /// </summary>
        void m_GridServices_SelectionChanged(object sender, Torderel.Framework.Windows.Controls.SelectionChangedEventArgs e)
        {
            try
            {
                Row r = e.Selection.Rows[0].BindedObject as Row;
                if (r != null)
                {
                    InvokeServices iv = new InvokeServices(m_Workitem.Services);
                    m_GridMethods.DataSource = new List<MethodInfo>(LookupAllMethodes(r.ServiceKey));
                }
                else
                    CreateSerialInfo(e.Selection.Rows[0].BindedObject);
            }
            catch(Exception ex)
            {
                Helper.TraceError(ReportsOPCodes.Common, ex);
            }
        }
        void m_GridMethods_SelectionChanged(object sender, Torderel.Framework.Windows.Controls.SelectionChangedEventArgs e)
        {
            try
            {
                CreateSerialInfo(e.Selection.Rows[0].BindedObject);
            }
            catch (Exception ex)
            {
                Helper.TraceError(ReportsOPCodes.Common, ex);
            }
        }

        /// <summary>
        /// create serialial info from bindingobject.
        /// The method return null if no serial info was created
        /// </summary>
        MethodInfo CreateSerialInfo(object o)
        {
            try
            {
                MethodInfoEx miex = o as MethodInfoEx;
                MethodInfo mi = o as MethodInfo;
                if (miex != null)
                    mi = miex.MethodInfo;

                m_SerialInfo = InvokeServices.SerializeMethod(mi).ToString();
                m_ButtonInsert.Enabled = !String.IsNullOrEmpty(m_SerialInfo);
                m_FunktionsText.Text = m_SerialInfo;
                return mi;
            }
            catch (Exception ex)
            {
                Helper.TraceError(ReportsOPCodes.Common, ex);
                // The text box and button keep their previous state here; only SerialInfo is
                // cleared.
                m_SerialInfo = "";
            }
            return null;
        }

        void SetFunktionsLabel(MethodInfo mi)
        {
            // With no method, a fixed German placeholder text is shown instead of a signature.
            if (mi == null)
                m_FunktionsText.Text = "keine Funktion ausgewählt";
            else
                m_FunktionsText.Text = GetSignature(mi);
        }

        private void m_ButtonInsert_Click(object sender, EventArgs e)
        {
            // The caller takes SerialInfo after this OK result; Cancel gets its result from the
            // designer setting.
            this.DialogResult = DialogResult.OK; // send to editor
            Close();
        }

        /// <summary>
        /// Wraps a MethodInfo so the grid shows only the readable Function column, because the raw
        /// MethodInfo property is hidden with Browsable(false).
        /// </summary>
        class MethodInfoEx
        {
            public string Function
            {
                get
                {
                    return GetSignature(MethodInfo);
                }
            }

            [Browsable(false)]
            public MethodInfo MethodInfo { get; set; }
            public override string ToString()
            {
                return Function;
            }

        }

        class Row
        {
            /// <summary>
            /// The null placeholder gives each new row one child entry before any lookup, which
            /// RowExpanding then detects and replaces.
            /// </summary>
            public Row()
            {
                MethodList = new BindingList<MethodInfoEx>();
                MethodList.Add(null);
            }
            public string ServiceKey { get; set; }
            public BindingList<MethodInfoEx> MethodList { get; set; }
        }

        IEnumerable<Row> LookupAllServicesMethodes()
        {
            InvokeServices iv = new InvokeServices(m_Workitem.Services);
            List<string> sl = iv.LookupAllServices();
            foreach (var l in sl)
            {
                Row r = new Row();
                r.ServiceKey = l;
                yield return r;
            }
        }

        /// <summary>
        /// The registered type for the key is resolved, and then its interface with the same name
        /// is used, taking only the public methods it declares itself. The lookup runs before any
        /// yield because C# does not allow yield inside a try with a catch. On any failure,
        /// including a missing interface, a single null is yielded instead of an empty sequence.
        /// </summary>
        IEnumerable<MethodInfo> LookupAllMethodes(string key)
        {
            MethodInfo[] mis = null;
            try
            {
                ITypeCatalog c = m_Workitem.Services.Get<ITypeCatalog>();
                Type t = c.GetRegisteredType(key, true);
                Type i = t.GetInterface(key);
                mis = i.GetMethods(BindingFlags.Static | BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly);
            }
            catch (Exception ex)
            {
                Helper.TraceError(ReportsOPCodes.Common, ex);
            }
            if (mis == null)
            {
                yield return null;
                yield break;
            }
            foreach (MethodInfo mi in mis)
            {
                yield return mi;
            }
        }
        /// <summary>
        /// The return type comes first, then the modifiers, then the name and parameters. For an
        /// interface method string Find(int id), the result is "string public abstract virtual
        /// Find(int id)", with two spaces before the name.
        /// </summary>
        static string GetSignature(MethodInfo methodinfo)
        {
            bool first = true;
            StringBuilder sb = new StringBuilder(TypeName(methodinfo.ReturnType));
            sb.Append(' ');
            if (methodinfo.IsPrivate)
                sb.Append("private ");
            else if (methodinfo.IsPublic)
                sb.Append("public ");
            if (methodinfo.IsAbstract)
                sb.Append("abstract ");
            if (methodinfo.IsStatic)
                sb.Append("static ");
            if (methodinfo.IsVirtual)
                sb.Append("virtual ");

            sb.Append(' ');
            sb.Append(methodinfo.Name + "(");
            foreach (ParameterInfo param in methodinfo.GetParameters())
            {
                if (first)
                    first = false;
                else
                    sb.Append(", ");
                // An out or ref parameter's type is a by-ref type, so TypeName gives its full name
                // with a trailing ampersand, for example "System.Int32&".
                if (param.IsOut)
                    sb.Append("out ");
                else if (param.ParameterType.IsByRef)
                    sb.Append("ref ");
                sb.Append(TypeName(param.ParameterType));
                sb.Append(' ');
                sb.Append(param.Name);
            }
            sb.Append(")");
            return sb.ToString();

        }

        /// <summary>
        /// Only String, Int32, Decimal, Object and Void get C# keywords; other non-generic types
        /// use FullName, for example "System.DateTime".
        /// </summary>
        public static string TypeName(Type type)
        {
            Type nullableType = Nullable.GetUnderlyingType(type);
            // The underlying Name is used rather than an alias, so int? becomes "Int32?".
            if (nullableType != null)
                return nullableType.Name + "?";

            if (!type.IsGenericType)
                switch (type.Name)
                {
                    case "String": return "string";
                    case "Int32": return "int";
                    case "Decimal": return "decimal";
                    case "Object": return "object";
                    case "Void": return "void";
                    default: return type.FullName;
                }

            // The backtick suffix is cut from the generic name and the arguments are formatted
            // recursively with no spaces, so Dictionary<string,int> gives
            // "Dictionary<string,int>".
            StringBuilder sb = new StringBuilder(type.Name.Substring(0, type.Name.IndexOf('`')));
            sb.Append('<');
            bool first = true;
            foreach (Type t in type.GetGenericArguments())
            {
                if (!first)
                    sb.Append(',');
                first = false;
                sb.Append(TypeName(t));
            }
            sb.Append('>');
            return sb.ToString();
        }
    }
}
