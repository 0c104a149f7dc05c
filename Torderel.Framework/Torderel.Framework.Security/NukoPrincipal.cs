using System.Linq;
using System.Security.Principal;

namespace Torderel.Framework.Security
{
    /// <summary>
    /// The identity of a user of the identity management.
    /// </summary>
    public class NukoIdentity : GenericIdentity
    {
        /// <summary>Initializes a new instance.</summary>
        public NukoIdentity(string name, string authenticationType)
            : base(name, authenticationType)
        {
        }

        /// <summary>Gets or sets the short identifier (user name).</summary>
        public string ShortIdentifier { get; set; }

        /// <summary>Gets or sets the user number.</summary>
        public string UserNumber { get; set; }

        /// <summary>Gets or sets the first name.</summary>
        public string FirstName { get; set; }

        /// <summary>Gets or sets the last name.</summary>
        public string LastName { get; set; }

        /// <summary>Gets or sets the built-in role.</summary>
        public NukoBuiltInRole UserRole { get; set; }
    }

    /// <summary>
    /// The principal of a user of the identity management: what is not granted by an entry is
    /// decided by <see cref="DefaultAuthorizationState"/>.
    /// </summary>
    public class NukoPrincipal : TorderelPrincipal
    {
        /// <summary>Initializes a new instance.</summary>
        public NukoPrincipal(NukoIdentity identity, AssertionType assertion, AuthorizationState defaultAuthorizationState)
            : base(identity, assertion)
        {
            this.DefaultAuthorizationState = defaultAuthorizationState;
        }

        /// <summary>Gets the identity.</summary>
        public new NukoIdentity Identity
        {
            get { return (NukoIdentity)base.Identity; }
        }

        /// <summary>Gets the state that applies where no entry decides ("release special" or "release standard").</summary>
        public AuthorizationState DefaultAuthorizationState { get; private set; }

        /// <summary>
        /// Returns whether the user may start the component: an entry of the component decides,
        /// otherwise the default state.
        /// </summary>
        public bool ApplicationAccessAllowed(string componentId)
        {
            AuthorizationEntry entry = this.GetAuthorizationEntries(componentId).FirstOrDefault(e => e.DataDescription == null);
            AuthorizationState state = entry != null ? entry.AuthorizationState : this.DefaultAuthorizationState;
            return state == AuthorizationState.AllowLogin;
        }
    }
}
