/*
 * Contract for writing a grid, a bare business-object collection or a list of SheetInfo sheets to
 * a file. Two overloads start from a template file and also take a data start position and a
 * context header. It can turn a grid, or objects plus property descriptors, into an XmlDocument
 * description, the same type that SheetInfo accepts as sheet content. It also reports its default
 * file extension.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using Torderel.Framework.Windows.Controls;
using System.Xml;

namespace Torderel.Irw.SystemComponents.Goal.Interface
{
    public interface IExtendedGridExporter
    {
        void Export(ExtendedGrid extendedGrid, string fileName, bool silentExport);
        void Export(System.Collections.IEnumerable businessObjects, string fileName, bool silentExport);
        /// <summary>
        /// StartPosData is a decimal, and its meaning inside the template is left to the
        /// implementation.
        /// </summary>
        void Export(System.Collections.IEnumerable businessObjects, string vorlagefile, string fileName, bool silentExport, decimal StartPosData, string ContextHeader);
        void Export(IEnumerable<SheetInfo> sheetInfos, string vorlagefile, string fileName, bool silentExport, decimal StartPosData, string ContextHeader);
        void Export(IEnumerable<SheetInfo> sheetInfos, string fileName, bool silentExport);
        bool CanExport();
        
        XmlDocument GetDescriptionFromGrid(string caption, ExtendedGrid extendedGrid);
        XmlDocument GetDescriptionFromBusinessObjects(string caption, System.Collections.IEnumerable businessObjects, System.Collections.Generic.IEnumerable<System.ComponentModel.PropertyDescriptor> propertyDescriptors);
        string GetDefaultFileExtension();
        /// <summary>
        /// Read-write Action slot; when it is invoked is decided by the implementation.
        /// </summary>
        Action Finished { get; set; }
    }
}
