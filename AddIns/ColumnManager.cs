/*
 * Saves and restores the grid column layout for each Price kind as an XML file, and builds default
 * layouts by reading JTableColumnAttribute from row types. Load returns the saved layout when a
 * file exists for the kind; otherwise it builds the defaults. Serializer writes JDataGridColumn
 * objects into GridColumn copies wrapped in GridColumns. DeSerializer reverses that copy.
 * UseDefaultGridColumns deletes the saved file so the next Load falls back to the defaults. Every
 * path resolves to the same folder, which GetDirectory creates on demand.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using System.Xml.XPath;
using System.Xml.Serialization;
using System.Xml.Xsl;
using System.Reflection;

namespace BRITEZA.RENRILIN.AddIns
{
    public class ColumnManager
    {
        /// <summary>
        /// Relative to the application base directory, so the layout files stay beside the program
        /// and not in the current working directory.
        /// </summary>
        const string ColumnConfig = @"Temp\ColumnConfig";

        public static  List<JDataGridColumn> Load(Price p)
        {
            // Each Price kind maps to one file named from the enum member, e.g. Price.Stock gives
            // Temp\ColumnConfig\Stock.db under the base directory.
            string fullPath = Path.Combine(GetDirectory(ColumnConfig), string.Format("{0}.db", p.ToString()));
            // A saved file wins over the attribute defaults, so user changes persist across runs
            // until UseDefaultGridColumns removes them.
            if (File.Exists(fullPath))
            {
                return DeSerializer(fullPath);
            }
            else
            {
                return GenerateColumns(p);
            }
        }

        public static void UseDefaultGridColumns(Price p)
        {
            string fileName = Path.Combine(GetDirectory(ColumnConfig), string.Format("{0}.db", p.ToString()));
            // Deleting the file is enough to reset the layout, because Load regenerates the
            // defaults whenever the file is absent; a missing file is simply skipped.
            if (File.Exists(fileName))
                File.Delete(fileName);
        }

        public static  List<JDataGridColumn> GenerateColumns(Price p)
        {
            // Each listed kind reads attributes from its own row type. Plate uses the
            // parameterless overload, which adds its own column tweaks. Any other value yields
            // null, so callers of Load must handle a null list for unmapped kinds.
            switch (p)
            {
                case Price.Stock:
                    return new  List<JDataGridColumn>( GenerateJDataGridColumns(typeof(JStockRow)).Values);
                case Price.Fund:
                    return new  List<JDataGridColumn>(GenerateJDataGridColumns(typeof(JFundRow)).Values);
                case Price.Index:
                    return new  List<JDataGridColumn>(GenerateJDataGridColumns(typeof(JIndexRow)).Values);
                case Price.Bond:
                    return new  List<JDataGridColumn>(GenerateJDataGridColumns(typeof(JBondRow)).Values);
                case Price.Warrant:
                    return new  List<JDataGridColumn>(GenerateJDataGridColumns(typeof(JWarrantRow)).Values);
                case Price.Future:
                    return new  List<JDataGridColumn>(GenerateJDataGridColumns(typeof(JFutureRow)).Values);
                case Price.Plate:
                    return new  List<JDataGridColumn>(GenerateJDataGridColumns().Values);
                default:
                    return null;
            }

        }
        /// <summary>
        /// Collects every public property that carries exactly one JTableColumnAttribute, inherited
        /// attributes included; properties with none are skipped. SortedList orders the columns by
        /// the attribute's Order. For example, Order values 3, 1 and 2 come out as 1, 2, 3 through
        /// Values. Two properties with the same Order make Add throw ArgumentException, so Order
        /// must be unique within a row type.
        /// </summary>
        private static  SortedList<int, JDataGridColumn> GenerateJDataGridColumns(Type t)
        {
            SortedList<int, JDataGridColumn> list = new SortedList<int, JDataGridColumn>();
            PropertyInfo[] pis = t.GetProperties();
            foreach (PropertyInfo pi in pis)
            {
                object[] customAttributes = pi.GetCustomAttributes(typeof (JTableColumnAttribute), true);
                if (customAttributes.Length == 1)
                {
                    JTableColumnAttribute attribute = customAttributes[0] as JTableColumnAttribute;
                    JDataGridColumn item = new JDataGridColumn();
                    item.Name = attribute.ColumnName;
                    item.Label = attribute.LableName;
                    item.AllowSort = attribute.AllowSort;
                    item.Visible = attribute.Visible;
                    item.Frozen = attribute.Frozen;
                    item.ColWidth = attribute.ColumnWidth;
                    item.DataType = attribute.DataType;
                    item.ColorType = attribute.ColorType;
                    item.ToCompareColumn = attribute.ToCompareColumn;
                    item.BeCompareColumn = attribute.BeCompareColumn;
                    item.PG = attribute.PriceGroupCategory;

                    list.Add(attribute.Order, item);
                }
            }
            return list;
        }

        /// <summary>
        /// Same attribute walk as the typed overload, fixed to JPlateRow, with two per-column
        /// overrides applied after the attribute values are copied.
        /// </summary>
        private static  SortedList<int, JDataGridColumn> GenerateJDataGridColumns()
        {
            SortedList<int, JDataGridColumn> list = new SortedList<int, JDataGridColumn>();
            PropertyInfo[] pis = typeof(JPlateRow).GetProperties();
            foreach (PropertyInfo pi in pis)
            {
                object[] customAttributes = pi.GetCustomAttributes(typeof(JTableColumnAttribute), true);
                if (customAttributes.Length == 1)
                {
                    JTableColumnAttribute attribute = customAttributes[0] as JTableColumnAttribute;
                    JDataGridColumn item = new JDataGridColumn();
                    item.Name = attribute.ColumnName;
                    item.Label = attribute.LableName;
                    item.AllowSort = attribute.AllowSort;
                    item.Visible = attribute.Visible;
                    item.Frozen = attribute.Frozen;
                    item.ColWidth = attribute.ColumnWidth;
                    item.DataType = attribute.DataType;
                    item.ColorType = attribute.ColorType;
                    item.ToCompareColumn = attribute.ToCompareColumn;
                    item.BeCompareColumn = attribute.BeCompareColumn;
                    item.PG = attribute.PriceGroupCategory;
                    // For the "代码" column, these assignments replace whatever Visible and Frozen
                    // the attribute declared, so the column stays hidden and frozen.
                    if (attribute.ColumnName == "代码")
                    {
                        item.Visible = false;
                        item.Frozen = true;
                    }
                    if (attribute.ColumnName == "名称")
                    {
                        // For the "名称" column, a fixed width of 150 replaces the attribute's
                        // ColumnWidth.
                        item.ColWidth = 150;
                    }
                    list.Add(attribute.Order, item);
                }
            }
            return list;
        }

        /// <summary>
        /// Creating the folder when it is absent lets Serializer open a new file without a
        /// DirectoryNotFoundException; Load and UseDefaultGridColumns go through this method too.
        /// </summary>
        private static  string GetDirectory(string folderName)
        {
            string fullPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, folderName);
            if (!Directory.Exists(fullPath))
            {
                Directory.CreateDirectory(fullPath);
            }
            return fullPath;
        }

        /// <summary>
        /// columns must not be null, since ConvertAll is called on it directly. The list's sequence
        /// becomes the element sequence in the file, and DeSerializer reads it back in that same
        /// sequence. Order is not copied, so column position survives a save and load only through
        /// list order.
        /// </summary>
        public static void Serializer(Price p, List< JDataGridColumn> columns)
        {
            try
            {
                string fullFileName = Path.Combine(GetDirectory(ColumnConfig), string.Format("{0}.db", p.ToString()));
                GridColumns gcs = new GridColumns();

                // Copies each runtime column into the XML-friendly GridColumn shape field by
                // field, including the PriceGroup value.
                gcs.Columns = columns.ConvertAll<GridColumn>(c =>
                {
                    GridColumn gc = new GridColumn();
                    if (c.PG == PriceGroup.All)
                    {
                        gc.Name = c.Name;
                        gc.Label = c.Label;
                        gc.AllowSort = c.AllowSort;
                        gc.Visible = c.Visible;
                        gc.Frozen = c.Frozen;
                        gc.ColWidth = c.ColWidth;
                        gc.DataType = c.DataType;
                        gc.ColorType = c.ColorType;
                        gc.ToCompareColumn = c.ToCompareColumn;
                        gc.BeCompareColumn = c.BeCompareColumn;
                        gc.PG = c.PG;
                    }
                    else
                    {
                        gc.Name = c.Name;
                        gc.Label = c.Label;
                        gc.AllowSort = c.AllowSort;
                        gc.Visible = c.Visible;
                        gc.Frozen = c.Frozen;
                        gc.ColWidth = c.ColWidth;
                        gc.DataType = c.DataType;
                        gc.ColorType = c.ColorType;
                        gc.ToCompareColumn = c.ToCompareColumn;
                        gc.BeCompareColumn = c.BeCompareColumn;
                        gc.PG = c.PG;
                    }
                    return gc;
                });

                XmlSerializer serializer = new XmlSerializer(typeof(GridColumns));
                // The existing file is removed before a new one is created. FileShare.ReadWrite
                // lets other handles read or write the file while it is being written.
                if (File.Exists(fullFileName)) File.Delete(fullFileName);
                using (FileStream oFileStream = new FileStream(fullFileName, FileMode.Create, FileAccess.Write, FileShare.ReadWrite))
                {
                    serializer.Serialize(oFileStream, gcs);
                }
            }
            catch(Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// The file at path must exist, because FileMode.Open throws FileNotFoundException
        /// otherwise; Load checks for it first. A malformed file makes XmlSerializer throw
        /// InvalidOperationException. If the root object is not a GridColumns, the method returns
        /// the empty list created at the start instead of null.
        /// </summary>
        public static  List<JDataGridColumn> DeSerializer(string path)
        {
            List<JDataGridColumn> columns = new List<JDataGridColumn>();
            XmlSerializer serializer = new XmlSerializer(typeof(GridColumns));
            using (FileStream configfile = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                object result = serializer.Deserialize(configfile);

                GridColumns gcs = result as GridColumns;
                if (null != gcs)
                {
                    columns = gcs.Columns.ConvertAll<JDataGridColumn>(gc =>
                    {
                        // Rebuilds each JDataGridColumn from the stored attributes. Order is not
                        // carried over, so the caller sees columns in file order.
                        return new JDataGridColumn() { Name = gc.Name, Label = gc.Label, AllowSort = gc.AllowSort, Visible = gc.Visible, Frozen = gc.Frozen, ColWidth = gc.ColWidth,
                            DataType = gc.DataType, ColorType = gc.ColorType, ToCompareColumn = gc.ToCompareColumn, BeCompareColumn = gc.BeCompareColumn,PG =gc.PG
                        };
                    });
                }
            }
            return columns;
        }
    }

    /// <summary>
    /// Root object of each layout file. XmlArrayItem names every element of the list "Columns", the
    /// same name as the array element that wraps them.
    /// </summary>
    [Serializable]
    public class GridColumns
    {
        /// <summary>
        /// Starts as an empty list so that a new GridColumns serializes without a null collection.
        /// </summary>
        List<GridColumn> columns = new List<GridColumn>();

        [XmlArrayItem("Columns")]
        public List<GridColumn> Columns
        {
            get { return this.columns; }
            set { this.columns = value; }
        }
    }

    /// <summary>
    /// One saved column. Every property maps to an XML attribute, so each column is a single
    /// element. The enum values are written as their member names, and the XmlInclude entries
    /// register the enum types with the serializer.
    /// </summary>
    [Serializable]
    [XmlInclude(typeof(JDataGridColumnTextColorType))]
    [XmlInclude(typeof(JDataGridColumnDataType))]
    [XmlInclude(typeof(PriceGroup))]
    public class GridColumn
    {
        private string name = null;
        private string label = null;
        private bool allowSort = false;
        private bool visible = false;
        private bool frozen = false;
        private float colWidth;
        private JDataGridColumnDataType dataType;
        private JDataGridColumnTextColorType colorType;
        private string toCompareColumn;
        private string beCompareColumn;
        private PriceGroup pg;
        /// <summary>
        /// Defaults to 0. Neither ColumnManager.Serializer nor DeSerializer sets or reads this
        /// property, so saved files carry whatever value it holds, normally this default.
        /// </summary>
        private int order = 0;

        [XmlAttribute("Name")]
        public string Name
        {
            set { this.name = value; }
            get { return this.name; }
        }

        [XmlAttribute("Label")]
        public string Label
        {
            set { this.label = value; }
            get { return this.label; }
        }

        [XmlAttribute("AllowSort")]
        public bool AllowSort
        {
            set { this.allowSort = value; }
            get { return this.allowSort; }
        }

        [XmlAttribute("Visible")]
        public bool Visible
        {
            set { this.visible = value; }
            get { return this.visible; }
        }

        [XmlAttribute("Frozen")]
        public bool Frozen
        {
            set { this.frozen = value; }
            get { return this.frozen; }
        }

        [XmlAttribute("ColWidth")]
        public float ColWidth
        {
            set { this.colWidth = value; }
            get { return this.colWidth; }
        }

        [XmlAttribute("DataType")]
        public JDataGridColumnDataType DataType
        {
            set { this.dataType = value; }
            get { return this.dataType; }
        }

        [XmlAttribute("ColorType")]
        public JDataGridColumnTextColorType ColorType
        {
            set { this.colorType = value; }
            get { return this.colorType; }
        }

        [XmlAttribute("BeCompareColumn")]
        public string BeCompareColumn
        {
            set { this.beCompareColumn = value; }
            get { return this.beCompareColumn; }
        }

        [XmlAttribute("ToCompareColumn")]
        public string ToCompareColumn
        {
            set { this.toCompareColumn = value; }
            get { return this.toCompareColumn; }
        }

        [XmlAttribute("PriceGroup")]
        public PriceGroup PG
        {
            set { this.pg = value; }
            get { return this.pg; }
        }

        [XmlAttribute("Order")]
        public int Order
        {
            set { this.order = value; }
            get { return this.order; }
        }
    }
}
