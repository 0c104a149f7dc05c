/*
 * Bundles a report XML document, a navigable report definition, a job definition and string-keyed
 * data sources into one serializable service parameter object; every property is a plain get/set
 * over its field with no checks, so any may be null.
 */
namespace Torderel.Irw.SystemComponents.IrwDruck.Interface
{
  using System;
  using System.Collections.Generic;
  using System.Xml;
  using System.Xml.XPath;
  using Torderel.Irw.SystemComponents.Reports.Interface;
  using Torderel.Irw.Kernel;

  [Serializable]
  public class IrwDruckPreprocessParams : ServiceParametersBase
  {
	//Berichtsdatei
	private XmlDocument m_Report;
	private IXPathNavigable m_ReportDef;
	private IJobDefinition m_JobDefinition;
	private Dictionary<string, object> m_DataSources;

	#region Properties

	public XmlDocument Report
	{
	  get
	  {
		return m_Report;
	  }
	  set
	  {
		m_Report = value;
	  }
	}

	public IXPathNavigable ReportDefinition
	{
	  get
	  {
		return m_ReportDef;
	  }
	  set
	  {
		m_ReportDef = value;
	  }
	}

	public IJobDefinition JobDefinition
	{
	  get
	  {
		return m_JobDefinition;
	  }
	  set
	  {
		m_JobDefinition = value;
	  }
	}

	public Dictionary<string, object> DataSources
	{
	  get
	  {
		return m_DataSources;
	  }
	  set
	  {
		// The caller's dictionary itself is stored, so later changes to it show through here.
		m_DataSources = value;
	  }
	}

	#endregion
  }
}
