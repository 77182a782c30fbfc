/*
 * Draws a row of buttons on top of JStyleChart and keeps one of them selected. Assigning Items
 * rebuilds the buttons from their titles; OnDraw lays them out from left to right and marks the
 * selected one. A mouse click that changes the selection raises ItemChanged, and a click on the
 * button that is already selected raises ItemClick. Toolbar fixes the button type to
 * JToolbarButtonDiagram.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;


namespace BRITEZA.RENRILIN.AddIns
{
    public class JToolbarBase<T> : JStyleChart where T : JButtonDiagram, new()
    {
        private Orientation align = Orientation.Top;
        public Orientation Alignment
        {
            get { return align; }
            set { align = value; }
        }

        private List<T> btns = new List<T>();
        public List<T> Btns
        {
            get { return btns; }
        }

        /// <summary>
        /// Holds the selected button's position, or -1 when no button is selected.
        /// </summary>
        private int current = -1;
        private int textSpace = 2;
        public int TextSpace
        {
            get { return textSpace; }
            set { textSpace = value; }
        }

        /// <summary>
        /// The getter returns the button titles in order.
        /// </summary>
        public string[] Items
        {
            get
            {
                string[] strs = new string[btns.Count];
                for (int i = 0; i < strs.Length; i++)
                {
                    strs[i] = btns[i].Title;
                }
                return strs;
            }
            set
            {
                // Assigning the titles throws away all existing buttons and creates one new button
                // per title; nothing is redrawn here.
                btns.Clear();
                foreach (string title in value)
                {
                    T jtb = new T();
                    jtb.Title = title;
                    btns.Add(jtb);
                }

                // With at least one title, the first button becomes the selected one.
                if (btns.Count > 0)
                {
                    current = 0;
                }
            }
        }

        /// <summary>
        /// Returns the position of the first button whose Bounds contain the point, or -1 when the
        /// point is over no button.
        /// </summary>
        public int this[int x, int y]
        {
            get
            {
                for (int i = 0; i < btns.Count; i++)
                {
                    T jtb = btns[i];
                    if (jtb.Bounds.Contains(x, y))
                    {
                        return i;
                    }
                }
                return -1;

            }
        }

        public T this[int i]
        {
            get
            {
                // An index out of range returns default(T), which is null for a reference button
                // type.
                if (i >= 0 && i < btns.Count)
                {
                    return btns[i];
                }
                return default(T);
            }
        }

        public event EventHandler<ItemEventArgs> ItemChanged;

        public event EventHandler<ItemEventArgs> ItemClick;

        public int Current
        {
            get { return current; }
            set
            {
                // The control is redrawn only when the value is a valid button position that
                // differs from the selected one.
                if (SetCurrent(value))
                {
                    Draw();
                }
            }
        }

        public int Count
        {
            get { return btns.Count; }
        }

        public bool SetCurrent(int i)
        {
            if (i >= 0 && i < btns.Count && i != current)
            {
                current = i;
                return true;
            }
            return false;

        }

        public bool SetCurrent(int x, int y)
        {
            int index = this[x, y];
            return SetCurrent(index);
        }

        protected override void OnDraw(Graphics g, RectangleF bounds)
        {
            // Each button gets a rectangle of zero width and full height at the running x. x then
            // grows by that button's Width and the spacing: with spacing 2 and widths 40 and 50,
            // the buttons start at 2 and 44, and a third would start at 96.
            float x = bounds.X + textSpace;
            for (int i = 0; i < btns.Count; i++)
            {
                JButtonDiagram jb = btns[i];
                jb.Focus = false;
                jb.Alignment = align;
                if (i == current)
                {
                    jb.Focus = true;
                }
                jb.Draw(g, new RectangleF(x, bounds.Y, 0, bounds.Height));
                x += jb.Width + textSpace;
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            // The hand cursor shows only while the pointer is over a button.
            this.Cursor = this[e.X, e.Y] >= 0 ? Cursors.Hand : Cursors.Default;
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            // SetCurrent fails either off every button or on the selected button; the else branch
            // leaves only the second case, so ItemClick reports the button that was clicked.
            if (SetCurrent(e.X, e.Y))
            {
                Draw();
                if (ItemChanged != null)
                {
                    ItemChanged(this, new ItemEventArgs(Current));
                }
            }
            else if (this[e.X, e.Y] >= 0)
            {
                if (ItemClick != null)
                {
                    ItemClick(this, new ItemEventArgs(Current));
                }
            }

        }
    } 

    /// <summary>
    /// Fixes the button type to JToolbarButtonDiagram and adds nothing else.
    /// </summary>
    public class Toolbar : JToolbarBase<JToolbarButtonDiagram>
    {
    }
}
