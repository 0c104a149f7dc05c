using System;
using System.Configuration;

namespace Torderel.Irw.Kernel.SimpleDirectStart
{
		/// <summary>
		/// Die Konfiguration eines einfachen Direktstarters
		/// </summary>
		public class DirectStartConfigurationElement : ConfigurationElement
		{
				/// <summary>
				/// Default-Profil-Name
				/// </summary>
				public const string DefProfileAttrib = "IRW";

				/// <summary>
				/// Leeres Konfigurations-Element
				/// </summary>
				public DirectStartConfigurationElement()
				{
				}

				/// <summary>
				/// Konstruktor
				/// </summary>
				/// <param name="clsid">Clsid des zu erstellenden Objektes</param>
				/// <param name="progid">Progid des zu erstellenden Objektes</param>
				public DirectStartConfigurationElement(Guid clsid, string progid)
				{
						// Both are required attributes, so every non-empty constructor sets them
						// first.
						ClsidAttrib = clsid;
						ProgIdAttrib = progid;
				}

				/// <summary>
				/// Konstruktor
				/// </summary>
				/// <param name="appProfile">Eigener Profilname für AppFw, default: "IRW"</param>
				/// <param name="clsid">Clsid des zu erstellenden Objektes</param>
				/// <param name="progid">Progid des zu erstellenden Objektes</param>
				public DirectStartConfigurationElement(string appProfile, Guid clsid, string progid)
						: this(clsid, progid)
				{
						// The chained constructor has already set clsid and progid, so only the
						// profile is added here.
						AppProfileAttrib = appProfile;
				}

				/// <summary>
				/// Konstruktor
				/// </summary>
				/// <param name="appProfile">Eigener Profilname für AppFw, default: "IRW"</param>
				/// <param name="clsid">Clsid des zu erstellenden Objektes</param>
				/// <param name="progid">Progid des zu erstellenden Objektes</param>
				/// <param name="progidAlt">To-Be-Progid des zu erstellenden Objektes oder null</param>
				/// <param name="classifierRot">Kompo-GUID, falls umgebogen oder Guid.Empty</param>
				public DirectStartConfigurationElement(string appProfile, Guid clsid, string progid, string progidAlt,
																							 Guid classifierRot)
						: this(appProfile, clsid, progid)
				{
						// Runs after the chained constructors, so clsid, progid and profile are
						// already set when the optional values are stored.
						ClassifierRotAttrib = classifierRot;
						ProgIdAltAttrib = progidAlt;
				}

				/// <summary>
				/// Name des ZU STARTENDEN PROFILS - NICHT UNSERES STARTER-PROFILS
				/// </summary>
				[StringValidator(InvalidCharacters = "~!@#$%^&*?=()[]{}/;'\"|\\", MinLength = 1, MaxLength = 60)]
				[ConfigurationProperty("appProfile", DefaultValue = DefProfileAttrib, IsRequired = false)]
				public string AppProfileAttrib
				{
						get => (string) base["appProfile"];
						set => base["appProfile"] = value;
				}

				/// <summary>
				/// Servercomponent Guid
				/// </summary>
				[ConfigurationProperty("clsid", IsRequired = true)]
				public Guid ClsidAttrib
				{
						get => (Guid) base["clsid"];
						set => base["clsid"] = value;
				}

				/// <summary>
				/// Server-ProgID des Servercomponent
				/// </summary>
				[ConfigurationProperty("progId", IsRequired = true)]
				public string ProgIdAttrib
				{
						get => (string) base["progId"];
						set => base["progId"] = value;
				}

				/// <summary>
				/// ProgIdAlt des Servercomponent (kann null sein)
				/// </summary>
				[ConfigurationProperty("progIdAlt", IsRequired = false)]
				public string ProgIdAltAttrib
				{
						get => (string) base["progIdAlt"];
						set => base["progIdAlt"] = value;
				}

				/// <summary>
				/// ComponentGUID der Kompo-Instanz, falls umgebogen, oder null/Guid.Empty
				/// </summary>
				[ConfigurationProperty("classifierRot", IsRequired = false)]
				public Guid ClassifierRotAttrib
				{
						// An unset attribute reads as Guid.Empty, which TheClassifierRotGuid
						// treats as "not set".
						get => (Guid?) base["classifierRot"] ?? Guid.Empty;
						set => base["classifierRot"] = value;
				}

				/// <summary>
				/// Startparam DvDiStrt.Start.StartInfo (falls gewünscht)
				/// </summary>
				[ConfigurationProperty("startInfo", IsRequired = false)]
				public string StartInfoAttrib
				{
						get => (string) base["startInfo"];
						set => base["startInfo"] = value;
				}

				/// <summary>
				/// Startparam DvDiStrt.Start.StartDerivatComponent (falls gewünscht)
				/// </summary>
				[ConfigurationProperty("startDerivatComponent", IsRequired = false)]
				public string StartDerivatComponentAttrib
				{
						get => (string) base["startDerivatComponent"];
						set => base["startDerivatComponent"] = value;
				}

				/// <summary>
				/// das GUID das Objektes, welches in die ROT gehängt und zum Datenholen verwendet wird
				/// </summary>
				/// <remarks>
				/// Ist kein eigener Classifier gesetzt, wird die Clsid verwendet, ansonsten ein fester Default-GUID.
				/// </remarks>
				public Guid TheClassifierRotGuid
				{
						// This is the value that decides which object is looked up or registered
						// in the Running Object Table.
						get
						{
								// Fallback order: the explicit classifier first, then the clsid,
								// then the fixed guid below. With classifierRot empty and clsid X,
								// the result is X.
								var classifierRot = ClassifierRotAttrib;
								if (classifierRot == Guid.Empty) classifierRot = ClsidAttrib;
								// Reached only when both the classifier and the clsid are
								// Guid.Empty, so the result is never Guid.Empty.
								if (classifierRot == Guid.Empty) classifierRot = new Guid("B107210A-66ED-40e5-83D8-61DFFD279B76");
								return classifierRot;
						}
				}
		}
}
