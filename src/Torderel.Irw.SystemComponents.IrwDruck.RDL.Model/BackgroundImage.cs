/*
 * Wraps an RDL BackgroundImage XML element as a typed object whose properties read and write child
 * elements through the ReportBase helpers GetProperty and SetProperty. The implicit operators let
 * callers pass an XElement wherever a BackgroundImage is expected, and back again, with
 * ReportFactory choosing the wrapper. GetImage turns the element into a System.Drawing.Image. The
 * Source property decides whether Value is read as the name of an image embedded in the enclosing
 * report or as a file path, and any other source throws.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using System.ComponentModel;

namespace Torderel.Irw.SystemComponents.IrwDruck.RDL.Model
{
    /// <summary>
    /// ExpandableObjectConverter lets a property grid show this object as an expandable node with
    /// its properties listed beneath it.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class BackgroundImage : ReportBase
    {
        #region construction

        /// <summary>
        /// The element is passed to ReportBase, and this class declares no fields, so every
        /// property below reads and writes through the base class.
        /// </summary>
        public BackgroundImage(XElement ele)
            : base(ele)
        {
        }
        #endregion

        #region conversion

        /// <summary>
        /// The conversion goes through ReportFactory.Create with the target type instead of calling
        /// the constructor. The result is cast, so the factory must return a BackgroundImage for
        /// this element, or the cast throws InvalidCastException.
        /// </summary>
        public static implicit operator BackgroundImage(XElement x)
        {
            return (BackgroundImage)ReportFactory.Create(x, typeof(BackgroundImage));
        }

        /// <summary>
        /// Returns the element held in XEle. x must not be null, because the member access would
        /// throw NullReferenceException.
        /// </summary>
        public static implicit operator XElement(BackgroundImage x)
        {
            return x.XEle;
        }

        /// <summary>
        /// Returns a bare XElement that has only the RDL-qualified name, not a BackgroundImage.
        /// Callers such as Style.GetBackgroundImage turn it into a wrapper through the implicit
        /// operator above.
        /// </summary>
        public static XElement Create()
        {
            return new XElement(BackgroundImage.XmlName);
        }
        #endregion

        /// <summary>
        /// The element name in the RDL namespace taken from ReportBase.nsRDL. Create uses it for
        /// new elements.
        /// </summary>
        public static readonly XName XmlName = ReportBase.nsRDL + "BackgroundImage";
        #region public SourceEnum Source
        /// <summary>
        /// Source
        /// </summary>
        public enum SourceEnum
        {
            /// <summary>
            /// External
            /// </summary>
            External,
            /// <summary>
            /// Embedded
            /// </summary>
            Embedded,
            /// <summary>
            /// Database
            /// </summary>
            Database,
        }
        /// <summary>
        /// Source selects how GetImage interprets Value. Only External and Embedded are handled
        /// there.
        /// </summary>
        public SourceEnum Source
        {
            get { return (SourceEnum)GetProperty("Source", typeof(SourceEnum)); }
            set { this.SetProperty<SourceEnum>("Source", value); }
        }
        #endregion
        #region public string Value
        /// <summary>
        /// Holds the embedded image name when Source is Embedded. When Source is External it holds
        /// a file path, which may carry a file: prefix.
        /// </summary>
        public string Value
        {
            get { return (string)GetProperty("Value", typeof(string)); }
            set { SetProperty("Value", value); }
        }
        #endregion
        #region public string MIMEType
        /// <summary>
        /// GetImage does not read MIMEType. The value is only carried in the element.
        /// </summary>
        public string MIMEType
        {
            get { return (string)GetProperty("MIMEType", typeof(string)); }
            set { SetProperty("MIMEType", value); }
        }
        #endregion
        #region public BackgroundRepeatEnum BackgroundRepeat
        /// <summary>
        /// BackgroundRepeat
        /// </summary>
        public enum BackgroundRepeatEnum
        {
            /// <summary>
            /// Default
            /// </summary>
            Default,
            /// <summary>
            /// Repeat
            /// </summary>
            Repeat,
            /// <summary>
            /// RepeatX
            /// </summary>
            RepeatX,
            /// <summary>
            /// RepeatY
            /// </summary>
            RepeatY,
            /// <summary>
            /// Fit
            /// </summary>
            Fit,
            /// <summary>
            /// Clip
            /// </summary>
            Clip,
        }
        public BackgroundRepeatEnum BackgroundRepeat
        {
            get { return (BackgroundRepeatEnum)GetProperty("BackgroundRepeat", typeof(BackgroundRepeatEnum)); }
            set { this.SetProperty<BackgroundRepeatEnum>("BackgroundRepeat", value); }
        }
        #endregion
        #region public RDLColor TransparentColor
        public RDLColor TransparentColor
        {
            get { return (RDLColor)GetProperty("TransparentColor", typeof(RDLColor)); }
            set { SetProperty("TransparentColor", value); }
        }
        #endregion
        #region public PositionEnum Position

        /// <summary>
        /// Position
        /// </summary>
        public enum PositionEnum
        {
            /// <summary>
            /// Default
            /// </summary>
            Default,
            /// <summary>
            /// Top
            /// </summary>
            Top,
            /// <summary>
            /// TopLeft
            /// </summary>
            TopLeft,
            /// <summary>
            /// TopRight
            /// </summary>
            TopRight,
            /// <summary>
            /// Left
            /// </summary>
            Left,
            /// <summary>
            /// Center
            /// </summary>
            Center,
            /// <summary>
            /// Right
            /// </summary>
            Right,
            /// <summary>
            /// BottomRight
            /// </summary>
            BottomRight,
            /// <summary>
            /// Bottom
            /// </summary>
            Bottom,
            /// <summary>
            /// BottomLeft
            /// </summary>
            BottomLeft,
        }
        public PositionEnum Position
        {
            get { return (PositionEnum)GetProperty("Position", typeof(PositionEnum)); }
            set { this.SetProperty<PositionEnum>("Position", value); }
        }
        #endregion

        /// <summary>
        /// Gibt die Referneziertes Iamge zurueck.
        /// </summary>
        public System.Drawing.Image GetImage()
        {
            // Database, and any value other than the two handled sources, falls through to the
            // NotSupportedException at the end.
            if (Source == SourceEnum.Embedded)
            {
                // Das Embeded Image holen.
                // Hier kommt der Name zurück!
                string embedName = Value;

                // A missing or blank name yields null without asking the report for an image.
                // Otherwise the image comes from the report returned by GetReport and passes
                // through ReportHelper.CorrectSizeLikeRDLEngine before it is returned.
                if (string.IsNullOrWhiteSpace(embedName))
                    return null;

                // Das Embeded Image holen.
                return ReportHelper.CorrectSizeLikeRDLEngine( GetReport().GetEmbeddedImage(embedName) );
            }
            else if (Source == SourceEnum.External)
            {
                // Das externe Image holen.
                // Hier kommt der Dateipfad zurück!
                string imageFilepath = Value;
                // The file: prefix is matched in any letter case and its five characters are
                // removed, so "FILE:C:\img\logo.png" becomes "C:\img\logo.png". The null test
                // comes first because ToLower would throw on null.
                if (imageFilepath != null && imageFilepath.ToLower().StartsWith("file:"))
                    imageFilepath = imageFilepath.Remove(0, 5);

                // A blank path, or one that names no existing file, returns null instead of
                // throwing, so callers must handle a missing image.
                if (string.IsNullOrWhiteSpace(imageFilepath) || !System.IO.File.Exists(imageFilepath))
                    return null;

                // Loading is handed to Reports.Kernel.Helper.LoadImage with the path after the
                // prefix has been removed.
                return Torderel.Irw.SystemComponents.Reports.Kernel.Helper.LoadImage(imageFilepath);
            }
            // Reached for Database and for any value outside the two handled sources.
            throw new NotSupportedException();
        }

    }
}
