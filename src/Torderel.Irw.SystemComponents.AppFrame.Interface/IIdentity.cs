namespace Torderel.Irw.SystemComponents.AppFrame.Interface
{
    /// <summary>
    /// The user working with the program.
    /// </summary>
    public interface IIdentity
    {
        /// <summary>Short sign of the user.</summary>
        string ShortIdentifier { get; }

        /// <summary>First name.</summary>
        string FirstName { get; }

        /// <summary>Last name.</summary>
        string LastName { get; }

        /// <summary>The user's role.</summary>
        Role Role { get; }
    }
}
