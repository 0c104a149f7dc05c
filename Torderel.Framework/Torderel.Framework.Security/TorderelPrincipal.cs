using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Principal;
using Torderel.Framework.Diagnostics;
using Torderel.Framework.Security.DataObjectLocking;

namespace Torderel.Framework.Security
{
    /// <summary>
    /// The principal of the signed-in user: the identity, the SAML assertion the identity provider
    /// issued and the authorization entries the application extended it with.
    /// </summary>
    public class TorderelPrincipal : IPrincipal
    {
        private readonly Dictionary<string, AuthorizationEntryCollection> entries =
            new Dictionary<string, AuthorizationEntryCollection>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Initializes a new instance.
        /// </summary>
        /// <param name="identity">The identity.</param>
        /// <param name="assertion">The assertion; null when the user was authenticated locally.</param>
        public TorderelPrincipal(IIdentity identity, AssertionType assertion)
        {
            this.Identity = identity;
            this.TorderelIdentity = assertion;
        }

        /// <inheritdoc/>
        public IIdentity Identity { get; private set; }

        /// <summary>Gets the SAML assertion of the user, or null.</summary>
        public AssertionType TorderelIdentity { get; private set; }

        /// <summary>Gets the user's initials from the assertion.</summary>
        public string Initials
        {
            get { return this.GetAttributeFromAssertion("http://xml.torderel.de/security/identitymanagement/initials"); }
        }

        /// <summary>Gets the employee number from the assertion.</summary>
        public string EmployeeNumber
        {
            get { return this.GetAttributeFromAssertion("http://xml.torderel.de/security/identitymanagement/employeenumber"); }
        }

        /// <summary>Gets the display name from the assertion.</summary>
        public string DisplayName
        {
            get { return this.GetAttributeFromAssertion("http://xml.torderel.de/security/identitymanagement/displayname"); }
        }

        /// <summary>Gets the given name from the assertion.</summary>
        public string GivenName
        {
            get { return this.GetAttributeFromAssertion("http://xml.torderel.de/security/identitymanagement/givenname"); }
        }

        /// <summary>Gets the surname from the assertion.</summary>
        public string SurName
        {
            get { return this.GetAttributeFromAssertion("http://xml.torderel.de/security/identitymanagement/surname"); }
        }

        /// <summary>Gets the identity-management role (numeric text) from the assertion.</summary>
        public string IamRole
        {
            get { return this.GetAttributeFromAssertion("http://xml.torderel.de/security/identitymanagement/role"); }
        }

        /// <summary>
        /// Gets the authorization entries, by component.
        /// </summary>
        public IDictionary<string, AuthorizationEntryCollection> AuthorizationEntryDictionary
        {
            get { return this.entries; }
        }

        /// <summary>
        /// Returns the first value of the assertion's attribute with the name, or null.
        /// </summary>
        public string GetAttributeFromAssertion(string attributeName)
        {
            if (this.TorderelIdentity == null || this.TorderelIdentity.Items == null)
            {
                return null;
            }

            AttributeType attribute = this.TorderelIdentity.Items.OfType<AttributeStatementType>()
                .Where(s => s.Attribute != null)
                .SelectMany(s => s.Attribute)
                .FirstOrDefault(a => a.AttributeName == attributeName && a.AttributeValue != null && a.AttributeValue.Length > 0);
            return attribute == null ? null : attribute.AttributeValue[0] as string;
        }

        /// <summary>
        /// Returns whether the principal holds a granting entry for the role, given as "component#role"
        /// or as a bare role.
        /// </summary>
        public virtual bool IsInRole(string role)
        {
            if (string.IsNullOrEmpty(role))
            {
                return false;
            }

            int separator = role.IndexOf('#');
            string component = separator < 0 ? null : role.Substring(0, separator);
            string bareRole = separator < 0 ? role : role.Substring(separator + 1);
            return this.FindEntries(component).Any(
                e => e.Role == bareRole && e.DataDescription == null && e.AuthorizationState == AuthorizationState.AllowLogin);
        }

        /// <summary>
        /// Returns whether the principal holds a granting lock entry of the component that covers the descriptor.
        /// </summary>
        public virtual bool IsInRole(string component, DescriptorBase descriptor)
        {
            return descriptor != null && this.FindEntries(component).Any(
                e => e.DataDescription != null && e.Role == descriptor.Role &&
                     e.AuthorizationState == AuthorizationState.AllowLogin && e.DataDescription.Covers(descriptor));
        }

        /// <summary>
        /// Returns the entries of the component (all entries when it is null).
        /// </summary>
        public AuthorizationEntryCollection GetAuthorizationEntries(string componentId)
        {
            return new AuthorizationEntryCollection(this.FindEntries(componentId));
        }

        /// <summary>
        /// Adds an entry.
        /// </summary>
        public void AddAuthorizationEntry(AuthorizationEntry entry)
        {
            Guard.ArgumentNotNull(entry, "entry");
            lock (this.entries)
            {
                AuthorizationEntryCollection component;
                if (!this.entries.TryGetValue(entry.ComponentId, out component))
                {
                    component = new AuthorizationEntryCollection();
                    this.entries.Add(entry.ComponentId, component);
                }

                component.Add(entry);
            }
        }

        private List<AuthorizationEntry> FindEntries(string componentId)
        {
            lock (this.entries)
            {
                if (componentId == null)
                {
                    return this.entries.Values.SelectMany(c => c).ToList();
                }

                AuthorizationEntryCollection component;
                return this.entries.TryGetValue(componentId, out component) ? component.ToList() : new List<AuthorizationEntry>();
            }
        }
    }
}
