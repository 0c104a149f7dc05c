namespace Torderel.Framework.PresentationModel.SmartParts
{
    /// <summary>
    /// Marks a smart part whose list the user moves in by typing the start of an entry (goto); the help runtime
    /// designer offers such smart parts for help links.
    /// </summary>
    public interface IGotoSmartPart
    {
    }
}
