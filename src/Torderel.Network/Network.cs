using System;
using System.IO;
using Torderel.Framework.PlugInModel;

namespace Torderel.Network
{
    /// <summary>
    /// Network paths: whether a path is a UNC path, its UNC form, and the mapped drives that
    /// reach it.
    /// </summary>
    public interface INetwork
    {
        /// <summary>Whether the path is a network (UNC) path.</summary>
        bool IsNetPath(string path);

        /// <summary>The UNC form of the path; a path that is no network path stays as it is.</summary>
        /// <param name="path">The path.</param>
        /// <param name="checkExistence">Whether a path that does not exist gives null.</param>
        string ConvertToDnc(string path, bool checkExistence);

        /// <summary>The mapped drive paths that reach the UNC path, best first.</summary>
        /// <param name="uncPath">The UNC path.</param>
        /// <param name="onlyExisting">Whether only paths that exist are given.</param>
        MappedPath[] ConvertToMappedPaths(string uncPath, bool onlyExisting);
    }

    /// <summary>A mapped path that reaches a UNC path.</summary>
    public sealed class MappedPath
    {
        /// <summary>Creates the mapped path.</summary>
        public MappedPath(string mapPath)
        {
            this.MapPath = mapPath;
        }

        /// <summary>The path over the mapped drive.</summary>
        public string MapPath { get; private set; }
    }

    /// <summary>Creates the network helper.</summary>
    public static class NetworkFactory
    {
        /// <summary>A new network helper.</summary>
        public static INetwork CreateNetworkInstance()
        {
            return new Network();
        }
    }

    /// <summary>
    /// The network helper, a service of the "Torderel.Network" plug-in. Drive letters are not
    /// mapped on this platform, so network paths are reached by their UNC form.
    /// </summary>
    [Service(typeof(INetwork), AddOnDemand = true)]
    public class Network : INetwork
    {
        /// <summary>Whether the path starts with two (back)slashes.</summary>
        public bool IsNetPath(string path)
        {
            return !string.IsNullOrEmpty(path) && path.Length > 2
                && (path[0] == '\\' || path[0] == '/') && (path[1] == '\\' || path[1] == '/');
        }

        /// <summary>The path itself (there are no mapped drives to resolve).</summary>
        public string ConvertToDnc(string path, bool checkExistence)
        {
            if (checkExistence && !Directory.Exists(path) && !File.Exists(path))
            {
                return null;
            }
            return path;
        }

        /// <summary>No mapped drive reaches a UNC path here; the list is empty.</summary>
        public MappedPath[] ConvertToMappedPaths(string uncPath, bool onlyExisting)
        {
            return new MappedPath[0];
        }
    }
}
