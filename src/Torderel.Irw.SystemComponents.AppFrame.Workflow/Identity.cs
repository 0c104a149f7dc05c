/*
 * Reads the current user's identity data from Thread.CurrentPrincipal each time a property is
 * read. Only the unmanaged flag is cached. Each public property first tries the TorderelPrincipal,
 * but only while IamUnmanagedUser is false. It then falls back to the NukoPrincipal or to the
 * process's Windows user name, and finally to an empty string or Role.User. Once IamUnmanagedUser
 * has been decided, it keeps that value for the life of the instance, even if the thread's
 * principal changes later.
 */
using System;
using Torderel.Framework.Security;
using Role = Torderel.Irw.SystemComponents.AppFrame.Interface.Role;

namespace Torderel.Irw.SystemComponents.AppFrame.Workflow
{
	public class Identity : Torderel.Irw.SystemComponents.AppFrame.Interface.IIdentity
	{
		/// <summary>
		/// Three states: null means undecided. It is only set when the principal matches both
		/// types, so in every other case the check runs again on each access.
		/// </summary>
		private bool? iamUnmanagedUser;

		private bool IamUnmanagedUser
		{
			get
			{
				if (this.iamUnmanagedUser == null)
				{
					TorderelPrincipal torderelPrincipal = System.Threading.Thread.CurrentPrincipal as TorderelPrincipal;
					NukoPrincipal nukoPrincipal = System.Threading.Thread.CurrentPrincipal as NukoPrincipal;
					// The same principal object has to be both a TorderelPrincipal and a
					// NukoPrincipal; when only one matches, the user counts as managed.
					if (torderelPrincipal != null && nukoPrincipal != null)
					{
						// A non-empty location id marks the user as unmanaged. A missing attribute
						// or an empty value gives false.
						var locationIdFromTorderelPrincipalToken = ExtractAttributeFromTorderelPrincipalToken(torderelPrincipal, "http://xml.torderel.de/security/identitymanagement/locationid");

						if (string.IsNullOrEmpty(locationIdFromTorderelPrincipalToken))
						{
							this.iamUnmanagedUser = false;
						}
						else
						{
							this.iamUnmanagedUser = true;
						}
					}
				}
				// Undecided (null) counts as managed, so the TorderelPrincipal branches of the
				// public properties stay active.
				return this.iamUnmanagedUser ?? false;
			}
		}

		/// <summary>
		/// Scans only the AttributeStatementType items of the identity and compares attribute names
		/// with case-sensitive Equals. Returns null when the principal or its identity is null, or
		/// when no attribute name matches.
		/// </summary>
		private static string ExtractAttributeFromTorderelPrincipalToken(TorderelPrincipal torderelPrincipal, string attributeName)
		{
			if (torderelPrincipal != null && torderelPrincipal.TorderelIdentity != null)
			{
				foreach (var it in torderelPrincipal.TorderelIdentity.Items)
				{
					var attributeStatement = it as AttributeStatementType;
					if (attributeStatement != null)
					{
						foreach (var attributeType in attributeStatement.Attribute)
						{
							if (attributeType.AttributeName.Equals(attributeName))
							{
								// Only the first value of the first matching attribute is
								// returned. A value that is not a string becomes null through the
								// as cast.
								return attributeType.AttributeValue[0] as string;
							}
						}
					}
				}
			}

			return null;
		}

		public string ShortIdentifier
		{
			get
			{
				{
					var torderelPrincipal = System.Threading.Thread.CurrentPrincipal as TorderelPrincipal;

					// Lookup order is the "nk" assertion attribute, then the principal's
					// Identity.Name, then Environment.UserName. An empty attribute value falls
					// through to the next source.
					if (!IamUnmanagedUser && torderelPrincipal != null)
					{
						const string UserNodeSection = "http://xml.torderel.de/security/identitymanagement";
						const string UserNodeKey = "nk";

						string value = torderelPrincipal.GetAttributeFromAssertion(UserNodeSection + "/" + UserNodeKey);
						if (!string.IsNullOrEmpty(value))
						{
							return value;
						}
					}
				}

				if (System.Threading.Thread.CurrentPrincipal != null
					&& System.Threading.Thread.CurrentPrincipal.Identity != null
					&& !string.IsNullOrEmpty(System.Threading.Thread.CurrentPrincipal.Identity.Name))
				{
					return System.Threading.Thread.CurrentPrincipal.Identity.Name;
				}

				return System.Environment.UserName;
			}
		}

		public string Initials
		{
			get
			{
				var principal = System.Threading.Thread.CurrentPrincipal as TorderelPrincipal;

				// For managed users the principal's Initials win. Otherwise the Nuko
				// ShortIdentifier is used instead.
				if (!IamUnmanagedUser && principal != null
					&& !string.IsNullOrEmpty(principal.Initials))
				{
					return principal.Initials;
				}

				var nukoPrincipal = System.Threading.Thread.CurrentPrincipal as NukoPrincipal;

				if (nukoPrincipal != null
					&& nukoPrincipal.Identity != null
					&& !string.IsNullOrEmpty(nukoPrincipal.Identity.ShortIdentifier))
				{
					return nukoPrincipal.Identity.ShortIdentifier;
				}

				return string.Empty;
			}
		}

		public string EmployeeNumber
		{
			get
			{
				var principal = System.Threading.Thread.CurrentPrincipal as TorderelPrincipal;

				// Falls back to the Nuko UserNumber when the principal has no employee number or
				// the user is unmanaged.
				if (!IamUnmanagedUser && principal != null
					&& !string.IsNullOrEmpty(principal.EmployeeNumber))
				{
					return principal.EmployeeNumber;
				}

				var nukoPrincipal = System.Threading.Thread.CurrentPrincipal as NukoPrincipal;

				if (nukoPrincipal != null
					&& nukoPrincipal.Identity != null
					&& !string.IsNullOrEmpty(nukoPrincipal.Identity.UserNumber))
				{
					return nukoPrincipal.Identity.UserNumber;
				}

				return string.Empty;
			}
		}

		public string DisplayName
		{
			get
			{
				var principal = System.Threading.Thread.CurrentPrincipal as TorderelPrincipal;

				if (!IamUnmanagedUser && principal != null
					&& !string.IsNullOrEmpty(principal.DisplayName))
				{
					return principal.DisplayName;
				}

				var nukoPrincipal = System.Threading.Thread.CurrentPrincipal as NukoPrincipal;

				if (nukoPrincipal != null && nukoPrincipal.Identity != null
					&& !string.IsNullOrEmpty(nukoPrincipal.Identity.LastName))
				{
					// Produces "Last, First": LastName X and FirstName Y give "X, Y". Without a
					// first name only X is returned. Without a last name the whole Nuko branch is
					// skipped, even if a first name exists.
					var displayName = nukoPrincipal.Identity.LastName;

					if (!string.IsNullOrEmpty(nukoPrincipal.Identity.FirstName))
					{
						displayName += ", " + nukoPrincipal.Identity.FirstName;
					}

					return displayName;
				}

				return string.Empty;
			}
		}

		public string FirstName
		{
			get
			{
				var principal = System.Threading.Thread.CurrentPrincipal as TorderelPrincipal;

				if (!IamUnmanagedUser && principal != null
					&& !string.IsNullOrEmpty(principal.GivenName))
				{
					return principal.GivenName;
				}

				var nukoPrincipal = System.Threading.Thread.CurrentPrincipal as NukoPrincipal;

				if (nukoPrincipal != null
					&& nukoPrincipal.Identity != null
					&& !string.IsNullOrEmpty(nukoPrincipal.Identity.FirstName))
				{
					return nukoPrincipal.Identity.FirstName;
				}

				return string.Empty;
			}
		}

		public string LastName
		{
			get
			{
				var principal = System.Threading.Thread.CurrentPrincipal as TorderelPrincipal;

				if (!IamUnmanagedUser && principal != null
					&& !string.IsNullOrEmpty(principal.SurName))
				{
					return principal.SurName;
				}

				var nukoPrincipal = System.Threading.Thread.CurrentPrincipal as NukoPrincipal;

				if (nukoPrincipal != null
					&& nukoPrincipal.Identity != null
					&& !string.IsNullOrEmpty(nukoPrincipal.Identity.LastName))
				{
					return nukoPrincipal.Identity.LastName;
				}

				return string.Empty;
			}
		}

		public Role Role
		{
			get
			{
				var principal = System.Threading.Thread.CurrentPrincipal as TorderelPrincipal;

				if (!IamUnmanagedUser && principal != null
					&& !string.IsNullOrEmpty(principal.IamRole))
				{
					if (IamUnmanagedUser)
					{
						return GetNukoRole();
					}

					// IamRole holds a numeric string. "16" or more maps to Administrator and "15"
					// to User. Convert.ToInt16 throws on non-numeric text or on values above
					// 32767.
					if (Convert.ToInt16(principal.IamRole) >= 16)
					{
						return Role.Administrator;
					}

					return Role.User;
				}

				// Reached for unmanaged users and whenever the TorderelPrincipal or its IamRole is
				// missing.
				return GetNukoRole();
			}
		}

		/// <summary>
		/// ConfigurationAdmin, SystemAdmin and Admin map to Administrator. Every other role, and a
		/// missing NukoPrincipal or identity, map to User.
		/// </summary>
		private Role GetNukoRole()
		{
			var nukoPrincipal = System.Threading.Thread.CurrentPrincipal as NukoPrincipal;

			if (nukoPrincipal != null && nukoPrincipal.Identity != null)
			{
				switch (nukoPrincipal.Identity.UserRole)
				{
					case NukoBuiltInRole.ConfigurationAdmin:
					case NukoBuiltInRole.SystemAdmin:
					case NukoBuiltInRole.Admin:
						return Role.Administrator;
					default:
						return Role.User;
				}
			}

			return Role.User;
		}

		public string WindowsDomainQualifiedName
		{
			get
			{
				var torderelPrincipal = System.Threading.Thread.CurrentPrincipal as TorderelPrincipal;

				if (!IamUnmanagedUser && torderelPrincipal != null)
				{
					var windowsDomainQualifiedName 
						= GetWindowsDomainQualifiedName(torderelPrincipal.TorderelIdentity);

					if (!string.IsNullOrEmpty(windowsDomainQualifiedName))
					{
						return windowsDomainQualifiedName;
					}
				}

				// Environment.UserName has no domain part, so callers cannot rely on a qualified
				// name here.
				return System.Environment.UserName;
			}
		}

		/// <summary>
		/// Goes through the authentication statements in order and returns the value of the first
		/// NameIdentifierType found among their subject items. Returns null when the assertion is
		/// null or none is found.
		/// </summary>
		private string GetWindowsDomainQualifiedName(AssertionType assertion)
		{
			if (assertion != null)
			{
				foreach (var it in assertion.Items)
				{
					var authnStatement = it as AuthenticationStatementType;
					if (authnStatement != null)
					{
						foreach (var subjectItem 
							in (object[])authnStatement.Subject.Items)
						{
							var nameId = subjectItem as NameIdentifierType;
							if (nameId != null)
							{
								var qualifiedName = nameId.Value;

								return qualifiedName;
							}
						}
					}
				}
			}

			return null;
		}
	}
}
