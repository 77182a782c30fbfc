/*
 * Defines three event argument types, each carrying one read-only value from its constructor: an
 * item index, a column name and a selected value. The toolbar's ItemChanged and ItemClick events
 * use the index type.
 */
using System;
using System.Drawing.Drawing2D;

namespace BRITEZA.RENRILIN.AddIns
{
    public class ItemEventArgs : EventArgs
    {
        private int index;
        public ItemEventArgs(int index)
        {
            this.index = index;
        }

        public int Index
        {
            get { return index; }
        }
    }

    public class ColumnEventArgs : EventArgs
    {
        private string name;
        public ColumnEventArgs(string name)
        {
            this.name = name;
        }
        public string Name
        {
            get { return name; }
        }
    }

    public class SelectedEventArgs : EventArgs
    {
        private object value;
        public SelectedEventArgs(object value)
        {
            this.value = value;
        }
        public object Value
        {
            get { return value; }
        }
    }


}
