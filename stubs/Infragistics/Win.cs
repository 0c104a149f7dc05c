// Stands in for Infragistics.Win (the Infragistics WinForms base library): the appearance, alignment and
// three-state values and the UI element tree with its creation filter, as the project's callers use them.
using System;
using System.Collections.Generic;
using System.Drawing;

namespace Infragistics.Win
{
    /// <summary>A boolean that may also be left at its default.</summary>
    public enum DefaultableBoolean
    {
        Default = 0,
        True = 1,
        False = 2
    }

    /// <summary>Horizontal alignment of text or images.</summary>
    public enum HAlign
    {
        Default = 0,
        Left = 1,
        Center = 2,
        Right = 3
    }

    /// <summary>Vertical alignment of text or images.</summary>
    public enum VAlign
    {
        Default = 0,
        Top = 1,
        Middle = 2,
        Bottom = 3
    }

    /// <summary>The font settings of an appearance; each flag may be left at its default.</summary>
    public class FontData
    {
        /// <summary>Bold, or default.</summary>
        public DefaultableBoolean Bold { get; set; }

        /// <summary>Italic, or default.</summary>
        public DefaultableBoolean Italic { get; set; }

        /// <summary>Underlined, or default.</summary>
        public DefaultableBoolean Underline { get; set; }

        /// <summary>Struck out, or default.</summary>
        public DefaultableBoolean Strikeout { get; set; }

        /// <summary>The font name, or null for the default.</summary>
        public string Name { get; set; }

        /// <summary>The size in points, 0 for the default.</summary>
        public float SizeInPoints { get; set; }
    }

    /// <summary>The colours, alignment and font of an element.</summary>
    public abstract class AppearanceBase
    {
        private FontData fontData;

        /// <summary>The fore colour, empty for the default.</summary>
        public Color ForeColor { get; set; }

        /// <summary>The back colour, empty for the default.</summary>
        public Color BackColor { get; set; }

        /// <summary>The second colour of a back colour gradient, empty for none.</summary>
        public Color BackColor2 { get; set; }

        /// <summary>The horizontal text alignment.</summary>
        public HAlign TextHAlign { get; set; }

        /// <summary>The vertical text alignment.</summary>
        public VAlign TextVAlign { get; set; }

        /// <summary>Whether font settings were made.</summary>
        public bool HasFontData
        {
            get { return this.fontData != null; }
        }

        /// <summary>The font settings, made on first use.</summary>
        public FontData FontData
        {
            get { return this.fontData ?? (this.fontData = new FontData()); }
        }
    }

    /// <summary>A settable appearance.</summary>
    public class Appearance : AppearanceBase
    {
    }

    /// <summary>A list of items that map stored values to shown texts.</summary>
    public class ValueList
    {
        private readonly System.Collections.ArrayList valueListItems = new System.Collections.ArrayList();

        /// <summary>The items, each a stored value with its text.</summary>
        public System.Collections.ArrayList ValueListItems
        {
            get { return this.valueListItems; }
        }
    }

    /// <summary>An element of a control's drawn surface; elements form a tree.</summary>
    public class UIElement
    {
        private readonly List<UIElement> childElements = new List<UIElement>();

        /// <summary>The Infragistics component or control the element belongs to.</summary>
        public System.ComponentModel.IComponent UltraControl { get; set; }

        /// <summary>The child elements.</summary>
        public List<UIElement> ChildElements
        {
            get { return this.childElements; }
        }

        /// <summary>The first element of the given type below this one, searched depth first.</summary>
        public UIElement GetDescendant(Type type)
        {
            foreach (UIElement child in this.childElements)
            {
                if (type.IsInstanceOfType(child))
                {
                    return child;
                }

                UIElement found = child.GetDescendant(type);
                if (found != null)
                {
                    return found;
                }
            }

            return null;
        }
    }

    /// <summary>The area of a navigation pane's overflow buttons.</summary>
    public class NavigationOverflowButtonAreaUIElement : UIElement
    {
    }

    /// <summary>The quick customize button in the navigation overflow area.</summary>
    public class NavigationOverflowQuickCustomizeButtonUIElement : UIElement
    {
    }

    /// <summary>Lets a caller change the child elements a control creates.</summary>
    public interface IUIElementCreationFilter
    {
        /// <summary>Called after the children of <paramref name="parent" /> were created.</summary>
        void AfterCreateChildElements(UIElement parent);

        /// <summary>Called before; returning true skips the control's own creation.</summary>
        bool BeforeCreateChildElements(UIElement parent);
    }
}
