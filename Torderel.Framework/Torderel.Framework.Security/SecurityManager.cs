using System.Threading;
using Torderel.Framework.Diagnostics;

namespace Torderel.Framework.Security
{
    /// <summary>
    /// Extends the current principal with the rights of components.
    /// </summary>
    public interface ISecurityManager
    {
        /// <summary>
        /// Adds a granting entry for the component (and role, when given) to the current
        /// <see cref="TorderelPrincipal"/>; other principals are left as they are.
        /// </summary>
        void ExtendPrincipal(string componentId, string role, string version, AuthorizationEntryScope scope);
    }

    /// <summary>
    /// The security manager of the application.
    /// </summary>
    public class SecurityManager : ISecurityManager
    {
        /// <inheritdoc/>
        public void ExtendPrincipal(string componentId, string role, string version, AuthorizationEntryScope scope)
        {
            Guard.ArgumentNotNullOrEmptyString(componentId, "componentId");
            var principal = Thread.CurrentPrincipal as TorderelPrincipal;
            if (principal != null && !principal.IsInRole(componentId + "#" + (role ?? string.Empty)))
            {
                principal.AddAuthorizationEntry(new AuthorizationEntry(componentId, role, AuthorizationState.AllowLogin, null));
            }
        }
    }
}
