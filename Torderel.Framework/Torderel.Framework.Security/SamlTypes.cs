namespace Torderel.Framework.Security
{
    /// <summary>
    /// A SAML assertion: the statements the identity provider made about the user.
    /// </summary>
    public class AssertionType
    {
        /// <summary>Gets or sets the statements (<see cref="AttributeStatementType"/>, <see cref="AuthenticationStatementType"/>).</summary>
        public object[] Items { get; set; }
    }

    /// <summary>
    /// A SAML attribute statement.
    /// </summary>
    public class AttributeStatementType
    {
        /// <summary>Gets or sets the attributes.</summary>
        public AttributeType[] Attribute { get; set; }
    }

    /// <summary>
    /// A SAML attribute: its name (section and key, as a URI) and values.
    /// </summary>
    public class AttributeType
    {
        /// <summary>Gets or sets the name.</summary>
        public string AttributeName { get; set; }

        /// <summary>Gets or sets the values.</summary>
        public object[] AttributeValue { get; set; }
    }

    /// <summary>
    /// A SAML authentication statement.
    /// </summary>
    public class AuthenticationStatementType
    {
        /// <summary>Gets or sets the subject that was authenticated.</summary>
        public SubjectType Subject { get; set; }
    }

    /// <summary>
    /// A SAML subject.
    /// </summary>
    public class SubjectType
    {
        /// <summary>Gets or sets what names the subject (<see cref="NameIdentifierType"/>).</summary>
        public object[] Items { get; set; }
    }

    /// <summary>
    /// A SAML name identifier, e.g. the Windows domain-qualified user name.
    /// </summary>
    public class NameIdentifierType
    {
        /// <summary>Gets or sets the name.</summary>
        public string Value { get; set; }
    }
}
