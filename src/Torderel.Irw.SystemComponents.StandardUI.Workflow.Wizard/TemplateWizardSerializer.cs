namespace Torderel.Irw.SystemComponents.StandardUI.Workflow.Wizard
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.Xml.Serialization;
    using Torderel.Irw.SystemComponents.StandardUI.Interface;

    /// <summary>
    /// Internal class to serialize and deserialize a Template List.
    /// </summary>
    internal static class TemplateWizardSerializer
    {
        /// <summary>
        /// Method to serialize.
        /// </summary>
        /// <param name="templateActivities">List of template ids.</param>
        /// <returns>Xml string.</returns>
        public static string Serialize(List<TemplateActivity> templateActivities)
        {
            // Using the runtime type means a null list throws here, before any output is written.
            XmlSerializer serializer = new XmlSerializer(templateActivities.GetType());
            // The invariant culture keeps the writer's formatting independent of the user's
            // locale.
            using (var sw = new StringWriter(CultureInfo.InvariantCulture))
            {
                serializer.Serialize(sw, templateActivities);
                return sw.ToString();
            }
        }

        /// <summary>
        /// Method to deserialize.
        /// </summary>
        /// <param name="xml">Xml string.</param>
        /// <returns>List of template ids.</returns>
        public static IEnumerable<TemplateActivity> DeSerialize(string xml)
        {
            XmlSerializer serializer = new XmlSerializer(typeof(List<TemplateActivity>));

            try
            {
                using (StringReader reader = new StringReader(xml))
                {
                    // If the root element holds a different type, the as cast gives null and null
                    // is returned instead of an empty list.
                    return serializer.Deserialize(reader) as List<TemplateActivity>;
                }
            }
            catch (InvalidOperationException)
            {
                return new List<TemplateActivity>();
            }
        }
    }
}
