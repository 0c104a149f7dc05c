/*
 * Holds one report job's description: its type, subtype, name, application, data mode and XML
 * node, plus references to the server, the variables, and the print and message managers. ReadXml
 * and WriteXml carry only the scalar values, as attributes, and the node, under a Node element.
 * The server, variables and managers are never written, so a read job has none of them and its
 * node document has no server or variables. TeilAnwendung maps the application name to the name of
 * an accounting area.
 */
using System;
using System.Text;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.Xml.XPath;

using Torderel.Framework.Diagnostics;
using Torderel.Framework.Messages;

using Torderel.Irw.SystemComponents.Reports.Interface;

namespace Torderel.Irw.SystemComponents.Reports.Kernel
{
  /// <summary>
  /// A report job description. Clone copies it, giving a deep copy of hierarchical variables only;
  /// an extended Node gets its own navigator over the same document, while Server and the managers
  /// stay shared references.
  /// </summary>
  [Serializable]
  public class JobDefinition : IJobDefinition, ICloneable, IXmlSerializable
  {
    private JobTypes m_Job;
    private JobSubTypes m_JobSub;
    private string m_Name;
    private string m_Application;
    private IXPathNavigable m_Node;
    private IReportServer m_Server;
    private IVariablen m_Variablen;
    private IPrintManager m_PrintManager;


    /// <summary>
    /// New instances start in Fetch mode, but ReadXml uses None when the attribute is missing.
    /// </summary>
    private DataModes m_DataMode = DataModes.Fetch;
    private IMessageManager m_MessageManager;
    /// <summary>
    /// Copy does not transfer this, so a clone starts without a message collection.
    /// </summary>
    private IMessageCollection m_MessageCollection;

    public JobTypes Job
    {
      get
      {
        return this.m_Job;
      }
      set
      {
        this.m_Job = value;
      }
    }

    public JobSubTypes JobSub
    {
      get
      {
        return this.m_JobSub;
      }
      set
      {
        this.m_JobSub = value;
      }
    }

    public string Name
    {
      get
      {
        return this.m_Name;
      }
      set
      {
        this.m_Name = value;
      }
    }

    public string Application
    {
      get
      {
        return this.m_Application;
      }
      set
      {
        this.m_Application = value;
      }
    }

    public IXPathNavigable Node
    {
      get
      {
        return this.m_Node;
      }
      set
      {
        this.m_Node = value;
      }
    }

    public IReportServer Server
    {
      get
      {
        return this.m_Server;
      }
      set
      {
        this.m_Server = value;
      }
    }

    public IVariablen Variablen
    {
      get
      {
        return this.m_Variablen;
      }
      set
      {
        this.m_Variablen = value;
      }
    }

    public DataModes DataMode
    {
      get
      {
        return this.m_DataMode;
      }
      set
      {
        this.m_DataMode = value;
      }
    }

    public IPrintManager PrintManager
    {
      get
      {
        return this.m_PrintManager;
      }
      set
      {
        this.m_PrintManager = value;
      }
    }

    public IMessageManager MessageManager
    {
      get
      {
        return this.m_MessageManager;
      }
      set
      {
        this.m_MessageManager = value;
      }
    }

    public IMessageCollection MessageCollection
    {
      get { return m_MessageCollection; }
      set { m_MessageCollection = value; }
    }

    public override string ToString()
    {
      return this.ToString(string.Empty);
    }

    public string ToString(string format)
    {
      return JobDefinition.ToString(this, format);
    }

    /// <summary>
    /// A format starting with 'e' or 'E' appends the node's outer XML, and only when Node is an
    /// XPathNavigatorEx. The first line reads like "Application = fibu; Name = X; Job = ...;
    /// Datamode = Fetch".
    /// </summary>
    public static string ToString(IJobDefinition jobdefinition, string format)
    {
      bool extended = false;
      if (!string.IsNullOrEmpty(format))
        extended = char.ToLower(format[0]) == 'e';
      StringBuilder stringBuilder = new StringBuilder();
      stringBuilder.AppendFormat("Application = {0}; Name = {1}; Job = {2}; Datamode = {3}", new object[4]{
        jobdefinition.Application,
        jobdefinition.Name,
        jobdefinition.Job,
        jobdefinition.DataMode
      });
      stringBuilder.AppendLine();
      if (extended)
      {
        stringBuilder.AppendLine("Node:");
        XPathNavigatorEx navigatorEx = jobdefinition.Node as XPathNavigatorEx;
        if (navigatorEx != null)
          stringBuilder.AppendLine(navigatorEx.OuterXml);
      }
      return stringBuilder.ToString();
    }

    /// <summary>
    /// Checks prefixes of the lowercased name in order: "anlag", then "fibu" or any "finanz", then
    /// "bilanz" or "jahr", then "kost". For example, "FibuPlus" gives "Finanzbuchführung" and an
    /// unknown name is returned unchanged. A null or empty Application fails the Guard.
    /// </summary>
    public string TeilAnwendung
    {
      get
      {
        string application = this.Application;
        Guard.ArgumentNotNullOrEmptyString(application, "Application");
        string lower = application.ToLower();
        if (lower.StartsWith("anlag"))
          return "Anlagenbuchführung";
        if (lower.StartsWith("fibu") || lower.Contains("finanz"))
          return "Finanzbuchführung";
        if (lower.StartsWith("bilanz") || lower.StartsWith("jahr"))
          return "Jahresabschluss";
        return lower.StartsWith("kost") ? "Kostenrechnung" : this.Application;
      }
    }

    public object Clone()
    {
      JobDefinition jobDefinition = new JobDefinition();
      jobDefinition.Copy(this);
      return jobDefinition;
    }

    public void Copy(IJobDefinition source)
    {
      this.m_Application = source.Application;
      this.m_DataMode = source.DataMode;
      this.m_Job = source.Job;
      this.m_JobSub = source.JobSub;
      this.m_Name = source.Name;
      // Only an extended navigator is cloned; any other node object is shared with the source.
      this.m_Node = source.Node is XPathNavigatorEx ? ((XPathNavigatorEx) source.Node).Clone() : source.Node;
      this.m_Server = source.Server;
      // Only BaseVariablen can be cloned hierarchically; other variable sets stay shared with the
      // source.
      BaseVariablen baseVariablen = source.Variablen as BaseVariablen;
      if (baseVariablen != null)
        this.m_Variablen = (IVariablen) baseVariablen.CloneHierarchically();
      else
        this.m_Variablen = source.Variablen;
      // An extended node is a navigator of its own here, so re-pointing its variables leaves what
      // the source's node sees unchanged.
      XPathNavigatorEx navigatorEx = this.m_Node as XPathNavigatorEx;
      if (navigatorEx != null)
        navigatorEx.Variablen = this.m_Variablen;
      this.m_MessageManager = source.MessageManager;
      this.m_PrintManager = source.PrintManager;
    }

    public XmlSchema GetSchema()
    {
      return (XmlSchema) null;
    }

    /// <summary>
    /// A missing enum attribute becomes None, while an unknown enum name makes Enum.Parse throw.
    /// Without a Node descendant the method returns early and leaves Node unchanged.
    /// </summary>
    public void ReadXml(XmlReader reader)
    {
      this.Application = reader.GetAttribute("Application");
      this.DataMode = (DataModes)System.Enum.Parse(typeof(DataModes), reader.GetAttribute("DataMode") ?? DataModes.None.ToString());
      this.Job = (JobTypes)System.Enum.Parse(typeof(JobTypes), reader.GetAttribute("Job") ?? JobTypes.None.ToString());
      this.JobSub = (JobSubTypes)System.Enum.Parse(typeof(JobSubTypes), reader.GetAttribute("JobSub") ?? JobSubTypes.None.ToString());
      this.Name = reader.GetAttribute("Name");
      if (!reader.ReadToDescendant("Node"))
        return;
      // This consumes the Node start tag so that ReadSubtree loads the job's XML element into a
      // document with no server or variables.
      reader.ReadStartElement();
      XmlDocumentEx xmlDocumentEx = new XmlDocumentEx((IReportServer) null, (IVariablen) null);
      xmlDocumentEx.Load(reader.ReadSubtree());
      this.Node = (IXPathNavigable) xmlDocumentEx.DocumentElement.CreateNavigator();
      // Steps past the loaded element, then consumes the Node end tag and the enclosing element's
      // end tag, matching the layout WriteXml writes.
      reader.Read();
      reader.ReadEndElement();
      reader.ReadEndElement();
    }

    public void WriteXml(XmlWriter writer)
    {
      writer.WriteAttributeString("Application", this.Application);
      writer.WriteAttributeString("DataMode", this.DataMode.ToString());
      writer.WriteAttributeString("Job", this.Job.ToString());
      writer.WriteAttributeString("JobSub", this.JobSub.ToString());
      writer.WriteAttributeString("Name", this.Name);
      writer.WriteStartElement("Node");
      // Node must be set and must give an XPathNavigatorEx; otherwise this cast throws.
      XPathNavigatorEx xpathNavigatorEx = (XPathNavigatorEx)this.Node.CreateNavigator();
      writer.WriteNode((XPathNavigator) xpathNavigatorEx, false);
      writer.WriteEndElement();
    }
  }
}
