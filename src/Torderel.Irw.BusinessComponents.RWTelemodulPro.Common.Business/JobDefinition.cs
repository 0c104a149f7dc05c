/*
 * Holds the settings of one job in plain get/set properties, describes the job as text, derives a
 * display name for its application area and makes copies of itself. Clone builds an empty instance
 * and fills it through Copy, which takes over most settings from any IJobDefinition. Filename,
 * Anmeldungstyp, MeldungenAusgeben, Handle and MessageCollection are not taken over, so a clone
 * keeps its defaults for them. A BaseVariablen container is not shared directly: the copy gets a
 * child scope whose lookups fall through to the source's variables.
 */
using System;
using System.Xml.XPath;
using Torderel.Framework.Interop;
using Torderel.Framework.Messages;
using Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface;

namespace Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Business
{
  /// <summary>
  /// Beschreibung eines Jobs.
  /// </summary>
  public class JobDefinition : IJobDefinition, ICloneable
  {
    #region Declaration Section

    /// <summary>
    /// Each new instance gets its own GUID string. Copy overwrites it with the source's value, so a
    /// clone carries the same runtime identifier as its original.
    /// </summary>
    private string runtimeGUID = Guid.NewGuid().ToString();

    private JobTypes m_Job;
    private JobSubTypes m_JobSub;
    private string m_Filename;
    private string m_Name;
    private string m_Application;
    private IPrintManager m_PrintManager;

    private int m_Anmeldungstyp;
    private IXPathNavigable m_Node;
    private IVariablen m_Variablen;
    private DataModes m_DataMode = DataModes.Start;
    private bool m_MeldungenAusgeben;

    private nint m_Handle = 0;
    private IMessageManager m_MessageManager;
    private IMessageCollection m_MessageCollection;

    #endregion

    #region Properties

    public JobTypes Job
    {
      get { return m_Job; }
      set { m_Job = value; }
    }

    public JobSubTypes JobSub
    {
      get { return m_JobSub; }
      set { m_JobSub = value; }
    }

    public string Filename
    {
      get { return m_Filename; }
      set { m_Filename = value; }
    }

    public string Name
    {
      get { return m_Name; }
      set { m_Name = value; }
    }

    public string Application
    {
      get { return m_Application; }
      set { m_Application = value; }
    }

    public IXPathNavigable Node
    {
      get { return m_Node; }
      set { m_Node = value; }
    }

    public string RuntimeGUID
    {
      get { return runtimeGUID; }
      set { runtimeGUID = value; }
    }

    public IVariablen Variablen
    {
      get { return m_Variablen; }
      set { m_Variablen = value; }
    }

    public DataModes DataMode
    {
      get { return m_DataMode; }
      set { m_DataMode = value; }
    }

    public IPrintManager PrintManager
    {
      get { return m_PrintManager; }
      set { m_PrintManager = value; }
    }

    public int Anmeldungstyp
    {
      get { return m_Anmeldungstyp; }
      set { m_Anmeldungstyp = value; }
    }

    public bool MeldungenAusgeben
    {
      get { return m_MeldungenAusgeben; }
      set { m_MeldungenAusgeben = value; }
    }

    public nint Handle
    {
      get { return m_Handle; }
      set { m_Handle = value; }
    }

    public IMessageManager MessageManager
    {
      get { return m_MessageManager; }
      set { m_MessageManager = value; }
    }

    public IMessageCollection MessageCollection
    {
      get { return m_MessageCollection; }
      set { m_MessageCollection = value; }
    }

    #endregion Properties

    #region Overrides

    public override string ToString()
    {
      return ToString("");
    }
    
    public string ToString(string format)
    {
      return ToString(this, format);
    }

    /// <summary>
    /// Returns an empty string for a null job. Otherwise it writes one summary line, and the node's
    /// outer XML follows only when Node is itself an XPathNavigator. Another IXPathNavigable, such
    /// as an XmlDocument, yields just the "Node:" line.
    /// </summary>
    public static string ToString(IJobDefinition jobdefinition, string format)
    {
      string result = string.Empty;

      if (jobdefinition != null)
      {
        bool appendNodeContent = false;
        // Only the first character is checked, case-insensitively: "e" and "Extended" both add the
        // node content, while null or "" leave it out.
        if (!string.IsNullOrEmpty(format))
          appendNodeContent = Char.ToLower(format[0]) == 'e';

        System.Text.StringBuilder sb = new System.Text.StringBuilder();
        sb.AppendFormat("Application = {0}; Name = {1}; Job = {2}; Datamode = {3}", 
                                jobdefinition.Application, jobdefinition.Name, jobdefinition.Job, jobdefinition.DataMode);
        sb.AppendLine();
        if (appendNodeContent)
        {
          sb.AppendLine("Node:");
          XPathNavigator xnav = jobdefinition.Node as XPathNavigator;
          if (xnav != null)
          {
            sb.AppendLine(xnav.OuterXml);
          }
        }
        result = sb.ToString();
      }
      return result;
    }
    #endregion

    #region TeilAnwendung

    /// <summary>
    /// The lower-cased application name is tested against the substrings in this order, and the
    /// first match wins. For example, "Jahresfibu" contains "fibu" and is tested before "jahr", so
    /// it yields Finanzbuchführung.
    /// </summary>
    public string TeilAnwendung
    {
      get
      {
        string Application = this.Application;

        if (!string.IsNullOrEmpty(Application))
        {
          Application = Application.ToLower();

          if (Application.Contains("anlag"))
          {
            return "Anlagenbuchführung";
          }
          else if (Application.Contains("fibu") ||
                   Application.Contains("finanz"))
          {
            return "Finanzbuchführung";
          }
          else if (Application.Contains("bilanz") ||
                   Application.Contains("jahr"))
          {
            return "Jahresabschluss";
          }
          else if (Application.Contains("kost"))
          {
            return "Kostenrechnung";
          }
          else
          {
            // No keyword matched, so the name is returned with its original casing rather than the
            // lower-cased copy.
            return this.Application;
          }
        }
        else
        {
          // With no application set, the Name attribute of the first /Reports/Reports element is
          // used. That attribute yields an empty string when it is absent, and "IRW" is returned
          // when there is no node or no such element.
          if (m_Node != null)
          {
            XPathNavigator navi = m_Node.CreateNavigator().SelectSingleNode("/Reports/Reports");
            if (navi != null)
            {
              return navi.GetAttribute("Name", "");
            }
          }
          return "IRW";
        }
      }
    }
    #endregion TeilAnwendung

    #region ICloneable implementation
    public object Clone()
    {
      JobDefinition clone = new JobDefinition();
      clone.Copy(this);
      return clone;
    }

    public void Copy(IJobDefinition source)
    {
      if (source != null)
      {
        m_Application = source.Application;
        m_DataMode = source.DataMode;
        m_Job = source.Job;
        m_JobSub = source.JobSub;
        m_Name = source.Name;
        // The node is the same object as the source's, not a copy.
        m_Node = source.Node;
        runtimeGUID = source.RuntimeGUID;

        
        // Set on the child writes to the source's scope whenever the key already exists up the
        // parent chain. Only new keys stay local to the clone.
        if (source.Variablen is BaseVariablen)
          m_Variablen = ((BaseVariablen)source.Variablen).CloneHierarchically();
        else
          m_Variablen = source.Variablen;

        m_MessageManager = source.MessageManager;
        m_PrintManager = source.PrintManager;
      }
    }

    #endregion
  }
}
