using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Torderel.Framework.PlugInModel;

namespace Torderel.Framework.PresentationModel.Skinning
{
    /// <summary>
    /// The look of one kind of element: its type name and its parameters ("BackColor", "ForeColor", ...).
    /// </summary>
    public interface ISkinStyle
    {
        /// <summary>Gets the name of the element type the style is for.</summary>
        string TargetType { get; }

        /// <summary>Gets the parameters by name.</summary>
        IDictionary<string, object> CustomParameters { get; }
    }

    /// <summary>
    /// Skins the controls of some types in its own way.
    /// </summary>
    public interface ISkinBuilder
    {
        /// <summary>Gets the names of the control types the builder skins.</summary>
        IList<string> SupportedTypes { get; }

        /// <summary>Skins the control (and, when recursive, its children).</summary>
        void ApplySkin(object control, bool recursive);

        /// <summary>Skins the control alone, not its children (the callers walk the controls themselves).</summary>
        void ApplySkin(object control);

        /// <summary>Gives the control (and, when recursive, its children) back the look it had.</summary>
        void ReleaseSkin(object control, bool recursive);
    }

    /// <summary>
    /// A set of styles.
    /// </summary>
    public interface ISkin
    {
        /// <summary>Gets or sets the folder of the skin's images.</summary>
        Uri Path { get; set; }

        /// <summary>Gets the styles.</summary>
        IList<ISkinStyle> Styles { get; }

        /// <summary>Gets the first style that matches, or null.</summary>
        ISkinStyle FindStyle(Predicate<ISkinStyle> match);
    }

    /// <summary>
    /// Applies the active skin to controls and holds the banner of the shell.
    /// </summary>
    public interface ISkinningManager
    {
        /// <summary>Gets or sets whether skinning is on.</summary>
        bool Enabled { get; set; }

        /// <summary>Gets the active skin.</summary>
        ISkin ActiveSkin { get; }

        /// <summary>Gets or sets the banner text of the shell.</summary>
        string BannerText { get; set; }

        /// <summary>Gets or sets the banner image of the shell.</summary>
        Image BannerImage { get; set; }

        /// <summary>Gets or sets the location of the banner.</summary>
        Uri BannerPath { get; set; }

        /// <summary>Gets the builders that skin controls of their types.</summary>
        IList<ISkinBuilder> SkinBuilders { get; }

        /// <summary>Applies the style of the control's type (and of its children's types) to the control.</summary>
        void ApplySkin(object control);

        /// <summary>Gives the control back the look it had before <see cref="ApplySkin"/>.</summary>
        void ReleaseSkin(object control);
    }

    /// <summary>
    /// A style.
    /// </summary>
    public class SkinStyle : ISkinStyle
    {
        /// <summary>
        /// Initializes a new instance.
        /// </summary>
        public SkinStyle(string targetType)
        {
            this.TargetType = targetType;
            this.CustomParameters = new Dictionary<string, object>();
        }

        /// <inheritdoc />
        public string TargetType { get; private set; }

        /// <inheritdoc />
        public IDictionary<string, object> CustomParameters { get; private set; }
    }

    /// <summary>
    /// A skin.
    /// </summary>
    public class Skin : ISkin
    {
        /// <summary>
        /// Initializes a new instance without styles.
        /// </summary>
        public Skin()
        {
            this.Styles = new List<ISkinStyle>();
        }

        /// <inheritdoc />
        public Uri Path { get; set; }

        /// <inheritdoc />
        public IList<ISkinStyle> Styles { get; private set; }

        /// <inheritdoc />
        public ISkinStyle FindStyle(Predicate<ISkinStyle> match)
        {
            return this.Styles.FirstOrDefault(s => match(s));
        }
    }

    /// <summary>
    /// Applies the "BackColor" and "ForeColor" parameters of the active skin's styles to controls whose type
    /// name is the style's target type, and restores the colors on release.
    /// </summary>
    [Service(typeof(ISkinningManager))]
    public class SkinningManager : ISkinningManager
    {
        private readonly Dictionary<Control, Color[]> saved = new Dictionary<Control, Color[]>();

        /// <summary>
        /// Initializes a new instance with an empty skin.
        /// </summary>
        public SkinningManager()
        {
            this.ActiveSkin = new Skin();
            this.SkinBuilders = new List<ISkinBuilder>();
        }

        /// <inheritdoc />
        public IList<ISkinBuilder> SkinBuilders { get; private set; }

        /// <inheritdoc />
        public bool Enabled { get; set; }

        /// <inheritdoc />
        public ISkin ActiveSkin { get; set; }

        /// <inheritdoc />
        public string BannerText { get; set; }

        /// <inheritdoc />
        public Image BannerImage { get; set; }

        /// <inheritdoc />
        public Uri BannerPath { get; set; }

        /// <inheritdoc />
        public void ApplySkin(object control)
        {
            var target = control as Control;
            if (target == null || !this.Enabled)
            {
                return;
            }

            ISkinBuilder builder = this.SkinBuilders.FirstOrDefault(b => b.SupportedTypes.Contains(target.GetType().Name));
            if (builder != null)
            {
                builder.ApplySkin(target, true);
                return;
            }

            ISkinStyle style = this.ActiveSkin.FindStyle(s => s.TargetType == target.GetType().Name);
            if (style != null)
            {
                if (!this.saved.ContainsKey(target))
                {
                    this.saved.Add(target, new[] { target.BackColor, target.ForeColor });
                }

                object color;
                if (style.CustomParameters.TryGetValue("BackColor", out color))
                {
                    target.BackColor = ToColor(color);
                }

                if (style.CustomParameters.TryGetValue("ForeColor", out color))
                {
                    target.ForeColor = ToColor(color);
                }
            }

            foreach (Control child in target.Controls)
            {
                this.ApplySkin(child);
            }
        }

        /// <inheritdoc />
        public void ReleaseSkin(object control)
        {
            var target = control as Control;
            Color[] colors;
            if (target == null)
            {
                return;
            }

            ISkinBuilder builder = this.SkinBuilders.FirstOrDefault(b => b.SupportedTypes.Contains(target.GetType().Name));
            if (builder != null)
            {
                builder.ReleaseSkin(target, true);
                return;
            }

            if (this.saved.TryGetValue(target, out colors))
            {
                target.BackColor = colors[0];
                target.ForeColor = colors[1];
                this.saved.Remove(target);
            }

            foreach (Control child in target.Controls)
            {
                this.ReleaseSkin(child);
            }
        }

        private static Color ToColor(object value)
        {
            return value is Color ? (Color)value : ColorTranslator.FromHtml(value.ToString());
        }
    }
}
