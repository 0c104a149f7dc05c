/*
 * Pairs an action with the menu path that reaches it and an optional image. Name is taken from the
 * last '>'-separated segment of the path. The Browsable attributes show only Image and Name in
 * property browsers and hide the path and the action.
 */
using System.Drawing;
using Torderel.Framework.ActionModel;
using System.ComponentModel;

namespace Torderel.Irw.SystemComponents.AppFrame.Diagnostics
{
	public class MenuActionObject
	{
        public MenuActionObject(IAction action, string fullMenuPath)
        {
            this.Action = action;
            this.FullMenuPath = fullMenuPath;
        }

        /// <summary>
        /// Unlike the two-argument constructor, this one also sets Image, which otherwise stays
        /// null.
        /// </summary>
        public MenuActionObject(IAction action, string fullMenuPath, Image image)
        {
            this.Action = action;
            this.FullMenuPath = fullMenuPath;
            this.Image = image;
        }


        [Browsable(false)]
        [DisplayName("Pfad")]
        public string FullMenuPath
        {
            get;
            set;
        }

        [Browsable(false)]
        [DisplayName("Action")]
        public IAction Action
        {
            get;
            set;
        }

        [Browsable(true)]
        [DisplayName("Image")]
        public Image Image
        {
            get;
            set;
        }

        [Browsable(true)]
        [DisplayName("Name")]
        public string Name
        {
            get
            {
                // "File > Export > PDF" splits into "File ", " Export " and " PDF", so Name is
                // "PDF". A path without '>' yields the whole trimmed path, and a null path throws.
                string[] pathArray = this.FullMenuPath.Split('>');

                return pathArray[pathArray.Length - 1].Trim();
            }
        }

    }
}
