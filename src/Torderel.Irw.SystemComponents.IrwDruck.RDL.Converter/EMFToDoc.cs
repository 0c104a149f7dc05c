/*
 * Converts a sequence of EMF page streams into one Aspose.Words document by feeding each stream to
 * an EmfConverter whose target writes into that document. A stream with page number 1 or lower
 * that is not an additional page starts a new section, except the first such stream, which stays
 * in the document's initial section. Background images are inserted after all pages, and the whole
 * run sits inside a TimerHelper scope.
 */
using System;
using System.IO;
using System.Linq;
using System.Collections.Generic;
using Aspose.Words;

using SD = System.Drawing;
using Reports = Torderel.Irw.SystemComponents.Reports.Kernel;

namespace Torderel.Irw.SystemComponents.IrwDruck.RDL.Converter
{
    public class EMFToDoc
    {
        public static Document EMFs2Doc(IEnumerable<EMFStream> emfs,
            SD.Image[] pagebackgroundimages)
        {
            using (new global::Torderel.Irw.SystemComponents.Reports.Kernel.TimerHelper("EMFs2Doc"))
            {
                Document doc = new Document();
                EmfConverter emfconv = new EmfConverter();
                AsposeDocTarget target = new AsposeDocTarget(doc);
                emfconv.Target = target;

                var stream = emfs.ToArray();

                bool firstEMF = true;
                foreach (var emfstream in stream)
                {
                    // Example: page numbers 1, 2, 1 give two sections, split before the second
                    // page 1.
                    if (emfstream.PageNumber <= 1 && !emfstream.AdditionalPage) // Ist die erste Seite und keine Zusatzseite
                    {
                        if (firstEMF)
                        {
                            firstEMF = false;
                        }
                        else
                        {
                            target.SetNextSection();
                        }
                    }

                    emfstream.EnsureStream();
                    // Rewinds so the reader starts at the beginning of the EMF data.
                    emfstream.Position = 0;
                    BinaryReader br = new BinaryReader(emfstream);
                    emfconv.Convert(br);
                }

                // Arrays with zero or more than two images are ignored, and a single image passes
                // null as the second image.
                if (pagebackgroundimages != null)
                {
                    if (pagebackgroundimages.Length == 2)
                    {
                        AsposeDocTarget.InsertPageBackgroundImage(doc, pagebackgroundimages[0], pagebackgroundimages[1]);
                    }
                    else if (pagebackgroundimages.Length == 1)
                    {
                        AsposeDocTarget.InsertPageBackgroundImage(doc, pagebackgroundimages[0], null);
                    }
                   
                }

                return doc;
            } // using
        }
    }
}
