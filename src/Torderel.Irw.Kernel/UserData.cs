namespace Torderel.Irw.Kernel
{
    /// <summary>
    /// A user of the program, as the user service lists them for a context.
    /// </summary>
    public class UserData
    {
    }
}
