using System;
using System.Linq;
using System.Security.Policy;
using System.Security.Principal;
using System.Threading;
using Torderel.Framework.Diagnostics;

namespace Torderel.Framework.Security.Authorization
{
    /// <summary>
    /// Answers authorization requests for the current principal.
    /// </summary>
    public interface IAuthorizationService
    {
        /// <summary>Returns whether the request is granted.</summary>
        bool IsAllowed(ResourceInfo resourceInfo);
    }

    /// <summary>
    /// Signs the user in.
    /// </summary>
    public interface IAuthenticationService
    {
        /// <summary>Makes the signed-in user the current principal.</summary>
        void Authenticate();
    }

    /// <summary>
    /// The authorization service. Without a principal nothing is granted. For a user of the
    /// identity management (<see cref="NukoPrincipal"/>) the entries decide, and where none does, the
    /// principal's default state. A locally signed-in user (<see cref="TorderelPrincipal"/>: no
    /// identity management is present) is granted what no entry forbids.
    /// </summary>
    public class AuthorizationService : IAuthorizationService
    {
        /// <inheritdoc/>
        public bool IsAllowed(ResourceInfo resourceInfo)
        {
            Guard.ArgumentNotNull(resourceInfo, "resourceInfo");
            var principal = Thread.CurrentPrincipal as TorderelPrincipal;
            if (principal == null)
            {
                return false;
            }

            var nukoPrincipal = principal as NukoPrincipal;
            if (resourceInfo.Kind == ResourceRequestKind.Application && nukoPrincipal != null)
            {
                return nukoPrincipal.ApplicationAccessAllowed(resourceInfo.ComponentId);
            }

            AuthorizationEntry entry = principal.GetAuthorizationEntries(resourceInfo.ComponentId).FirstOrDefault(
                e => (resourceInfo.Role == null || e.Role == resourceInfo.Role) &&
                     (e.DataDescription == null || (resourceInfo.Descriptor != null && e.DataDescription.Covers(resourceInfo.Descriptor))));
            if (entry != null)
            {
                return entry.AuthorizationState == AuthorizationState.AllowLogin;
            }

            return nukoPrincipal == null || nukoPrincipal.DefaultAuthorizationState == AuthorizationState.AllowLogin;
        }
    }

    /// <summary>
    /// Signs in the user of the operating system: no identity provider is present, so the principal
    /// carries a local assertion with the domain-qualified user name.
    /// </summary>
    public class AuthenticationService : IAuthenticationService
    {
        /// <inheritdoc/>
        public void Authenticate()
        {
            if (Thread.CurrentPrincipal is TorderelPrincipal)
            {
                return;
            }

            string name = string.IsNullOrEmpty(System.Environment.UserDomainName)
                ? System.Environment.UserName
                : System.Environment.UserDomainName + "\\" + System.Environment.UserName;
            var assertion = new AssertionType
            {
                Items = new object[]
                {
                    new AuthenticationStatementType
                    {
                        Subject = new SubjectType { Items = new object[] { new NameIdentifierType { Value = name } } }
                    }
                }
            };
            var principal = new TorderelPrincipal(new GenericIdentity(name, "Local"), assertion);
            Thread.CurrentPrincipal = principal;
            try
            {
                // New threads of the application domain get the principal too.
                AppDomain.CurrentDomain.SetThreadPrincipal(principal);
            }
            catch (PolicyException ex)
            {
                // A default principal was set before; the calling thread has the new one all the same.
                Tracer.Warning(TraceCategories.Default, ex);
            }
        }
    }

    /// <summary>
    /// The application groups of the identity management.
    /// </summary>
    public static class WellKnownAppGroups
    {
        /// <summary>Application for consultant/client with the data structure of the identity management.</summary>
        public const string BerMandantMitNukostruktur = "0000";

        /// <summary>Application for consultant/client/financial year with the data structure of the identity management.</summary>
        public const string BerMandantWjMitNukostruktur = "0005";
    }

    /// <summary>
    /// The instance roles of the application.
    /// </summary>
    public static class WellKnownInstRole
    {
        /// <summary>Maintain the system settings.</summary>
        public const string IrwAdministration = "IRW20000";

        /// <summary>Manage the Telemodul transmissions.</summary>
        public const string IrwTelemodulAccess = "IRW00135";
    }
}
