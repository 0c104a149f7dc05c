namespace Torderel.Irw.SystemComponents.AppFrame.Interface;


/// <summary>
/// Launching is published before a use case starts and Launched after it has started; subscribers
/// match on the exact topic string.
/// </summary>
public static class UseCaseLauncherEventConstants
{
    public const string UseCaseLaunching = "topic://Torderel.Irw.SystemComponents.AppFrame.UseCaseLaunching";

    public const string UseCaseLaunched = "topic://Torderel.Irw.SystemComponents.AppFrame.UseCaseLaunched";
}
