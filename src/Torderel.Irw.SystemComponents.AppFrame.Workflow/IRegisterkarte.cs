namespace Torderel.Irw.SystemComponents.AppFrame.Workflow
{
    /// <summary>
    /// A tab (Registerkarte) of the settings dialogs, as the RegisterkartenService setup lists it:
    /// for which derivative, role and kind of user it is shown.
    /// </summary>
    public interface IRegisterkarte
    {
        /// <summary>Gets or sets the key of the tab.</summary>
        string Key { get; set; }

        /// <summary>Gets or sets the derivative the tab is shown for.</summary>
        short Derivate { get; set; }

        /// <summary>Gets or sets the name shown on the tab.</summary>
        string ItemName { get; set; }

        /// <summary>Gets or sets the role the tab needs.</summary>
        int Rolle { get; set; }

        /// <summary>Gets or sets the kind of user: 1 administrator, 2 other users.</summary>
        short NukoUser { get; set; }
    }
}
