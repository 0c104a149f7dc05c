using System;
using System.Xml.Serialization;
using Torderel.Irw.Kernel;

namespace Torderel.Irw.Application.RWTelemodulPro.Launcher
{
  /// <summary>
  /// Environment service read parameters.
  /// </summary>
  [XmlSerializerAssembly]
  [Serializable]
  public class EnvironmentServiceReadParams : ServiceParametersBase
  {
    /// <summary>
    /// Gets or sets a value indicating whether the service should read the IRW program component info.
    /// </summary>
    /// <value>
    /// <c>True</c> if the service should read the IRW program component info; <c>False</c> otherwise.
    /// </value>
    public bool IrwProgramComponent { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether the service should read the IRW data component info.
    /// </summary>
    /// <value>
    /// <c>True</c> if the service should read the IRW data component info; <c>False</c> otherwise.
    /// </value>
    public bool IrwDataComponent { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether the service should read the IRW derivat component info.
    /// </summary>
    /// <value>
    /// <c>True</c> if the service should read the IRW derivat component info; <c>False</c> otherwise.
    /// </value>
    public bool IrwDerivatComponent { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether the service should read the current data pathe.
    /// </summary>
    /// <value>
    /// <c>True</c> if the service should read the current data pathe; <c>False</c> otherwise.
    /// </value>
    public bool CurrentDataPath { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether the service should read the current import pathe.
    /// </summary>
    /// <value>
    /// <c>True</c> if the service should read the current import pathe; <c>False</c> otherwise.
    /// </value>
    public bool CurrentImportPath { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether the service should read the current export pathe.
    /// </summary>
    /// <value>
    /// <c>True</c> if the service should read the current export pathe; <c>False</c> otherwise.
    /// </value>
    public bool CurrentExportPath { get; set; }
  }
}
