/*
 * Lays out a list of children one after another. Derived classes decide, through UpdatePos and
 * UpdateSize, how the position advances and how the size accumulates. Prepare, Draw and hit
 * testing all run the same walk in DoChilds, so each pass hands a child its location and remaining
 * space the same way. Every walk overwrites this collection's Size with the size accumulated
 * during that walk. Add and Insert make the collection the child's Parent.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Torderel.Framework.Windows.Forms;

namespace Torderel.Irw.SystemComponents.IrwDruck.RDL.Renderer
{
    public abstract class RendererObjectCollection : RendererObject, IList<RendererObject>
    {
        protected List<RendererObject> m_Liste = new List<RendererObject>();
        private StringAlignment m_Alignment;

        protected RendererObjectCollection()
        {
        }

        internal StringAlignment Alignment
        {
            get
            {
                return m_Alignment;
            }
            set
            {
                m_Alignment = value;
            }
        }

        /// <summary>
        /// Only a RendererHorizontal consumes width; every other collection consumes height.
        /// </summary>
        private bool horz
        {
            get
            {
                return (this is RendererHorizontal);
            }
        }

        public override void Prepare(Renderer renderer, PointF location, SizeF maxsize)
        {
            DoChilds(renderer, location, maxsize, (ro, curloc, ms) =>
                                                       {
                                                           ro.Prepare(renderer, curloc, ms);
                                                           return false;
                                                       });
        }

        public override void Draw(Renderer renderer, PointF location, SizeF maxsize)
        {
            DoChilds(renderer, location, maxsize, (ro, curloc, ms) =>
            {
                PointF cp = curloc;
                ro.Draw(renderer, cp, ms);
                return false;
            });
        }
        private bool DoChilds(Renderer renderer, PointF startlocation, SizeF maxsize, Func<RendererObject, PointF,SizeF,bool> action )
        {
            // A collection without a Parent lets renderer.PositionOnPage pick each child's
            // location before the child is handled.
            bool noParent = Parent == null;
            // Size starts empty on each walk, so it reflects only the children visited in this
            // call.
            SizeF size = new SizeF();

            PointF location = startlocation;
            bool any = this.Any(ro =>
                                                   {
                                                       SizeF childmaxsize = maxsize;
                                                       // The remaining space shrinks by what earlier
                                                       // children used. Example: a vertical collection with
                                                       // maxsize 100x200 and an accumulated height of 50
                                                       // gives the next child 100x150.
                                                       if(horz)
                                                           childmaxsize.Width -= size.Width;
                                                       else
                                                           childmaxsize.Height -= size.Height;


                                                       if(noParent)
                                                           location = renderer.PositionOnPage(location, ro);
                                                       // A true result stops Any at this child and skips
                                                       // its size and position update, and DoChilds then
                                                       // returns true.
                                                       if(action(ro, location, childmaxsize))
                                                           return true;
                                                       size = UpdateSize(ro, size);
                                                       location = UpdatePos(ro, location);
                                                       return false;
                                                         
                                                   });
            // Size is written even after an early stop, so after a hit it covers only the children
            // before the hit one.
            Size = size;
            return any;
        }

        protected abstract PointF UpdatePos(RendererObject ro, PointF currentpos);
        protected abstract SizeF UpdateSize(RendererObject ro, SizeF currentsize);

        public override bool HitTest(Renderer renderer, PointF location, SizeF maxsize, PointF hittestpoint, HitTestAction action)
        {
            // Shares out the prepared Size instead of the caller's maxsize, and stops at the first
            // child that reports a hit.
            return DoChilds(renderer, location, Size, (ro, currentpos, ms) => 
                ro.HitTest(renderer, currentpos, ms, hittestpoint, action)
                    );
        }

        public override void Invalidate()
        {
            // Returning false makes Any visit every child. The collection's own Size is not reset.
            this.Any(ro =>
                                   {
                                       ro.Invalidate();
                                       return false;
                                   });
        }

        #region IList<RendererObject> Members

        public IEnumerator<RendererObject> GetEnumerator()
        {
            return m_Liste.GetEnumerator();
        }

        public override string ToString()
        {
            string result = $"{GetType().Name} {base.ToString()}";

            result = this.Aggregate(result, (s, ro) => s + $"\r\n{ro.ToString()}");


            // The Replace adds a tab after every line break, so nested collections are indented
            // once per level.
            return result.Replace("\r\n","\r\n\t");
        }

        public override RendererObject DeepClone()
        {
            // MemberwiseClone copies the other fields, such as Alignment. Only the list is
            // replaced, by one holding cloned children, so changes to the clone's list leave the
            // original alone.
            RendererObjectCollection roc = (RendererObjectCollection)MemberwiseClone();
            roc.m_Liste = new List<RendererObject>(m_Liste.Select(o => o.DeepClone()));
            return roc;
        }
        #endregion

        #region IEnumerable Members

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        #endregion

        #region ICollection<RendererObject> Members

        public void Add(RendererObject item)
        {
            m_Liste.Add(item);
            item.Parent = this;
        }

        public void Clear()
        {
            // Cleared items keep their Parent; RemoveAt is the only member that clears it.
            m_Liste.Clear();
        }

        public bool Contains(RendererObject item)
        {
            return m_Liste.Contains(item);
        }

        public void CopyTo(RendererObject[] array, int arrayIndex)
        {
            m_Liste.CopyTo(array, arrayIndex);
            // After copying, every item still in this list gets this collection as its Parent
            // again.
            m_Liste.ForAll(ro => ro.Parent = this);
        }

        public bool Remove(RendererObject item)
        {
            return m_Liste.Remove(item);
        }

        public int Count
        {
            get
            {
                return m_Liste.Count;
            }
        }

        public bool IsReadOnly
        {
            get
            {
                return false;
            }
        }

        #endregion

        #region IList<RendererObject> Members

        public int IndexOf(RendererObject item)
        {
            return m_Liste.IndexOf(item);
        }


        public void Insert(int index, RendererObject item)
        {
            m_Liste.Insert(index, item);
            item.Parent = this;
        }

        public void RemoveAt(int index)
        {
            RendererObject ro = m_Liste[index];
            // A null entry is skipped; otherwise the Parent link is cleared before removal.
            if(ro != null)
                ro.Parent = null;
            m_Liste.RemoveAt(index);
        }

        public RendererObject this[int index]
        {
            get
            {
                return m_Liste[index];
            }
            set
            {
                // The setter stores the item without setting its Parent.
                m_Liste[index] = value;
            }
        }

        #endregion
    }
}
