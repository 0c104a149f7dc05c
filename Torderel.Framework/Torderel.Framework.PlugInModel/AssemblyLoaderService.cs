using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace Torderel.Framework.PlugInModel
{
    /// <summary>
    /// The folders that plug-in assemblies, and the assemblies they reference, are searched in.
    /// </summary>
    public sealed class AssemblyLoaderSetup
    {
        /// <summary>Gets the folders searched, in order.</summary>
        public List<string> SearchPath { get; } = new List<string>();
    }

    /// <summary>
    /// Finds assemblies the runtime cannot resolve by itself in the folders of its setup.
    /// </summary>
    public interface IAssemblyLoaderService
    {
        /// <summary>Gets the setup with the search path.</summary>
        AssemblyLoaderSetup Setup { get; }
    }

    /// <summary>
    /// Resolves assemblies from the search path of its setup for as long as it lives.
    /// </summary>
    public sealed class AssemblyLoaderService : IAssemblyLoaderService, IDisposable
    {
        /// <summary>
        /// Initializes a new instance and hooks the application domain's assembly resolution.
        /// </summary>
        public AssemblyLoaderService()
        {
            AppDomain.CurrentDomain.AssemblyResolve += this.OnAssemblyResolve;
        }

        /// <inheritdoc/>
        public AssemblyLoaderSetup Setup { get; } = new AssemblyLoaderSetup();

        /// <inheritdoc/>
        public void Dispose()
        {
            AppDomain.CurrentDomain.AssemblyResolve -= this.OnAssemblyResolve;
        }

        private Assembly OnAssemblyResolve(object sender, ResolveEventArgs args)
        {
            string fileName = new AssemblyName(args.Name).Name + ".dll";
            string path = this.Setup.SearchPath.ToList()
                .Where(f => !string.IsNullOrEmpty(f))
                .Select(f => Path.Combine(f, fileName))
                .FirstOrDefault(File.Exists);
            return path != null ? Assembly.LoadFrom(path) : null;
        }
    }
}
