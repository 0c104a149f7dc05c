using Torderel.Framework.Security.DataObjectLocking;

namespace Torderel.Framework.Security.Authorization
{
    /// <summary>
    /// The kind of an authorization request.
    /// </summary>
    public enum ResourceRequestKind
    {
        /// <summary>May the application (component) be started.</summary>
        Application,
        /// <summary>Is a role of a component granted.</summary>
        NonOrdinalResource,
        /// <summary>Is a role of a component granted for the data a descriptor describes.</summary>
        OrdinalResource
    }

    /// <summary>
    /// What an authorization request asks for.
    /// </summary>
    public sealed class ResourceInfo
    {
        private ResourceInfo(ResourceRequestKind kind, string componentId, string resourceUri, DescriptorBase descriptor, DescriptorBase lockDescriptor, bool inherit)
        {
            this.Kind = kind;
            this.ComponentId = componentId;
            this.ResourceUri = resourceUri;
            this.Descriptor = descriptor;
            this.LockDescriptor = lockDescriptor;
            this.Inherit = inherit;
        }

        /// <summary>Gets the kind of the request.</summary>
        public ResourceRequestKind Kind { get; private set; }

        /// <summary>Gets the component.</summary>
        public string ComponentId { get; private set; }

        /// <summary>Gets the resource (<see cref="NukoHelper.GenerateResourceUriFromRole"/>), or null for an application request.</summary>
        public string ResourceUri { get; private set; }

        /// <summary>Gets the role named by the resource, or null.</summary>
        public string Role
        {
            get { return NukoHelper.GetRoleFromResourceUri(this.ResourceUri); }
        }

        /// <summary>Gets the data the request is about, or null.</summary>
        public DescriptorBase Descriptor { get; private set; }

        /// <summary>Gets the lock the data is checked against, or null.</summary>
        public DescriptorBase LockDescriptor { get; private set; }

        /// <summary>Gets a value indicating whether rights of the enclosing resource count.</summary>
        public bool Inherit { get; private set; }

        /// <summary>Asks whether the component may be started.</summary>
        public static ResourceInfo CreateResourceInfoForApplicationRequest(string componentId)
        {
            return new ResourceInfo(ResourceRequestKind.Application, componentId, null, null, null, false);
        }

        /// <summary>Asks whether the role (resource) of the component is granted.</summary>
        public static ResourceInfo CreateResourceInfoForNonOrdinalResourceRequest(string componentId, string resourceUri, bool inherit)
        {
            return new ResourceInfo(ResourceRequestKind.NonOrdinalResource, componentId, resourceUri, null, null, inherit);
        }

        /// <summary>Asks whether the role (resource) of the component is granted for the data.</summary>
        public static ResourceInfo CreateResourceInfoForOrdinalResourceRequest(string componentId, string resourceUri, DescriptorBase descriptor, DescriptorBase lockDescriptor)
        {
            return new ResourceInfo(ResourceRequestKind.OrdinalResource, componentId, resourceUri, descriptor, lockDescriptor, false);
        }
    }

    /// <summary>
    /// Helpers for the resources of the identity management.
    /// </summary>
    public static class NukoHelper
    {
        private const string Scheme = "nuko://";

        /// <summary>
        /// Returns the resource of a role of a component: "nuko://component/role".
        /// </summary>
        public static string GenerateResourceUriFromRole(string role, string component)
        {
            return Scheme + component + "/" + role;
        }

        /// <summary>
        /// Returns the role of a resource made by <see cref="GenerateResourceUriFromRole"/>, or null.
        /// </summary>
        public static string GetRoleFromResourceUri(string resourceUri)
        {
            if (resourceUri == null || !resourceUri.StartsWith(Scheme, System.StringComparison.Ordinal))
            {
                return null;
            }

            int slash = resourceUri.IndexOf('/', Scheme.Length);
            return slash < 0 ? null : resourceUri.Substring(slash + 1);
        }
    }
}
