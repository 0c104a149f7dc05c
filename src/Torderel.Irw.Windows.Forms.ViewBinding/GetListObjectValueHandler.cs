namespace Torderel.Irw.Windows.Forms.ViewBinding
{
    /// <summary>
    /// Delegat zur Ermittlung des Wertes einer GridZeile.
    /// </summary>
    public delegate object GetListObjectValueHandler<in TListObject>(TListObject listObject);
}
