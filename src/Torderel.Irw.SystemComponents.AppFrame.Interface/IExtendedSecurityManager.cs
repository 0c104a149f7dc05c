using Torderel.Framework.Security;
using Torderel.Framework.Security.DataObjectLocking;
using Torderel.Irw.Kernel;

namespace Torderel.Irw.SystemComponents.AppFrame.Interface
{
    /// <summary>
    /// Answers whether the current user holds a role for a component, within the scope given by
    /// descriptors (office, client, fiscal year), and who the user is.
    /// </summary>
    public interface IExtendedSecurityManager
    {
        /// <summary>The framework's security manager.</summary>
        ISecurityManager SecurityManager { get; set; }

        /// <summary>Whether the user holds the role of the component.</summary>
        bool IsInRole(string component, string role);

        /// <summary>Whether the user holds the role of the component within the global scope.</summary>
        bool IsInRole(DescriptorBase globalDesc, string component, string role);

        /// <summary>Whether the user may use the component within the global and the special scope.</summary>
        bool IsInRole(DescriptorBase globalDesc, DescriptorBase specialDesc, string component);

        /// <summary>The current user.</summary>
        /// <param name="context">The context asked for, or null.</param>
        IIdentity GetIdentity(Context context);

        /// <summary>Whether the user may start the component in the application.</summary>
        bool ApplicationAccessAllowed(string componentId);
    }
}
