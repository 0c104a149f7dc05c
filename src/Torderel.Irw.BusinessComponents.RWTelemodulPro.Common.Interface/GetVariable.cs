namespace Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface
{
    /// <summary>
    /// A variable whose value is computed on every read: the variables container asked
    /// (sender) and the name of the variable (key) give the value.
    /// </summary>
    public delegate object GetVariable(object sender, object key);
}
