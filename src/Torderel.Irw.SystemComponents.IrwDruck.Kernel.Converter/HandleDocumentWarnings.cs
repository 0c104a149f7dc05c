/*
 * Aspose warning callback that writes font-substitution warnings to the console and ignores all
 * other warning types.
 */
using System;
using Aspose.Words;

namespace Torderel.Irw.SystemComponents.IrwDruck.Kernel.Converter
{
    public class HandleDocumentWarnings : IWarningCallback
    {
        public void Warning(WarningInfo info)
        {
            if (info.WarningType == WarningType.FontSubstitution)
            {
                Console.WriteLine("Font substitution: " + info.Description);
            }
        }
    }
}
