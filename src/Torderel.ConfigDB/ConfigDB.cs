/*
 * Reads the machine's configuration from one XML file and serves it through read-only wrappers
 * over its elements. ConfigDBFactory finds and loads the file, and ConfigDBManager opens it once
 * on first use and keeps it. XmlConfigDB hands out packages, components and directories; each
 * wraps one XElement and reads its attributes again on every access. The static helpers on
 * XmlConfigDB turn attributes into strings, integers and flags with fixed defaults. Lookups by Id
 * or Name ignore case and return the first match or null, and relative paths are resolved against
 * the program's folder each time they are read.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Torderel.Framework.PlugInModel;

namespace Torderel.ConfigDB
{
    /// <summary>
    /// Opens the configuration database of the machine: the file named by the environment variable
    /// <c>TORDEREL_CONFIGDB</c>, else <c>ConfigDB.xml</c> beside the program. A missing file gives
    /// an empty database (nothing installed).
    /// </summary>
    /// <remarks>
    /// The file: <c>&lt;ConfigDB&gt;</c> with <c>&lt;Package Id ComponentId ProductName ProductVersion
    /// BuildNumber InstallDate Installed/&gt;</c> and <c>&lt;Component Id MainVersion CompVersion
    /// ProductVersion ProductName BuildNumber ProgPath ConfigPath LogPath DataDir CopyrightYear
    /// InstallDate Installed&gt;</c>, which holds <c>&lt;StartInfo Name Value/&gt;</c>,
    /// <c>&lt;DataCategory Name FixedPathPart&gt;</c> with <c>&lt;Directory Id Path PathDnc
    /// MachineName Description Install Active Selected Visible/&gt;</c>, and <c>&lt;Section Name&gt;</c> with nested
    /// <c>&lt;Key Name&gt;</c> and <c>&lt;Entry Name Value/&gt;</c>.
    /// </remarks>
    public static class ConfigDBFactory
    {
        /// <summary>Name of the environment variable that names the file.</summary>
        public const string FileVariable = "TORDEREL_CONFIGDB";

        /// <summary>Opens the configuration database of the machine.</summary>
        public static IConfigDB CreateConfigDBInstance()
        {
            // The environment variable wins when it is set and not empty.
            string file = Environment.GetEnvironmentVariable(FileVariable);
            if (string.IsNullOrEmpty(file))
            {
                file = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ConfigDB.xml");
            }
            // A missing file gives an empty root, so every lookup returns null or an empty array;
            // a file that is not well-formed XML makes XDocument.Load throw instead.
            return File.Exists(file) ? new XmlConfigDB(XDocument.Load(file).Root) : new XmlConfigDB(new XElement("ConfigDB"));
        }
    }

    /// <summary>
    /// Gives the configuration database as a service of the "Torderel.ConfigDB" plug-in.
    /// </summary>
    [Service(typeof(IConfigDBManager), AddOnDemand = true)]
    public class ConfigDBManager : IConfigDBManager
    {
        /// <summary>
        /// Null until the ConfigDB getter first runs.
        /// </summary>
        private IConfigDB configDB;

        /// <summary>The configuration database, opened on first use.</summary>
        public IConfigDB ConfigDB
        {
            // Opens the file on the first read and keeps the result, so later changes to the file
            // or to the variable are not seen by this instance.
            get { return this.configDB ?? (this.configDB = ConfigDBFactory.CreateConfigDBInstance()); }
        }
    }

    /// <summary>The configuration database read from its XML file.</summary>
    internal sealed class XmlConfigDB : IConfigDB
    {
        private readonly XElement root;

        /// <summary>
        /// Every wrapper handed out reads from this tree rather than from values copied out of it.
        /// </summary>
        public XmlConfigDB(XElement root)
        {
            this.root = root;
        }

        public IConfigComponent GetComponent(string componentId)
        {
            // Ids match without regard to case, and with duplicates the first element wins; every
            // call makes a new wrapper.
            XElement element = Find(this.root.Elements("Component"), componentId);
            return element == null ? null : new ConfigComponent(element);
        }

        public IConfigPackage GetPackage(string packageId)
        {
            XElement element = Find(this.root.Elements("Package"), packageId);
            return element == null ? null : new ConfigPackage(element);
        }

        public IConfigPackage[] GetPackages()
        {
            // One wrapper per Package element in document order; an empty database gives an empty
            // array, not null.
            return this.root.Elements("Package").Select(e => (IConfigPackage)new ConfigPackage(e)).ToArray();
        }

        public IConfigAvailableDirectory GetAvailableDirectory(string path, string componentId, string category)
        {
            // Returns null when either the component or its data category is missing.
            IConfigComponent component = this.GetComponent(componentId);
            IConfigDataCategory dataCategory = component == null ? null : component.GetDataCategory(category);
            if (dataCategory == null)
            {
                return null;
            }
            // The path is compared with PathDnc and with the resolved Path, both ignoring case; as
            // Path is made absolute, a relative path in the file matches only in its resolved
            // form.
            return dataCategory.GetAvailableDirectories().FirstOrDefault(d =>
                string.Equals(d.PathDnc, path, StringComparison.OrdinalIgnoreCase) || string.Equals(d.Path, path, StringComparison.OrdinalIgnoreCase));
        }

        internal static XElement Find(IEnumerable<XElement> elements, string id)
        {
            // An element without Id gives null, and string.Equals treats two nulls as equal, so a
            // null id matches the first element without an Id attribute.
            return elements.FirstOrDefault(e => string.Equals(Text(e, "Id"), id, StringComparison.OrdinalIgnoreCase));
        }

        internal static string Text(XElement element, string attribute)
        {
            // Null for a missing attribute and an empty string for one that is present but empty.
            XAttribute value = element.Attribute(attribute);
            return value == null ? null : value.Value;
        }

        internal static int Number(XElement element, string attribute)
        {
            int result;
            // Gives 0 for a missing or non-integer value; NumberStyles.Integer allows a sign and
            // surrounding white space, so ' -12 ' gives -12 and '12a' gives 0.
            return int.TryParse(Text(element, attribute), NumberStyles.Integer, CultureInfo.InvariantCulture, out result) ? result : 0;
        }

        internal static bool Flag(XElement element, string attribute)
        {
            string text = Text(element, attribute);
            // True only for 'true' in any case or exactly '1'; 'yes', '0' and a missing attribute
            // are false.
            return string.Equals(text, "true", StringComparison.OrdinalIgnoreCase) || text == "1";
        }
    }

    internal sealed class ConfigPackage : IConfigPackage
    {
        private readonly XElement element;

        public ConfigPackage(XElement element)
        {
            this.element = element;
        }

        /// <summary>
        /// Falls back to the package's own Id when ComponentId is absent.
        /// </summary>
        public string ComponentId { get { return XmlConfigDB.Text(this.element, "ComponentId") ?? XmlConfigDB.Text(this.element, "Id"); } }

        public string ProductName { get { return XmlConfigDB.Text(this.element, "ProductName"); } }

        public string ProductVersion { get { return XmlConfigDB.Text(this.element, "ProductVersion"); } }

        public int BuildNumber { get { return XmlConfigDB.Number(this.element, "BuildNumber"); } }

        public string InstallDate { get { return XmlConfigDB.Text(this.element, "InstallDate"); } }

        public bool IsSuccessfullyInstalled()
        {
            return XmlConfigDB.Flag(this.element, "Installed");
        }
    }

    internal sealed class ConfigComponent : IConfigComponent
    {
        private readonly XElement element;

        public ConfigComponent(XElement element)
        {
            this.element = element;
        }

        public string ComponentId { get { return XmlConfigDB.Text(this.element, "Id"); } }

        /// <summary>
        /// Gives '00.00' when MainVersion is absent.
        /// </summary>
        public string MainVersion { get { return XmlConfigDB.Text(this.element, "MainVersion") ?? "00.00"; } }

        public string CompVersion { get { return XmlConfigDB.Text(this.element, "CompVersion"); } }

        public string ProductVersion { get { return XmlConfigDB.Text(this.element, "ProductVersion"); } }

        public string ProductName { get { return XmlConfigDB.Text(this.element, "ProductName"); } }

        /// <summary>
        /// Trim removes the space left when one part is null: a ProductVersion of 2.1 alone gives
        /// '2.1', and both null give an empty string.
        /// </summary>
        public string ProductNameWithVersion { get { return (this.ProductName + " " + this.ProductVersion).Trim(); } }

        public int BuildNumber { get { return XmlConfigDB.Number(this.element, "BuildNumber"); } }

        /// <summary>The folder of the component's programs; a relative path is taken from the program's folder.</summary>
        public string ProgPath
        {
            get
            {
                string path = XmlConfigDB.Text(this.element, "ProgPath");
                // Null or empty is returned unchanged. Path.Combine keeps an absolute path as it
                // is, and GetFullPath resolves parts such as '..', so '..\Bin' is taken from the
                // folder above the program's.
                return string.IsNullOrEmpty(path) ? path : System.IO.Path.GetFullPath(System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, path));
            }
        }

        /// <summary>The folder of the component and function files; a relative path is taken from the program's folder.</summary>
        public string ConfigPath
        {
            get
            {
                string path = XmlConfigDB.Text(this.element, "ConfigPath");
                // Resolved the same way as ProgPath, on every read.
                return string.IsNullOrEmpty(path) ? path : System.IO.Path.GetFullPath(System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, path));
            }
        }

        public string LogPath { get { return XmlConfigDB.Text(this.element, "LogPath"); } }

        /// <summary>
        /// An empty string, not null, when DataDir is absent.
        /// </summary>
        public string DataDir { get { return XmlConfigDB.Text(this.element, "DataDir") ?? string.Empty; } }

        public string CopyrightYear { get { return XmlConfigDB.Text(this.element, "CopyrightYear"); } }

        public string InstallDate { get { return XmlConfigDB.Text(this.element, "InstallDate"); } }

        public bool IsSuccessfullyInstalled()
        {
            return XmlConfigDB.Flag(this.element, "Installed");
        }

        public int CompareCompVersion(string versionToCompare)
        {
            // Only the sign of the comparison is returned: -1, 0 or 1.
            return Math.Sign(CompareVersions(this.CompVersion, versionToCompare));
        }

        public IConfigDataCategory GetDataCategory(string category)
        {
            // The first DataCategory whose Name matches without regard to case; null when none
            // does.
            XElement found = this.element.Elements("DataCategory").FirstOrDefault(e => string.Equals(XmlConfigDB.Text(e, "Name"), category, StringComparison.OrdinalIgnoreCase));
            return found == null ? null : new ConfigDataCategory(found);
        }

        public IConfigDataCategory[] GetDataCategories()
        {
            return this.element.Elements("DataCategory").Select(e => (IConfigDataCategory)new ConfigDataCategory(e)).ToArray();
        }

        public string GetStartInfo(string name)
        {
            XElement found = this.element.Elements("StartInfo").FirstOrDefault(e => string.Equals(XmlConfigDB.Text(e, "Name"), name, StringComparison.OrdinalIgnoreCase));
            return found == null ? null : XmlConfigDB.Text(found, "Value");
        }

        public IConfigKey GetAppSectionMachine(ConfigKeySection section)
        {
            // The section is looked up by the enum member's name as ToString gives it, compared
            // without regard to case.
            XElement found = this.element.Elements("Section").FirstOrDefault(e => string.Equals(XmlConfigDB.Text(e, "Name"), section.ToString(), StringComparison.OrdinalIgnoreCase));
            return found == null ? null : new ConfigKey(found);
        }

        /// <summary>
        /// Compares dotted versions part by part as integers. A missing part counts as 0 and a part
        /// that is not a number parses to 0, so '1.2' equals '1.2.0' and '1.10' is greater than
        /// '1.9'. A null version is treated as empty and compares like '0'.
        /// </summary>
        private static int CompareVersions(string left, string right)
        {
            string[] a = (left ?? string.Empty).Split('.');
            string[] b = (right ?? string.Empty).Split('.');
            for (int i = 0; i < Math.Max(a.Length, b.Length); i++)
            {
                int x, y;
                int.TryParse(i < a.Length ? a[i] : "0", NumberStyles.Integer, CultureInfo.InvariantCulture, out x);
                int.TryParse(i < b.Length ? b[i] : "0", NumberStyles.Integer, CultureInfo.InvariantCulture, out y);
                if (x != y)
                {
                    // The first differing part decides; later parts are not looked at.
                    return x.CompareTo(y);
                }
            }
            return 0;
        }
    }

    internal sealed class ConfigDataCategory : IConfigDataCategory
    {
        private readonly XElement element;

        public ConfigDataCategory(XElement element)
        {
            this.element = element;
        }

        public string Name { get { return XmlConfigDB.Text(this.element, "Name"); } }

        public string FixedPathPart { get { return XmlConfigDB.Text(this.element, "FixedPathPart") ?? string.Empty; } }

        public IConfigAvailableDirectory GetActiveDirectory()
        {
            // The cast holds because GetAvailableDirectories only creates ConfigAvailableDirectory
            // objects; the first directory flagged Active wins, and null comes back when none is.
            return this.GetAvailableDirectories().Cast<ConfigAvailableDirectory>().FirstOrDefault(d => d.Active);
        }

        public IConfigAvailableDirectory GetInstallDirectory()
        {
            // Same as GetActiveDirectory, with the Install flag.
            return this.GetAvailableDirectories().Cast<ConfigAvailableDirectory>().FirstOrDefault(d => d.Install);
        }

        public IConfigAvailableDirectory[] GetAvailableDirectories()
        {
            return this.element.Elements("Directory").Select(e => (IConfigAvailableDirectory)new ConfigAvailableDirectory(e)).ToArray();
        }

        public IConfigSelectedDirectory[] GetSelectedDirectories()
        {
            // Only Directory elements flagged Selected, each wrapped anew; an empty array when
            // none is selected.
            return this.element.Elements("Directory").Where(e => XmlConfigDB.Flag(e, "Selected"))
                .Select(e => (IConfigSelectedDirectory)new ConfigSelectedDirectory(new ConfigAvailableDirectory(e))).ToArray();
        }
    }

    internal sealed class ConfigAvailableDirectory : IConfigAvailableDirectory
    {
        private readonly XElement element;

        public ConfigAvailableDirectory(XElement element)
        {
            this.element = element;
        }

        public string Id { get { return XmlConfigDB.Text(this.element, "Id"); } }

        /// <summary>The directory; a relative path is taken from the program's folder, where the configuration database lies.</summary>
        public string Path
        {
            get
            {
                string path = XmlConfigDB.Text(this.element, "Path");
                // Resolved like ProgPath; an empty or missing attribute stays as read.
                return string.IsNullOrEmpty(path) ? path : System.IO.Path.GetFullPath(System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, path));
            }
        }

        /// <summary>
        /// Falls back to the resolved Path when PathDnc is absent.
        /// </summary>
        public string PathDnc { get { return XmlConfigDB.Text(this.element, "PathDnc") ?? this.Path; } }

        /// <summary>
        /// A directory without MachineName counts as being on this machine, which makes
        /// AvailableDirectoryIsLocal true for it.
        /// </summary>
        public string MachineName { get { return XmlConfigDB.Text(this.element, "MachineName") ?? Environment.MachineName; } }

        public string Description { get { return XmlConfigDB.Text(this.element, "Description"); } }

        /// <summary>
        /// Reads the Id of the Component two levels up, as a Directory sits inside a DataCategory
        /// inside a Component; the property depends on that nesting.
        /// </summary>
        public string ComponentId { get { return XmlConfigDB.Text(this.element.Parent.Parent, "Id"); } }

        /// <summary>
        /// The Name of the enclosing DataCategory.
        /// </summary>
        public string DataCategory { get { return XmlConfigDB.Text(this.element.Parent, "Name"); } }

        public bool IsInstallDirectory { get { return this.Install; } }

        public bool Active { get { return XmlConfigDB.Flag(this.element, "Active"); } }

        public bool Install { get { return XmlConfigDB.Flag(this.element, "Install"); } }

        public bool IsAvailable()
        {
            // Needs a non-empty path and a folder that exists on disk at the time of the call.
            return !string.IsNullOrEmpty(this.Path) && Directory.Exists(this.Path);
        }

        public bool IsVisible()
        {
            // Visible unless the attribute is present and not a true flag: missing means visible,
            // while 'false' or '0' hides the directory.
            return XmlConfigDB.Text(this.element, "Visible") == null || XmlConfigDB.Flag(this.element, "Visible");
        }
    }

    internal sealed class ConfigSelectedDirectory : IConfigSelectedDirectory
    {
        private readonly IConfigAvailableDirectory directory;

        public ConfigSelectedDirectory(IConfigAvailableDirectory directory)
        {
            this.directory = directory;
        }

        public IConfigAvailableDirectory AvailableDirectory { get { return this.directory; } }

        public bool AvailableDirectoryIsLocal
        {
            // Compares the directory's machine name with this machine's name, without regard to
            // case.
            get { return string.Equals(this.directory.MachineName, Environment.MachineName, StringComparison.OrdinalIgnoreCase); }
        }
    }

    internal sealed class ConfigKey : IConfigKey
    {
        private readonly XElement element;

        public ConfigKey(XElement element)
        {
            this.element = element;
        }

        public bool ExistsKey(string name)
        {
            return this.Named("Key", name) != null;
        }

        public IConfigKey GetKey(string name)
        {
            XElement found = this.Named("Key", name);
            return found == null ? null : new ConfigKey(found);
        }

        public bool ExistsEntry(string name)
        {
            return this.Named("Entry", name) != null;
        }

        public IConfigEntry GetEntry(string name)
        {
            XElement found = this.Named("Entry", name);
            // An entry without Value yields an entry whose Value is null, while a missing entry
            // yields null itself.
            return found == null ? null : new ConfigEntry(XmlConfigDB.Text(found, "Value"));
        }

        private XElement Named(string elementName, string name)
        {
            // Searches direct children only, matched by Name without regard to case, and the first
            // match wins; keys nest, so GetKey reaches deeper levels one call at a time.
            return this.element.Elements(elementName).FirstOrDefault(e => string.Equals(XmlConfigDB.Text(e, "Name"), name, StringComparison.OrdinalIgnoreCase));
        }
    }

    internal sealed class ConfigEntry : IConfigEntry
    {
        public ConfigEntry(string value)
        {
            this.Value = value;
        }

        public string Value { get; private set; }
    }
}
