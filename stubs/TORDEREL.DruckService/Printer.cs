// The print service's printer object and the structures of a document's layout (margins, paper format, duplex form,
// head and foot, printer, general printer), as the print service stand-in (DvbsPrintSrv.cs) hands them out: COM
// dispatch objects. Their callers cast them to interfaces they declare themselves (the program's DVBSPrintSrv.cs embeds IOlePrinter and the
// IPSOleStruct* interfaces as local types); Mono does not take two such embedded interfaces as the same type, so each
// object is handed out through a proxy that answers every interface whose members the object has and calls them by
// name, as a dispatch object's QueryInterface and Invoke do. A structure is got and set by value, as the service's
// structures are: each Get*Object gives a copy, each Set*Object copies the values in. The printers are those of the
// machine (System.Drawing's installed printers); the default printer is the system's.
using System;
using System.Drawing.Printing;
using System.Linq;
using System.Reflection;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;

namespace TORDEREL.DruckService.Interop.DVBSPrintSrv
{
    /// <summary>Hands out an object as a dispatch object: castable to any interface whose members it has, called by name.</summary>
    internal sealed class DispatchProxy : RealProxy, IRemotingTypeInfo
    {
        private readonly object m_Target;

        private DispatchProxy(object target)
            : base(target is MarshalByRefObject ? target.GetType() : typeof(MarshalByRefObject))
        {
            m_Target = target;
        }

        /// <summary>The dispatch object of a target.</summary>
        public static object Create(object target)
        {
            return new DispatchProxy(target).GetTransparentProxy();
        }

        /// <summary>The object behind a dispatch object (the object itself when it is none).</summary>
        public static object TargetOf(object dispatch)
        {
            DispatchProxy proxy = dispatch != null && RemotingServices.IsTransparentProxy(dispatch) ? RemotingServices.GetRealProxy(dispatch) as DispatchProxy : null;
            return proxy != null ? proxy.m_Target : dispatch;
        }

        public string TypeName { get; set; }

        /// <summary>The object's own types, and every interface whose methods it has by name and number of arguments.</summary>
        public bool CanCastTo(Type type, object o)
        {
            return type.IsInstanceOfType(m_Target) || (type.IsInterface && type.GetMethods().All(m => Find(m.Name, m.GetParameters().Length) != null));
        }

        /// <summary>Calls the object's member of the same name; an argument the caller left out arrives as null.</summary>
        public override IMessage Invoke(IMessage msg)
        {
            IMethodCallMessage call = (IMethodCallMessage)msg;
            object[] args = call.Args.Select(a => a == Type.Missing ? null : a).ToArray();
            MethodInfo method = Find(call.MethodName, args.Length);
            if (method == null)
            {
                return new ReturnMessage(new MissingMethodException(m_Target.GetType().Name, call.MethodName), call);
            }
            try
            {
                ParameterInfo[] parameters = method.GetParameters();
                object[] values = args.Select((a, i) => Convert(a, parameters[i].ParameterType.IsByRef ? parameters[i].ParameterType.GetElementType() : parameters[i].ParameterType)).ToArray();
                object result = method.Invoke(m_Target, values);
                Type returnType = ((MethodInfo)call.MethodBase).ReturnType;
                return new ReturnMessage(Convert(result, returnType), values, values.Length, call.LogicalCallContext, call);
            }
            catch (TargetInvocationException ex)
            {
                return new ReturnMessage(ex.InnerException, call);
            }
        }

        /// <summary>An enumeration's value as its number or a number as the enumeration (the caller's and the object's
        /// types of a dispatch member may differ so, as a dispatch call's variants do not).</summary>
        private static object Convert(object value, Type type)
        {
            if (value == null || type == typeof(void) || type.IsInstanceOfType(value) || !(value is Enum || value.GetType().IsPrimitive))
            {
                return value;
            }

            return type.IsEnum ? Enum.ToObject(type, value) : System.Convert.ChangeType(value, type);
        }

        private MethodInfo Find(string name, int arguments)
        {
            return m_Target.GetType().GetMethods().FirstOrDefault(m => m.Name == name && m.GetParameters().Length == arguments);
        }
    }

    /// <summary>The margins of a layout in 1/10 mm (-1: undefined).</summary>
    public class PSOleStructMargins
    {
        public short nTop { get; set; }

        public short nBottom { get; set; }

        public short nLeft { get; set; }

        public short nRight { get; set; }

        /// <summary>Marks all margins undefined.</summary>
        public void SetUndef()
        {
            nTop = nBottom = nLeft = nRight = -1;
        }
    }

    /// <summary>The paper format of a layout: orientation (1 portrait, 2 landscape) and paper size as a printer's device
    /// mode gives them, length and width in 1/10 mm, the format's name.</summary>
    public class PSOleStructFormat
    {
        public short nOrientation { get; set; } = 1;

        public short nPaperSize { get; set; } = (short)PaperKind.A4;

        public short nPaperLength { get; set; } = 2970;

        public short nPaperWidth { get; set; } = 2100;

        public string strPaperFormat { get; set; } = "A4";

        /// <summary>Marks the format undefined.</summary>
        public void SetUndef()
        {
            nOrientation = nPaperSize = nPaperLength = nPaperWidth = -1;
            strPaperFormat = string.Empty;
        }
    }

    /// <summary>The duplex form of a layout: the gutter in 1/10 mm.</summary>
    public class PSOleStructDuplexForm
    {
        public short nBundsteg { get; set; }
    }

    /// <summary>Head and foot of a layout: their distances in 1/10 mm, whether odd and even pages and the first page
    /// differ.</summary>
    public class PSOleStructHeadAndFoot
    {
        public short nHeadMargin { get; set; }

        public short nFootMargin { get; set; }

        public short bOddEven { get; set; }

        public short bFirstPage { get; set; }
    }

    /// <summary>The printer of a layout: empty for the default printer.</summary>
    public class PSOleStructPrinter
    {
        public string strPrinterName { get; set; } = string.Empty;
    }

    /// <summary>The print service's printer: the machine's printers, the default printer and the general printer, which
    /// stands in for every document's own printer while it is activated.</summary>
    public class OlePrinterClass
    {
        private PSOleStructGeneralPrinter m_GeneralPrinter = new PSOleStructGeneralPrinter { strPrinterName = string.Empty };
        private bool m_GeneralPrinterActivated;

        /// <summary>The name of the system's default printer (empty when no printer is installed).</summary>
        public string GetDefaultPrinterName()
        {
            return PrinterSettings.InstalledPrinters.Count > 0 ? new PrinterSettings().PrinterName : string.Empty;
        }

        /// <summary>The printer a document with this printer prints on: the general printer while it is activated, else
        /// the printer itself where it is installed, else the default printer; its driver and port are not known here.</summary>
        public void GetPSPrinterData(ref string printer, ref string driver, ref string port, ref bool printToFile, ref object devMode)
        {
            printer = GetPrinterName(m_GeneralPrinterActivated && !string.IsNullOrEmpty(m_GeneralPrinter.strPrinterName) ? m_GeneralPrinter.strPrinterName : printer, null);
            driver = string.Empty;
            port = string.Empty;
            printToFile = false;
            devMode = null;
        }

        /// <summary>Whether the printer (an installed one, or the default printer for none) can print on both sides.</summary>
        public bool IsDuplexPrinter(string printer)
        {
            PrinterSettings settings = Settings(printer);
            return settings != null && settings.IsValid && settings.CanDuplex;
        }

        public bool IsGeneralPrinterActivated()
        {
            return m_GeneralPrinterActivated;
        }

        /// <summary>A copy of the general printer.</summary>
        public object GetGeneralPrinterObject()
        {
            return DispatchProxy.Create(new PSOleStructGeneralPrinter { strPrinterName = m_GeneralPrinter.strPrinterName });
        }

        /// <summary>Takes the general printer's values.</summary>
        public void SetGeneralPrinterObject(object generalPrinter)
        {
            m_GeneralPrinter = new PSOleStructGeneralPrinter { strPrinterName = ((PSOleStructGeneralPrinter)DispatchProxy.TargetOf(generalPrinter)).strPrinterName };
        }

        public void ActivateGeneralPrinter(bool activate)
        {
            m_GeneralPrinterActivated = activate;
        }

        /// <summary>The printer's name where it is installed, else the default printer's (so for the setting
        /// "Standarddrucker").</summary>
        public string GetPrinterName(string printer, object defaultValue)
        {
            return Installed(printer) ? printer : GetDefaultPrinterName();
        }

        /// <summary>The printer's duplex setting (1 simplex, 2 vertical, 3 horizontal), as its default page settings give it.</summary>
        public int GetDuplex(string printer)
        {
            PrinterSettings settings = Settings(printer);
            return settings != null && settings.IsValid ? (int)settings.Duplex : (int)Duplex.Simplex;
        }

        /// <summary>The names of the installed printers.</summary>
        public void GetPrinterList(ref object list, int outputFormat)
        {
            list = PrinterSettings.InstalledPrinters.Cast<string>().Cast<object>().ToArray();
        }

        /// <summary>No PDF printer: no PDF printer driver is installed (the PDF parameter manager's tool is none; the
        /// service writes PDFs with its own tool).</summary>
        public void GetPDFPrinterData(ref int paramSetId, ref string printer, ref string driver, ref string port, ref object devMode, ref int type)
        {
            throw new System.Runtime.InteropServices.COMException("Es ist kein PDF-Drucker installiert.", unchecked((int)0x80040154));
        }

        /// <summary>The printer a document prints on, as GetPSPrinterData resolves it.</summary>
        internal string Resolve(string printer)
        {
            string driver = null, port = null;
            bool printToFile = false;
            object devMode = null;
            GetPSPrinterData(ref printer, ref driver, ref port, ref printToFile, ref devMode);
            return printer;
        }

        private static bool Installed(string printer)
        {
            return !string.IsNullOrEmpty(printer) && PrinterSettings.InstalledPrinters.Cast<string>().Contains(printer);
        }

        /// <summary>The settings of an installed printer, of the default printer for none, null for another name.</summary>
        private static PrinterSettings Settings(string printer)
        {
            PrinterSettings settings = new PrinterSettings();
            if (Installed(printer))
            {
                settings.PrinterName = printer;
            }
            return string.IsNullOrEmpty(printer) || Installed(printer) ? settings : null;
        }
    }
}
