namespace Torderel.Irw.SystemComponents.AppFrame.Workflow
{
    using Torderel.Framework.Collections;
    using Torderel.Irw.SystemComponents.AppFrame.Interface;
    using Torderel.Framework.Diagnostics;
    using Torderel.Framework.PlugInModel;
    using Torderel.Framework.Security;
    using Torderel.Framework.Security.Authorization;
    using Torderel.Framework.Security.DataObjectLocking;
    using Torderel.Framework.ServiceModel;
    using Torderel.Framework.Windows.Forms;
    using Torderel.Irw.Kernel;

    using System.Reflection;
    using System.Threading;
    using System.Windows.Forms;

    /// <summary>
    /// Dieser Service liefert API-Funktionalitäten zum Zugang zum extended Security Manager der Wolke
    /// für Verarbeitungen innerhalb des Clients.<br/>
    /// <br/>
    /// Eine oft verwendete Funktion dieser Schnittstelle ist die IsInRole - Methode, mit der die Berechtigungen des
    /// aktuellen Bearbeiters gegen verschiedene Regeln geprüft werden können.
    /// </summary>
    [Obfuscation(Feature="controlflow", Exclude=false)]
    [Service(typeof(IExtendedSecurityManager))]
    public sealed class ExtendedSecurityManager : IExtendedSecurityManager
    {
        /// <summary>
        /// Never assigned in the code shown, so it stays false unless set elsewhere; while false
        /// every IsInRole overload skips the principal checks and asks the AuthorizationService
        /// instead.
        /// </summary>
        private bool useNuko;

        /// <summary>
        /// Gibt den SecurityManager zurück oder legt ihn fest.
        /// </summary>
        [ServiceDependency]
        public ISecurityManager SecurityManager { get; set; }

        /// <summary>
        /// Gibt den AuthorizationService zurück oder legt ihn fest.
        /// </summary>
        [ServiceDependency]
        public IAuthorizationService AuthorizationService { get; set; }

        /// <summary>
        /// Gibt an, ob das Principal des aktuell verwendeten Benutzers Mitglied der übergebenen Rolle ist.
        /// </summary>
        /// <param name="component">Die Komponente, gegen die die Prüfung erfolgen soll.</param>
        /// <param name="role">Die Rolle, auf die das Principal mit role.Equals() geprüft werden soll.</param>
        /// <returns>true wenn die Rolle für das Principal zutreffend ist, andernfalls false</returns>
        public bool IsInRole(string component, string role)
        {
            NukoPrincipal principal;
            if (this.useNuko)
            {
                // The direct cast throws InvalidCastException if the thread principal is not a
                // NukoPrincipal, so this branch assumes that principal type whenever useNuko is
                // set.
                principal = (NukoPrincipal)Thread.CurrentPrincipal;
                // Role names are composed as component, '#', role; for example component "Orders"
                // and role "Edit" are checked as "Orders#Edit".
                return principal.IsInRole(component + "#" + role);
            }

            // The last argument is passed as false, and the resource URI is built from the role
            // and component rather than the composed "#" string.
            ResourceInfo resourceInfo =
                ResourceInfo.CreateResourceInfoForNonOrdinalResourceRequest(
                    component, 
                    NukoHelper.GenerateResourceUriFromRole(role, component), 
                    false);
            return this.AuthorizationService.IsAllowed(resourceInfo);
        }

        /// <summary>
        /// Gibt an, ob das Principal des aktuell verwendeten Benutzers Mitglied der übergebenen Rolle und den
        /// angegebenen DataObjectLocking-Freigaben ist.
        /// <remarks>Abhängig von der Konfiguration für die übergebene Komponente wird true zurückgegeben: 
        /// <b>Standard</b> oder die <b>Datenbankabhängigen Freigaben</b> erlauben Bearbeitung.
        /// <b>Besondere</b>, die <b>Standard</b> und <b>Datenbankabhängigen Freigaben</b> erlauben Bearbeitung.
        /// <b>Standard</b> und <b>Datenbankabhängig</b> die idnividuelle Berechtigung des jeweiligen Bearbeiters</remarks>
        /// </summary>
        /// <param name="globalDesc"><see cref="DescriptorBase"/></param>
        /// <param name="component">Die Komponente, gegen die die Prüfung erfolgen soll.</param>
        /// <param name="role">Die Rolle, auf die mit <see cref="string.Equals(string)"/> geprüft werden soll.</param>
        /// <returns>true wenn die entsprechende Bedingung zutreffend ist, andernfalls false</returns>
        public bool IsInRole(DescriptorBase globalDesc, string component, string role)
        {
            NukoPrincipal nukoPrincipal;
            bool isInRole;
            bool isInGlobalRole;
            if (this.useNuko)
            {
                nukoPrincipal = (NukoPrincipal)Thread.CurrentPrincipal;

                isInRole = nukoPrincipal.IsInRole(component + "#" + role);

                isInGlobalRole = nukoPrincipal.IsInRole(
                    component, 
                    globalDesc);

                // Freigabeprinzip standardmäßig "Besondere freigeben" 
                if (nukoPrincipal.DefaultAuthorizationState == 
                    Torderel.Framework.Security.AuthorizationState.AllowLogin)
                {
                    if (isInRole && isInGlobalRole)
                    {
                        // Sonderrolle und Standardrolle schließen sich aus, da die Standardrolle nur auf Ebene des
                        // globalen Topics vergeben wird, die Sonderrolle auf Ebene des spezifischen Topid
                        return true;
                    }
                }
                else
                {
                    // Freigabeprinzip "Standard freigeben"
                    if (!isInRole && !isInGlobalRole)
                    {
                        return false;
                    }

                    // Passing false means that when no explicit entry matches, only the special
                    // role counts and the global role is ignored.
                    return IsInRoleFreigabePrinzip(component, role, isInGlobalRole, isInRole, nukoPrincipal, false);
                }

                return false;
            }

            ResourceInfo resourceInfo =
                ResourceInfo.CreateResourceInfoForNonOrdinalResourceRequest(
                    component, 
                    NukoHelper.GenerateResourceUriFromRole(role, component), 
                    false);
            return this.AuthorizationService.IsAllowed(resourceInfo);
        }

        /// <summary>
        /// Gibt an, ob das Principal des aktuell verwendeten Benutzers Mitglied der übergebenen Rolle ist.
        /// </summary>
        /// <param name="globalDesc"><see cref="DescriptorBase"/></param>
        /// <param name="specialDesc"><see cref="DescriptorBase"/></param>
        /// <param name="component">Die Komponente, gegen die die Prüfung erfolgen soll.</param>
        /// <returns>true wenn die Rolle für das Principal zutreffend ist, andernfalls false</returns>
        public bool IsInRole(DescriptorBase globalDesc, DescriptorBase specialDesc, string component)
        {
            NukoPrincipal nukoPrincipal;
            bool isInSpecialRole;
            bool isInGlobalRole;
            if (this.useNuko)
            {
                // The descriptors are checked only on this path; the IsAllowed path below still
                // dereferences specialDesc.Role, so a null specialDesc fails there with a
                // NullReferenceException.
                Guard.ArgumentNotNull(globalDesc, "globalDesc");
                Guard.ArgumentNotNull(specialDesc, "specialDesc");

                nukoPrincipal = (NukoPrincipal)Thread.CurrentPrincipal;

                isInSpecialRole = nukoPrincipal.IsInRole(component, specialDesc);

                isInGlobalRole = nukoPrincipal.IsInRole(component, globalDesc);

                // Freigabeprinzip standardmäßig "Besondere freigeben", wird erstmal nicht überprüft 
                if (nukoPrincipal.DefaultAuthorizationState ==
                    Torderel.Framework.Security.AuthorizationState.AllowLogin)
                {
                    if (isInSpecialRole)
                    {
                        if (isInGlobalRole)
                        {
                            return true;
                        }
                    }
                }
                else
                {
                    // Freigabeprinzip "Standard freigeben"
                    if (!isInSpecialRole && !isInGlobalRole)
                    {
                        return false;
                    }

                    // Passing true lets either the special or the global role grant access when no
                    // explicit entry exists for the role.
                    return IsInRoleFreigabePrinzip(component, specialDesc.Role, isInGlobalRole, isInSpecialRole, nukoPrincipal, true);
                }

                return false;
            }

            // This ordinal request carries the special descriptor itself, unlike the non-ordinal
            // request used by the string-role overloads.
            var resourceInfo =
                ResourceInfo.CreateResourceInfoForOrdinalResourceRequest(
                    component,
                    NukoHelper.GenerateResourceUriFromRole(specialDesc.Role, component),
                    specialDesc,
                    null);
            return this.AuthorizationService.IsAllowed(resourceInfo);
        }

        /// <summary>
        /// IsInRole
        /// </summary>
        /// <param name="globalDesc"><see cref="DescriptorBase"/></param>
        /// <param name="specialDesc"><see cref="DescriptorBase"/></param>
        /// <param name="component">Die Komponente, gegen die die Prüfung erfolgen soll.</param>
        /// <param name="fallbackActive">wenn true, dann fallback auf aktuell aktive logik, 
        /// wenn nicht true, dann keine Fallbaklogik</param>
        /// <returns></returns>
        public bool IsInRole(DescriptorBase globalDesc, DescriptorBase specialDesc, string component, bool fallbackActive)
        {
            // Im Zuge der Eigenbetrieb wird durch die Migration (Principal Typ NukoPrincipal -> TorderelPrincipal) das gleiche Szenario erreicht als sei NUKO in der Installation aktiviert
            bool isInFallbackModus = useNuko;

            // With the fallback active, any principal that is not a TorderelPrincipal (including
            // null) forces the principal path, even when useNuko is false.
            if (fallbackActive)
            {
                var defaultPrincipal = Thread.CurrentPrincipal as TorderelPrincipal;
                if (defaultPrincipal == null) 
                { 
                    isInFallbackModus = true; 
                }
            }

            NukoPrincipal nukoPrincipal;
            bool isInSpecialRole;
            bool isInGlobalRole;
            if (isInFallbackModus)
            {
                Guard.ArgumentNotNull(globalDesc, "globalDesc");
                Guard.ArgumentNotNull(specialDesc, "specialDesc");

                // In fallback mode a principal that is neither a TorderelPrincipal nor a
                // NukoPrincipal makes this cast throw, and a null principal makes the next call
                // throw.
                nukoPrincipal = (NukoPrincipal)Thread.CurrentPrincipal;

                isInSpecialRole = nukoPrincipal.IsInRole(component, specialDesc);

                isInGlobalRole = nukoPrincipal.IsInRole(component, globalDesc);

                // Freigabeprinzip standardmäßig "Besondere freigeben", wird erstmal nicht überprüft 
                if (nukoPrincipal.DefaultAuthorizationState ==
                    Torderel.Framework.Security.AuthorizationState.AllowLogin)
                {
                    if (isInSpecialRole)
                    {
                        if (isInGlobalRole)
                        {
                            return true;
                        }
                    }
                }
                else
                {
                    // Freigabeprinzip "Standard freigeben"
                    if (!isInSpecialRole && !isInGlobalRole)
                    {
                        return false;
                    }

                    return IsInRoleFreigabePrinzip(component, specialDesc.Role, isInGlobalRole, isInSpecialRole, nukoPrincipal, true);
                }

                return false;
            }

            // NukoPrincipal ist nicht vorhanden, folglich wird der Standardweg : IsAllowed verwendet.
            var resourceInfo =
                ResourceInfo.CreateResourceInfoForOrdinalResourceRequest(
                    component,
                    NukoHelper.GenerateResourceUriFromRole(specialDesc.Role, component),
                    specialDesc,
                    null);
            return this.AuthorizationService.IsAllowed(resourceInfo);
        }

        /// <summary>
        /// Gid die aktuelle Identity als <see cref="IIdentity"/> zurück 
        /// </summary>
        /// <param name="context"><see cref="Context"/></param>
        /// <returns>Gibt die aktuelle Identity zurück</returns>
        public IIdentity GetIdentity(Context context)
        {
            // The context is ignored, and a new Identity is returned on every call.
            return new Identity();
        }

        /// <summary>
        /// Gibt an, ob der aktuelle Bearbeiter berechtigt ist die somit überprüfte Komponente innerhalb
        /// der Anwendung zu starten.
        /// </summary>
        /// <param name="componentId">Interne Kennung der zu überprüfenden Komponente</param>
        /// <returns>true wenn der Bearbeiter die Berechtigung hat, die Komponente zu starten, andernfalls false.</returns>
        public bool ApplicationAccessAllowed(string componentId)
        {
            // NukoPrincipal is tested first, so it wins over the TorderelPrincipal check; any
            // other principal type, or none, denies access.
            var nukoPrincipal = Thread.CurrentPrincipal as NukoPrincipal;
            if (nukoPrincipal != null)
            {
                return nukoPrincipal.ApplicationAccessAllowed(componentId);
            }

            var defaultPrincipal = Thread.CurrentPrincipal as TorderelPrincipal;
            if (defaultPrincipal != null)
            {
                var resourceInfo = ResourceInfo.CreateResourceInfoForApplicationRequest(componentId);
                return this.AuthorizationService.IsAllowed(resourceInfo);
            }

            return false;
        }

        /// <summary>
        /// SL#18717
        /// 
        /// bisher: Standard freigeben
        /// in der neuen Situation mit Standardrolle hatte die Expertenanwendung keine Rechte bis die Rolle geändert wird
        /// und ggf. pflege geprüft werden muss.
        /// neue Situation: Gestern hatte er Operator = allow und heute Operator = forbid und damit global AllowLogin. 
        /// Standard freigeben => AllowLogin BUT Delegierungen Forbidden hat Vorrang.
        /// </summary>
        /// <param name="component">Name der Komponente.</param>
        /// <param name="role">Rolle, die geprüft werden soll.</param>
        /// <param name="globalAllowed">ist die Rolle für den Standard freigegeben?</param>
        /// <param name="specialAllowed">ist die Rolle an dem jeweiligen topic freigegeben?</param>
        /// <param name="nukoPrincipal">Prinzipal.</param>
        /// <param name="combineGlobalAndSpecial">gibt an, ob globale und spezifische Rollen evaluiert werden sollen</param>
        /// <returns>true, wenn freigegeben</returns>
        private static bool IsInRoleFreigabePrinzip(string component, string role, bool globalAllowed, bool specialAllowed, NukoPrincipal nukoPrincipal, bool combineGlobalAndSpecial)
        {
            // Despite its name, forbidSame only records that an entry for this role exists,
            // whatever state that entry holds.
            bool forbidSame = false;
            // The value -1 marks "no entry found"; it is only read when forbidSame is true, which
            // means authState has been overwritten by then.
            AuthorizationState authState = (AuthorizationState)(-1);
            AuthorizationEntryCollection collection = nukoPrincipal.GetAuthorizationEntries(component);
            foreach (AuthorizationEntry authEntry in collection)
            {
                // The first matching entry decides; later entries with the same role are ignored,
                // and the comparison is ordinal and case-sensitive.
                if (authEntry.Role.Equals(role))
                {
                    forbidSame = true;
                    authState = authEntry.AuthorizationState;
                    break;
                }
            }

            // An explicit entry overrides both role flags: ForbidLogin always denies and
            // AllowLogin always grants, whatever the global and special results were.
            if (forbidSame && authState.Equals(AuthorizationState.ForbidLogin))
            {
                return false;
            }

            if (forbidSame && authState.Equals(AuthorizationState.AllowLogin))
            {
                return true;
            }

            if (!forbidSame)
            {
                if (combineGlobalAndSpecial)
                { 
                    if (specialAllowed || globalAllowed)
                    {
                        return true;
                    }

                    return false;
                }

                return specialAllowed;
            }

            // Reached only when the matching entry holds a state other than AllowLogin or
            // ForbidLogin, which is treated as a denial.
            return false;            
        }
    }
}
