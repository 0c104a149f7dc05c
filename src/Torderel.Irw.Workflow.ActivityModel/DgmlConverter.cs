/*
 * Renders an activity graph as DGML text, building it with LINQ to XML and writing it through an
 * XmlTextWriter: one Node per activity, with its Key as both Id and Label, and one Link per
 * successor edge.
 */
namespace Torderel.Irw.Workflow.ActivityModel
{
  using System;
  using System.Globalization;
  using System.IO;
  using System.Linq;
  using System.Xml;
  using System.Xml.Linq;

  using JetBrains.Annotations;

  public static class DgmlConverter
  {
    [NotNull]
    public static string ToDGML([CanBeNull] this Activity activity)
    {
      if (activity == null)
      {
        throw new ArgumentNullException("activity");
      }

      var dgml = new XElement(
        "DirectedGraph",
        new XAttribute("xmlns", "http://schemas.microsoft.com/vs/2009/dgml"),
        new XElement(
          "Nodes",
          activity.Decendants.Concat(new[] { activity}).Select(
                a =>
                  new XElement(
                    "Node",
                    new XAttribute("Id", a.Key),
                    new XAttribute("Label", a.Key)))),
        new XElement(
          "Links",
          activity.Decendants.Concat(new[] { activity }).SelectMany(
            a =>  a.Successors.Select(
                s =>
                  new XElement(
                    "Link",
                    new XAttribute("Source", a.Key),
                    new XAttribute("Target", s.Key))))));

      using (var sw = new StringWriter(CultureInfo.InvariantCulture))
      using (var writer = new XmlTextWriter(sw))
      {
        dgml.WriteTo(writer);
        return sw.ToString();
      }
    }
  }
}
