/*
 * Resolves and runs service methods described by an XML Binding element, whose Source attribute
 * names a method as "Namespace.Type.Method(...)" and whose child elements hold the arguments.
 * Assign Binding before calling Invoke. GetMethod loads the service through the type catalog, and
 * FindMethod picks the overload whose parameter types fit the child elements' names. A leading
 * context parameter is filled from the stored IContext rather than from XML. When no method and
 * service are found, Invoke treats Source as a type name and builds an object from the first child
 * element. Catalog lookups and XML template and serialization helpers complete the class.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Reflection.Emit;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.XPath;
using Torderel.Framework.Collections;
using Torderel.Framework.Diagnostics;
using Torderel.Framework.PlugInModel;
using Torderel.Framework.ServiceModel;

using Torderel.Irw.SystemComponents.Reports.Interface;
using Torderel.Irw.Kernel;
using Torderel.Irw.SystemComponents.Data.MetaData.Interface;
using Torderel.Framework.Data.DataObjects;
using Torderel.Irw.SystemComponents.Data.Interface;

namespace Torderel.Irw.SystemComponents.Reports.Kernel
{
  /// <summary>
  /// Instances keep the services, context and binding they were given, but LookupAllServices shares
  /// the static key list with every instance.
  /// </summary>
  public class InvokeServices
  {
    private readonly ServiceCollection m_Services;
    private readonly IContext m_Context;
    /// <summary>
    /// The Binding element that Invoke reads; it stays null until the Binding setter has validated
    /// it.
    /// </summary>
    private IXPathNavigable m_Element;
    /// <summary>
    /// Filled by Finder while LookupAllServices walks the type catalog; LookupAllServices recreates
    /// it on each call.
    /// </summary>
    private static List<string> FinderListe;

    public InvokeServices(ServiceCollection services)
      : this(services, (IContext) null)
    {
    }

    public InvokeServices(ServiceCollection services, IJobDefinition jobdefinition)
    {
      this.m_Services = services;
      // The context comes from the job's "Context" variable; if that value is not an IContext, the
      // context stays null.
      if (jobdefinition != null)
        this.m_Context = jobdefinition.Variablen["Context"] as IContext;
    }

    public InvokeServices(ServiceCollection services, IContext context)
    {
      this.m_Services = services;
      this.m_Context = context;
    }

    public IXPathNavigable Binding
    {
      get
      {
        return this.m_Element;
      }
      // Rejects null, an element with no navigator, and any element not named "Binding"; the node
      // is stored before these checks run.
      set
      {
        Guard.ArgumentNotNull(value, "binding element null");
        this.m_Element = value;
        XPathNavigator navigator = this.m_Element.CreateNavigator();
        Guard.ArgumentNotNull(navigator, "cannot create navigator");
        Guard.ArgumentMatchesCondition(navigator.Name == "Binding", "not a binding-node");
      }
    }

    /// <summary>
    /// Returns the method's return value, or on the fallback path an object built from the first
    /// child element; it stays null when nothing could be built.
    /// </summary>
    public object Invoke()
    {
      Guard.ArgumentNotNull(this.m_Element, "no element available");
      XPathNavigator navigator = this.m_Element.CreateNavigator();
      object service;
      MethodInfo method = this.GetMethod(navigator, out service);
      object result = null;
      string source = navigator.GetAttribute("Source", string.Empty);
      if (method != null && service != null)
      {
        result = this.Invoke(navigator, service, method);
      }
      else
      {
        Helper.TraceInfo(ReportsOPCodes.Common, "No Methodinfo...");
        // Fallback path: Source is looked up as a type, first in the type catalog and then through
        // Type.GetType.
        Type type = this.LoadType(source);
        IDataObjectsContext doContext = 
          this.m_Services.Get<IMetaDataSpecificService>().DataObjectsContext;
        if (type == null)
        {
          type = Type.GetType(source);
          if (type == null)
          {
            try
            {
              DataObjectList dataObjectList = new DataObjectList(source, doContext, (DataTable) null);
              IDataObject dataObject = DataObject.CreateDataObject((IDataObjectList) null, source, doContext, false);
              dataObjectList.Add(dataObject);
            }
            catch (Exception ex)
            {
              Helper.TraceError(ReportsOPCodes.CallThird, ex);
            }
          }
        }
        else
        {
          // Only the first child element of the binding is used to build the result.
          XPathNodeIterator xpathNodeIterator = navigator.Select("./*");
          if (xpathNodeIterator.MoveNext())
          {
            // GetObject falls back to a default instance for any type other than string, so the
            // later attempts run only when it yields null.
            result = this.GetObject(xpathNodeIterator.Current, type);
            if (result == null)
            {
              // A clone is passed because GetDataObject moves the navigator over the element's
              // children.
              result = InvokeServices.GetDataObject(xpathNodeIterator.Current.Clone(), type, doContext);
              if (result == null)
              {
                // Source is also tried as the name of an interface that the loaded type
                // implements.
                Type interfaceType = type.GetInterface(source);
                if (interfaceType != null)
                  result = this.GetObject(xpathNodeIterator.Current, interfaceType);
              }
            }
          }
        }
      }
      return result;
    }

    /// <summary>
    /// Arguments are matched to parameters by the child's Name attribute, not by position. A
    /// parameter with no matching child still gets a value from GetObject: the context, null for
    /// string, or a default instance.
    /// </summary>
    private object Invoke(XPathNavigator binding, object service, MethodInfo mi)
    {
      ParameterInfo[] parameters = mi.GetParameters();
      object[] arguments = new object[parameters.Length];
      for (int index = 0; index < parameters.Length; ++index)
      {
        ParameterInfo pi = parameters[index];
        XPathNavigator parameter = binding.SelectSingleNode("./*[@Name='" + pi.Name + "']");
        object obj = this.GetObject(parameter, pi);
        if (obj != null)
          arguments[index] = obj;
      }
      try
      {
        // Reflection wraps any exception from the called method. Here it is traced together with
        // the service type and null is returned, so a failed call looks the same as a null result.
        return mi.Invoke(service, arguments);
      }
      catch (Exception ex)
      {
        if (service != null)
        {
          Type type = service.GetType();
          Helper.TraceError(ReportsOPCodes.CallThird, "Exception aufgetreten bei Service:  " + type.FullName);
        }
        Helper.TraceError(ReportsOPCodes.CallThird, ex);
        return null;
      }
    }

    private object GetObject(XPathNavigator mappedo, ParameterInfo pi)
    {
      Type parameterType = pi.ParameterType;
      return this.GetObject(mappedo, parameterType);
    }

    /// <summary>
    /// Context-typed parameters always get the stored context, whatever the XML holds. Otherwise
    /// the whole element, tags included, is deserialized, so its name must be the serializer's root
    /// name for the type. For example, &lt;int Name="count"&gt;5&lt;/int&gt; gives 5 for
    /// typeof(int).
    /// </summary>
    private object GetObject(XPathNavigator mappedo, Type type)
    {
      object obj = null;
      if (InvokeServices.IsContextParam(type))
      {
        obj = this.m_Context;
      }
      else
      {
        try
        {
          XmlSerializer xmlSerializer = new XmlSerializer(type);
          string outerXml = mappedo.OuterXml;
          try
          {
            // Empty elements, and elements with empty inner XML, are not deserialized and fall
            // through to the default below.
            if (!mappedo.IsEmptyElement)
            {
              if (mappedo.InnerXml != string.Empty)
              {
                using (TextReader textReader = new StringReader(outerXml))
                  obj = xmlSerializer.Deserialize(textReader);
              }
            }
          }
          catch (Exception ex)
          {
            Helper.TraceError(ReportsOPCodes.CallThird, ex);
          }
        }
        catch (Exception ex)
        {
          Helper.TraceError(ReportsOPCodes.CallThird, ex);
        }
        if (obj == null)
        {
          if (type == typeof (string))
          {
            obj = null;
          }
          else
          {
            // A default instance, for example 0 for int; a type without a parameterless
            // constructor throws here, and this call is not caught.
            obj = Activator.CreateInstance(type);
          }
        }
      }
      return obj;
    }

    /// <summary>
    /// Builds a one-row DataObjectList named after the element. Each child element's text is
    /// converted with the property's type converter and stored in row 0 under the child's name. For
    /// example, &lt;Konto&gt;&lt;Nummer&gt;4711&lt;/Nummer&gt;&lt;/Konto&gt; sets row 0's "Nummer"
    /// from "4711". Any exception yields null.
    /// </summary>
    private static object GetDataObject(XPathNavigator mappedo, Type type, IDataObjectsContext doContext)
    {
      object obj = null;
      try
      {
        DataObjectList dataObjectList = new DataObjectList(mappedo.Name, doContext, (DataTable) null);
        object instance = dataObjectList.AddNew();
        if (mappedo.MoveToFirstChild())
        {
          do
          {
            // The property lookup ignores case; if no property matches, the assignment below
            // throws and the whole build returns null.
            PropertyDescriptor propertyDescriptor = TypeDescriptor.GetProperties(instance).Find(mappedo.Name, true);
            XPathNodeIterator xpathNodeIterator = mappedo.SelectChildren(XPathNodeType.Text);
            // Children without a text node are skipped and keep the new row's value.
            if (xpathNodeIterator.MoveNext())
              dataObjectList[0][mappedo.Name] = propertyDescriptor.Converter.ConvertFromString(xpathNodeIterator.Current.Value);
          }
          while (mappedo.MoveToNext());
        }
        obj = dataObjectList;
      }
      catch (Exception ex)
      {
        Helper.TraceError(ReportsOPCodes.Common, ex);
      }
      return obj;
    }

    private MethodInfo GetMethod(XPathNavigator bindingnav, out object service)
    {
      string attribute = bindingnav.GetAttribute("Source", string.Empty);
      return this.GetMethod(attribute, bindingnav, (object[]) null, out service);
    }

    /// <summary>
    /// Splits the name at the first '(' and the last dot before it. For example,
    /// "A.B.IService.Run(x)" gives type "A.B.IService" and method "Run". The text inside the
    /// parentheses is ignored, and the type name must itself contain a dot. A malformed name or an
    /// unloadable service returns null, while a loaded service without a matching method throws.
    /// </summary>
    private MethodInfo GetMethod(string name, XPathNavigator bindingnav, object[] args, out object service)
    {
      service = null;
      int length = name.IndexOf('(');
      if (length < 0)
        return null;
      string qualifiedName = name.Substring(0, length);
      int lastDot = qualifiedName.LastIndexOf('.');
      if (lastDot < 0)
        return null;
      string typeName = qualifiedName.Substring(0, lastDot);
      string function = qualifiedName.Substring(lastDot + 1, qualifiedName.Length - lastDot - 1);
      int startIndex = typeName.LastIndexOf('.');
      if (startIndex < 0)
        return null;
      service = this.LoadService(typeName);
      if (service == null)
      {
        Helper.TraceError(ReportsOPCodes.CallThird, "Service " + name + " not found.");
        return null;
      }
      Type type = service.GetType();
      if (type == null)
      {
        Helper.TraceError(ReportsOPCodes.CallThird, "Type " + name + " not found.");
        return null;
      }
      MethodInfo method = this.FindMethod(service, function, bindingnav, args);
      if (method == null)
      {
        // The message lists each child's element name and Name attribute, for example "Method
        // Run('context', int count) not found".
        string strValue = "'context'";
        if (bindingnav != null)
        {
          foreach (XPathNavigator xpathNavigator in bindingnav.SelectChildren(XPathNodeType.Element))
          {
            string elementName = xpathNavigator.Name;
            string attribute = xpathNavigator.GetAttribute("Name", string.Empty);
            if (strValue != null)
              strValue += ", ";
            strValue = strValue + elementName + " " + attribute;
          }
        }
        string errorMessage = string.Format("Method {0}({1}) not found", function, strValue);
        Helper.TraceError(ReportsOPCodes.CallThird, errorMessage);
        throw new ApplicationException(errorMessage);
      }
      return method;
    }

    /// <summary>
    /// Without a binding, the overload is chosen by the exact runtime types of args, or by name
    /// alone when args is null. With a binding, the number of child elements must equal the number
    /// of parameters, or be one less when the first parameter is a context type.
    /// </summary>
    private MethodInfo FindMethod(object service, string function, XPathNavigator bindingnav, object[] args)
    {
      if (bindingnav == null)
      {
        if (args != null)
        {
          Type[] types = new Type[args.Length];
          for (int index = 0; index < args.Length; ++index)
            types[index] = args[index].GetType();
          return service.GetType().GetMethod(function, types);
        }
        return service.GetType().GetMethod(function);
      }
      MethodInfo[] methods = service.GetType().GetMethods();
      XPathNodeIterator xpathNodeIterator = bindingnav.Select("./*");
      foreach (MethodInfo methodInfo in methods)
      {
        if (string.Compare(methodInfo.Name, function, StringComparison.Ordinal) == 0)
        {
          ParameterInfo[] parameters = methodInfo.GetParameters();
          if (parameters.Length > 0)
          {
            bool hasContextParam = InvokeServices.IsContextParam(parameters[0].ParameterType);
            if (hasContextParam)
            {
              if (xpathNodeIterator.Count + 1 != parameters.Length)
                continue;
            }
            else if (xpathNodeIterator.Count != parameters.Length)
              continue;
            bool mismatch = false;
            for (int index = hasContextParam ? 1 : 0; index < parameters.Length; ++index)
            {
              XPathNavigator navigator = bindingnav.SelectSingleNode("./*[" + (1 + index - (hasContextParam ? 1 : 0)).ToString(CultureInfo.CurrentCulture) + "]");
              if (navigator == null)
              {
                mismatch = true;
                break;
              }
              Type type = this.GetType(navigator.Name);
              // A child fits when its element name resolves to an assignable type, or equals the
              // parameter type's simple name. Unknown names resolve to null, and
              // IsAssignableFrom(null) is false, so only the name test can then succeed.
              if (!parameters[index].ParameterType.IsAssignableFrom(type) && parameters[index].ParameterType.Name != navigator.Name)
              {
                mismatch = true;
                break;
              }
            }
            if (mismatch)
              continue;
            return methodInfo;
          }
          // A parameterless overload matches only when the binding has no children.
          if (parameters.Length == 0 && !bindingnav.HasChildren)
            return methodInfo;
        }
      }
      return null;
    }

    /// <summary>
    /// XSD primitive names are checked first, then Type.GetType with case ignored and no exception
    /// on failure. A nullable type is reduced to its underlying type, so "int?" and
    /// Nullable&lt;int&gt; both give int.
    /// </summary>
    private Type GetType(string typ)
    {
      Type fromSoapPrimitivType = this.GetFromSOAPPrimitivType(typ);
      if (fromSoapPrimitivType != null)
        return fromSoapPrimitivType;
      Type type = Type.GetType(typ, false, true);
      return type == null ? null : Nullable.GetUnderlyingType(type) ?? type;
    }

    private Type GetFromSOAPPrimitivType(string typ)
    {
      // The trailing '?' is dropped and the name lowercased. Following XSD naming, "byte" is
      // signed (sbyte) and "unsignedByte" is byte, and "date", "time" and "dateTime" all map to
      // DateTime.
      switch (typ.TrimEnd('?').ToLower(CultureInfo.CurrentCulture))
      {
        case "int":
          return typeof (int);
        case "boolean":
          return typeof (bool);
        case "short":
          return typeof (short);
        case "long":
          return typeof (long);
        case "float":
          return typeof (float);
        case "double":
          return typeof (double);
        case "decimal":
          return typeof (Decimal);
        case "datetime":
          return typeof (DateTime);
        case "unsignedbyte":
          return typeof (byte);
        case "byte":
          return typeof (sbyte);
        case "unsignedshort":
          return typeof (ushort);
        case "unsignedint":
          return typeof (uint);
        case "unsignedlong":
          return typeof (ulong);
        case "date":
          return typeof (DateTime);
        case "time":
          return typeof (DateTime);
        case "string":
          return typeof (string);
        default:
          return null;
      }
    }

    /// <summary>
    /// Returns the static type T when source is null or T is Nullable&lt;&gt;, otherwise the
    /// runtime type. For example, GetRealType&lt;object&gt;("x") gives string and
    /// GetRealType&lt;int?&gt;(5) gives Nullable&lt;int&gt;.
    /// </summary>
    public static Type GetRealType<T>(T source)
    {
      Type type = typeof (T);
      return (object) source == null || Nullable.GetUnderlyingType(type) != null ? type : source.GetType();
    }

    private static bool IsContextParam(Type type)
    {
      // Also true for any type that implements IContext or IContextBmj, found through its
      // interfaces.
      if (type == typeof (Context) || type == typeof (IContext) || type == typeof (IContextBmj))
        return true;
      foreach (Type @interface in type.GetInterfaces())
      {
        if (InvokeServices.IsContextParam(@interface))
          return true;
      }
      return false;
    }

    /// <summary>
    /// Accepts at most one fewer element child than parameters. Every parameter not of type Context
    /// needs a child with the same Name whose element name equals the parameter type's simple name.
    /// </summary>
    private bool CheckParameter(MethodInfo mi, XPathNavigator parameter)
    {
      ParameterInfo[] parameters = mi.GetParameters();
      int childCount = 0;
      foreach (object _ in parameter.SelectChildren(XPathNodeType.Element))
        ++childCount;
      if (childCount > parameters.Length - 1)
        return false;
      for (int index = 0; index < parameters.Length; ++index)
      {
        if (parameters[index].ParameterType != typeof (Context))
        {
          XPathNodeIterator xpathNodeIterator = parameter.Select("./*[@Name='" + parameters[index].Name + "']");
          if (xpathNodeIterator.MoveNext())
          {
            if (string.Compare(xpathNodeIterator.Current.Name, parameters[index].ParameterType.Name, StringComparison.Ordinal) != 0)
              return false;
          }
          else
            return false;
        }
      }
      return true;
    }

    private static bool Finder(string key, Type type)
    {
      // Records every key the catalog passes in and returns false for each one.
      InvokeServices.FinderListe.Add(key);
      return false;
    }

    /// <summary>
    /// Returns, sorted, the catalog keys whose registered type carries ServiceAttribute, inherited
    /// ones included.
    /// </summary>
    public List<string> LookupAllServices()
    {
      InvokeServices.FinderListe = new List<string>();
      List<string> stringList = new List<string>();
      ITypeCatalog typeCatalog = this.m_Services.Get<ITypeCatalog>();
      typeCatalog.FindAll(new TypeCatalogPredicate(InvokeServices.Finder));
      foreach (string key in InvokeServices.FinderListe)
      {
        Type registeredType = typeCatalog.GetRegisteredType(key);
        if (registeredType != null && registeredType.IsDefined(typeof (ServiceAttribute), true))
          stringList.Add(key);
      }
      stringList.Sort();
      return stringList;
    }

    public Dictionary<string, MethodInfo> LookupAllMethodes(string key)
    {
      Dictionary<string, MethodInfo> dictionary = new Dictionary<string, MethodInfo>();
      ITypeCatalog typeCatalog = this.m_Services.Get<ITypeCatalog>();
      // The key must also name an interface of the registered type; its public methods declared
      // directly on it are keyed by their signature text.
      Type type = typeCatalog.GetRegisteredType(key, true).GetInterface(key);
      foreach (MethodInfo method in type.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public))
        dictionary.Add(method.ToString(), method);
      return dictionary;
    }

    /// <summary>
    /// With services, the catalog key leads to the registered type, then to that type's interface
    /// of the same name, and then to the service registered for that interface; the Guard calls
    /// stop at any missing step. Without services, the first loaded assembly defining the name gets
    /// a new instance.
    /// </summary>
    private object LoadService(string name)
    {
      object service = null;
      if (this.m_Services != null)
      {
        ITypeCatalog typeCatalog = this.m_Services.Get<ITypeCatalog>();
        Guard.ArgumentNotNull(typeCatalog, "can't get TypeCatalog");
        Type type = typeCatalog.GetRegisteredType(name);
        Guard.ArgumentNotNull(type, "did't get realtype");
        Type interfaceType = type.GetInterface(name);
        Guard.ArgumentNotNull(interfaceType, "did't get interfacetype");
        service = this.m_Services.Get(interfaceType);
      }
      else
      {
        foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
        {
          Type type = assembly.GetType(name);
          if (type != null)
          {
            return Activator.CreateInstance(type);
          }
        }
      }
      return service;
    }

    /// <summary>
    /// Requires services; Invoke relies on it for the fallback path.
    /// </summary>
    private Type LoadType(string name)
    {
      ITypeCatalog typeCatalog = this.m_Services.Get<ITypeCatalog>();
      Guard.ArgumentNotNull(typeCatalog, "can't get TypeCatalog");
      return typeCatalog.GetRegisteredType(name);
    }

    /// <summary>
    /// Produces a template binding for the method, with one element per non-context parameter
    /// holding a default instance of that parameter's serialized XML. Each parameter type other than
    /// string needs a parameterless constructor.
    /// </summary>
    public static object SerializeMethod(MethodInfo mi)
    {
      Guard.ArgumentNotNull(mi, "mi");
      StringBuilder output = new StringBuilder();
      XmlWriterSettings settings = new XmlWriterSettings()
      {
        ConformanceLevel = ConformanceLevel.Fragment,
        Indent = true,
        NewLineHandling = NewLineHandling.Entitize,
        NewLineOnAttributes = false,
        OmitXmlDeclaration = true
      };
      using (XmlWriter writeTo = XmlWriter.Create(output, settings))
      {
        writeTo.WriteStartElement("Binding", string.Empty);
        Type declaringType = mi.DeclaringType;
        string name = declaringType.Name;
        writeTo.WriteAttributeString("Name", name);
        string fullName = declaringType.FullName;
        // Source ends in "()" so that GetMethod finds a '('; the overload is then chosen from the
        // parameter elements written below.
        string str = string.Format("{0}.{1}()", fullName, mi.Name);
        writeTo.WriteAttributeString("Source", str);
        foreach (ParameterInfo parameter in mi.GetParameters())
        {
          if (!InvokeServices.IsContextParam(parameter.ParameterType))
          {
            XmlSerializer xmlSerializer = new XmlSerializer(parameter.ParameterType);
            object o = parameter.ParameterType == typeof (string) ? string.Empty : Activator.CreateInstance(parameter.ParameterType);
            XmlDocument xmlDocument = new XmlDocument();
            XPathNavigator navigator = xmlDocument.CreateNavigator();
            using (XmlWriter writer = navigator.AppendChild())
            {
              writer.WriteStartElement("aaa");
              xmlSerializer.Serialize(writer, o);
              writer.WriteEndElement();
            }
            XPathNavigator xpathNavigator = navigator.SelectSingleNode("/aaa/*[1]");
            if (xpathNavigator != null)
            {
              // Only the root's name and inner XML are copied, so the root's attributes are
              // dropped; an int parameter "count" becomes an int element with Name="count" and
              // content 0.
              writeTo.WriteStartElement(xpathNavigator.Name);
              writeTo.WriteAttributeString("Name", parameter.Name);
              writeTo.WriteRaw(Environment.NewLine);
              writeTo.WriteRaw(xpathNavigator.InnerXml);
              writeTo.WriteRaw(Environment.NewLine);
              writeTo.WriteEndElement();
            }
          }
        }
        writeTo.WriteEndElement();
      }
      return output.ToString();
    }

    public static string SerializeObject(object param)
    {
      try
      {
        // Wraps the serialized object in a Root element. On any failure, including a null param,
        // the exception text is returned in place of the XML.
        StringBuilder output = new StringBuilder();
        using (XmlWriter writeTo = XmlWriter.Create(output))
        {
          writeTo.WriteStartElement("Root", string.Empty);
          XmlSerializer xmlSerializer = new XmlSerializer(param.GetType());
          xmlSerializer.Serialize(writeTo, param);
          writeTo.WriteEndElement();
        }
        return output.ToString();
      }
      catch (Exception ex)
      {
        Helper.TraceError(ReportsOPCodes.Common, ex);
        return ex.ToString();
      }
    }

    public object ExecuteMethod(string servicemethod, object[] args)
    {
      object service;
      // The "()" lets the name pass GetMethod's parsing. With no binding, the overload is found
      // from the runtime types of args, and exceptions from the call itself propagate. The empty
      // string comes back only when no method is found without an exception.
      MethodInfo method = this.GetMethod(servicemethod + "()", (XPathNavigator) null, args, out service);
      if (method != null)
        return method.Invoke(service, args);
      return "";
    }
  }
}
