/*
 * Holds an image file name together with a float width and height.
 */
using Torderel.Irw.SystemComponents.IrwDruck.Interface;
using Torderel.Irw.SystemComponents.IrwDruck.RDL;

namespace Torderel.Irw.SystemComponents.IrwDruck.Interface
{
   public class ImageInformation
   {
      public string Filename { get; set; }
      public float Width { get; set; }
      public float Height { get; set; }
   }
}
