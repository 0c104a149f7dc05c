using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using System.Text;
using System.Windows.Forms;
using Torderel.Irw.Application.RWTelemodulPro.Launcher;
using Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Business;
using Torderel.Irw.BusinessComponents.RWTelemodulPro.Common.Interface;
using Xunit;

namespace Irw.Tests
{
    /// <summary>
    /// A Telemodul print job through the Telemodul's PrintManager and PrintDocumentPC on the print service: the case's
    /// RTF protocol goes out as a PDF at the path the caller gives, and the same protocol is previewed in the view's
    /// window, which the document resizes.
    /// </summary>
    public class PrintServiceTests : IDisposable
    {
        private readonly string directory = Path.Combine(Path.GetTempPath(), "PrintServiceTests-" + Guid.NewGuid().ToString("N"));

        public PrintServiceTests()
        {
            Directory.CreateDirectory(this.directory);
        }

        public void Dispose()
        {
            Directory.Delete(this.directory, true);
        }

        [Fact]
        public void TheProtocolIsWrittenAsPdfAndShownInThePreview()
        {
            string rtf = Path.Combine(this.directory, "Protokoll.rtf");
            File.WriteAllText(rtf, @"{\rtf1\ansi{\fonttbl{\f0 Arial;}}\f0 Steuernummer 12345/67890\par Zeitraum 11/2026\par}", Encoding.ASCII);
            string pdf = Path.Combine(this.directory, "Protokoll.pdf");
            PrintManager manager = new PrintManager(null, null, null, Environment());
            string meldung = string.Empty;

            // As WelcomeWorkItem prints a VAT case: no copies, only the PDF.
            Assert.True(manager.PrintDoc(1, rtf, pdf, false, 0, 0, ref meldung));
            string written = File.ReadAllText(pdf, Encoding.GetEncoding(28591));
            Assert.StartsWith("%PDF-", written);
            Assert.Contains("(Umsatzsteuervoranmeldung) Tj", written);
            Assert.Contains("(Steuernummer 12345/67890) Tj", written);
            Assert.EndsWith("%%EOF\n", written);

            // As RtfView previews it and follows its size.
            JobDefinition job = new JobDefinition();
            using (Form view = new Form())
            {
                Assert.True(manager.PreviewDoc(1, rtf, false, ref meldung, view.Handle, job));
                IPrintDocument document = manager.GetDocInformation(job);
                Assert.NotNull(document);
                document.ResizePreviewWindow(0, 300, 200);
                RichTextBox preview = view.Controls.OfType<RichTextBox>().Single();
                Assert.Contains("Zeitraum 11/2026", preview.Text);
                Assert.Equal(new Size(300, 200), preview.Size);
                manager.EndManager();
                Assert.Empty(view.Controls.OfType<RichTextBox>());
            }
        }

        /// <summary>The environment service as the print manager uses it: the print service and configuration paths.</summary>
        private ITmEnvironmentService Environment()
        {
            return (ITmEnvironmentService)new EnvironmentProxy(this.directory).GetTransparentProxy();
        }

        private sealed class EnvironmentProxy : RealProxy
        {
            private readonly string path;

            public EnvironmentProxy(string path)
                : base(typeof(ITmEnvironmentService))
            {
                this.path = path;
            }

            public override IMessage Invoke(IMessage msg)
            {
                IMethodCallMessage call = (IMethodCallMessage)msg;
                switch (call.MethodName)
                {
                    case "GetPrintServicePath":
                    case "GetConfigPath":
                        return new ReturnMessage(this.path, null, 0, call.LogicalCallContext, call);
                    default:
                        throw new NotSupportedException(call.MethodName);
                }
            }
        }
    }
}
