namespace Torderel.Irw.SystemComponents.AppFrame.Interface.MessageProvider
{
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.: the SQL parts and
    ///   the error texts of the <see cref="DatabaseMessageProvider"/>.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class MessageProviderResources
    {
        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal MessageProviderResources()
        {
        }

        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                {
                    resourceMan = new global::System.Resources.ResourceManager("Torderel.Irw.SystemComponents.AppFrame.Interface.MessageProvider.MessageProviderResources", typeof(MessageProviderResources).Assembly);
                }
                return resourceMan;
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to the quote around a value in a row filter.
        /// </summary>
        internal static string Apostroph
        {
            get { return ResourceManager.GetString("Apostroph", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to the closing bracket of the culture list.
        /// </summary>
        internal static string ClosingRoundBracket
        {
            get { return ResourceManager.GetString("ClosingRoundBracket", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to the error when the connection manager gives no connection.
        /// </summary>
        internal static string ConnectionCouldNotBeEstablished
        {
            get { return ResourceManager.GetString("ConnectionCouldNotBeEstablished", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to the space between the table and its alias.
        /// </summary>
        internal static string EmptySpace
        {
            get { return ResourceManager.GetString("EmptySpace", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to the opening bracket of the culture list.
        /// </summary>
        internal static string OpeningRoundBracket
        {
            get { return ResourceManager.GetString("OpeningRoundBracket", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to the AND between the conditions.
        /// </summary>
        internal static string SqlAndOperator
        {
            get { return ResourceManager.GetString("SqlAndOperator", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to the descending order of the version sort.
        /// </summary>
        internal static string SqlDescOperator
        {
            get { return ResourceManager.GetString("SqlDescOperator", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to the comparison of a column with a value.
        /// </summary>
        internal static string SqlEqualsOperator
        {
            get { return ResourceManager.GetString("SqlEqualsOperator", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to the error that wraps a database error.
        /// </summary>
        internal static string SQLException
        {
            get { return ResourceManager.GetString("SQLException", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to the FROM of the query.
        /// </summary>
        internal static string SqlFromOperator
        {
            get { return ResourceManager.GetString("SqlFromOperator", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to the IN before the culture list.
        /// </summary>
        internal static string SqlInOperator
        {
            get { return ResourceManager.GetString("SqlInOperator", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to the separator of schema and table.
        /// </summary>
        internal static string SqlObjectSeperator
        {
            get { return ResourceManager.GetString("SqlObjectSeperator", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to the parameter of the UI culture.
        /// </summary>
        internal static string SqlParameterCulture
        {
            get { return ResourceManager.GetString("SqlParameterCulture", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to the parameter of the configured default culture.
        /// </summary>
        internal static string SqlParameterDefaultCulture
        {
            get { return ResourceManager.GetString("SqlParameterDefaultCulture", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to the parameter of the message id.
        /// </summary>
        internal static string SqlParameterMessageId
        {
            get { return ResourceManager.GetString("SqlParameterMessageId", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to the parameter of the neutral (parent) culture.
        /// </summary>
        internal static string SqlParameterNeutralCulture
        {
            get { return ResourceManager.GetString("SqlParameterNeutralCulture", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to the schema of the message table.
        /// </summary>
        internal static string SqlSchemeName
        {
            get { return ResourceManager.GetString("SqlSchemeName", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to the SELECT of the query.
        /// </summary>
        internal static string SqlSelectOperator
        {
            get { return ResourceManager.GetString("SqlSelectOperator", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to the separator of the columns and the list values (two characters).
        /// </summary>
        internal static string SqlSeperatorOperator
        {
            get { return ResourceManager.GetString("SqlSeperatorOperator", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to the WHERE of the query.
        /// </summary>
        internal static string SqlWhereOperator
        {
            get { return ResourceManager.GetString("SqlWhereOperator", resourceCulture); }
        }

        /// <summary>
        ///   Looks up a localized string similar to the error when no message table is configured ({0}: the provider key).
        /// </summary>
        internal static string TablenameNotSpecified
        {
            get { return ResourceManager.GetString("TablenameNotSpecified", resourceCulture); }
        }
    }
}
