using System;

namespace Torderel.Irw.SystemComponents.IrwDruck.Presentation.Annotations
{
    /// <summary>
    /// The marked parameter or member holds a path to a file or folder, relative to <see cref="BasePath"/> when one
    /// is given; base of the ASP.NET MVC area, view and partial-view annotations.
    /// </summary>
    [AttributeUsage(AttributeTargets.Parameter)]
    public class PathReferenceAttribute : Attribute
    {
        public PathReferenceAttribute()
        {
        }

        public PathReferenceAttribute(string basePath)
        {
            BasePath = basePath;
        }

        public string BasePath { get; private set; }
    }
}
