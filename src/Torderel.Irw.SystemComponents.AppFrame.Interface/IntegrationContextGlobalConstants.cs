/*
 * Holds two string keys, each equal to its own constant name.
 */
namespace Torderel.Irw.SystemComponents.AppFrame.Interface;

public static class IntegrationContextGlobalConstants
{
    public const string Context = "Context";

    public const string BusinessContext = "BusinessContext";
}
