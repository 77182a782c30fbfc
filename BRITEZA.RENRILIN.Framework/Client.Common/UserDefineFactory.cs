/*
 * Keeps the user's plates in memory as a list loaded once from UserData\UserDefine.xml and
 * rewritten in full by Save after each change. Plate 0 is the self-select list with an empty name
 * and is always present; other plates get ids above the current maximum. Public methods find
 * plates by id or name and add or remove codes. InsertToPlate(StockCode?) opens a dialog that
 * edits plates and their codes directly on the shared list, then saves.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using BRITEZA.RENRILIN.Entity;

namespace BRITEZA.RENRILIN.Client.Common
{
    /// <summary>
    /// 用户的自选股(编号 0,名称为空)和自定义板块(编号从 1 起),保存在 UserData\UserDefine.xml
    /// </summary>
    public class UserDefineFactory
    {
        private const string FileName = "UserDefine.xml";
        /// <summary>
        /// Created on the first GetInstance call and then shared, so all callers see and edit the
        /// same plates.
        /// </summary>
        private static UserDefineFactory instance;
        private readonly List<Plate> plates = new List<Plate>();

        private UserDefineFactory()
        {
            foreach (XmlElement e in LocalFile.Load(FileName, "UserDefine").DocumentElement.SelectNodes("Plate"))
            {
                // A file entry with a missing or non-numeric ID or Exchange makes Parse throw, and
                // the constructor fails with it.
                Plate plate = new Plate { ID = int.Parse(e.GetAttribute("ID")), Name = e.GetAttribute("Name") };
                foreach (XmlElement s in e.SelectNodes("Stock"))
                    plate.Stocks.Add(new StockCode((ExchangeType)byte.Parse(s.GetAttribute("Exchange")), s.GetAttribute("Id")));
                plates.Add(plate);
            }
            // Added at the front when the file lacks plate 0, for example when LocalFile returns
            // only the root element. It is not written to disk until the next Save.
            if (Find(0) == null)
                plates.Insert(0, new Plate { ID = 0, Name = string.Empty });
        }

        public static UserDefineFactory GetInstance()
        {
            if (instance == null)
                instance = new UserDefineFactory();
            return instance;
        }

        /// <summary>
        /// 自定义板块的名称(不含自选股)
        /// </summary>
        public IEnumerable<string> StockGroupNameList
        {
            // The names come in file and creation order, the same order the management dialog
            // lists them.
            get { return plates.FindAll(p => p.ID != 0).ConvertAll(p => p.Name); }
        }

        /// <summary>
        /// 板块名称对应的编号,没有时为 -1
        /// </summary>
        public int GetStockGroupId(string name)
        {
            // An empty name finds plate 0. AskName refuses duplicate names, so the first match is
            // taken as the plate.
            Plate plate = plates.Find(p => p.Name == name);
            return plate == null ? -1 : plate.ID;
        }

        /// <summary>
        /// 编号对应的板块名称,没有时为 null
        /// </summary>
        public string GetStockGroupId(int id)
        {
            Plate plate = Find(id);
            return plate == null ? null : plate.Name;
        }

        /// <summary>
        /// 板块中的证券(副本),没有该板块时为空列表
        /// </summary>
        public List<StockCode> GetStockListById(int id)
        {
            Plate plate = Find(id);
            // A copy is returned, so callers cannot change a plate without going through the
            // methods that save.
            return plate == null ? new List<StockCode>() : new List<StockCode>(plate.Stocks);
        }

        public void InsertStockToUserDefineGroup(StockCode stockCode)
        {
            Insert(Find(0), stockCode);
            // Saves even when Insert refused the code as empty or already present.
            Save();
        }

        public void DeleteStockFromUserDefineGroup(StockCode stockCode)
        {
            DeleteStockFromUserDefinePlate(0, stockCode);
        }

        public void DeleteStockFromUserDefinePlate(int id, StockCode stockCode)
        {
            Plate plate = Find(id);
            // Remove drops only the first equal code, and the file is written only when something
            // was removed.
            if (plate != null && plate.Stocks.Remove(stockCode))
                Save();
        }

        /// <summary>
        /// 清空名为 name 的板块中的证券(空名称为自选股)
        /// </summary>
        public void DeleteFromPlate(string name)
        {
            Plate plate = plates.Find(p => p.Name == name);
            if (plate != null)
            {
                plate.Stocks.Clear();
                Save();
            }
        }

        /// <summary>
        /// 把证券依次加入名为 name 的板块(空名称为自选股)
        /// </summary>
        public void InsertToPlate(string name, List<StockCode> stockCodes)
        {
            Plate plate = plates.Find(p => p.Name == name);
            if (plate != null)
            {
                // Empty and already present codes are skipped one by one, then the file is written
                // once for the whole batch.
                stockCodes.ForEach(s => Insert(plate, s));
                Save();
            }
        }

        /// <summary>
        /// 新建自定义板块(输入名称的对话框)
        /// </summary>
        public void CreateNewPlate()
        {
            string name = AskName(null);
            if (name != null)
                CreatePlate(name);
        }

        /// <summary>
        /// 自定义板块对话框:stockCode 不为 null 时把它加入所选板块,为 null 时管理板块(新建、删除、增删证券)
        /// </summary>
        public void InsertToPlate(StockCode? stockCode)
        {
            // With a code, the dialog is in add mode and the add button inserts that code. With
            // null, it is in manage mode and the add button opens a StockPicker.
            using (Form form = Dialog.Create(stockCode == null ? "管理自定义板块" : "加入到板块 - " + stockCode.Value.StockId, 420, 300))
            {
                ListBox lstPlate = new ListBox(), lstStock = new ListBox();
                lstPlate.SetBounds(10, 10, 190, 244);
                lstStock.SetBounds(220, 10, 190, 244);
                Button newPlate = new Button { Text = "新建板块" }, delPlate = new Button { Text = "删除板块" };
                Button add = new Button { Text = "加入" }, del = new Button { Text = "删除" };
                Button close = new Button { Text = "关闭", DialogResult = DialogResult.Cancel };
                newPlate.SetBounds(10, 264, 70, 25);
                delPlate.SetBounds(86, 264, 70, 25);
                add.SetBounds(220, 264, 55, 25);
                del.SetBounds(281, 264, 55, 25);
                close.SetBounds(355, 264, 55, 25);
                form.Controls.AddRange(new Control[] { lstPlate, lstStock, newPlate, delPlate, add, del, close });
                form.CancelButton = close;

                Action fillPlates = () =>
                {
                    lstPlate.Items.Clear();
                    foreach (string name in StockGroupNameList)
                        lstPlate.Items.Add(name);
                    if (lstPlate.Items.Count > 0)
                        lstPlate.SelectedIndex = 0;
                };
                // Maps the selected name back to a plate on each use and skips plate 0, so the
                // self-select list cannot be edited here. With no selection it returns null.
                Func<Plate> selected = () => plates.Find(p => p.ID != 0 && p.Name == (string)lstPlate.SelectedItem);
                lstPlate.SelectedIndexChanged += (sender, e) =>
                {
                    lstStock.Items.Clear();
                    Plate plate = selected();
                    if (plate != null)
                        plate.Stocks.ForEach(s => lstStock.Items.Add(Describe(s)));
                };
                newPlate.Click += (sender, e) =>
                {
                    string name = AskName(form);
                    if (name != null)
                    {
                        CreatePlate(name);
                        fillPlates();
                        // Selecting the new name raises SelectedIndexChanged, which shows the new
                        // plate's empty code list.
                        lstPlate.SelectedItem = name;
                    }
                };
                delPlate.Click += (sender, e) =>
                {
                    Plate plate = selected();
                    if (plate != null && MessageBox.Show(form, "删除板块 " + plate.Name + "?", form.Text, MessageBoxButtons.OKCancel) == DialogResult.OK)
                    {
                        plates.Remove(plate);
                        Save();
                        fillPlates();
                    }
                };
                add.Click += (sender, e) =>
                {
                    Plate plate = selected();
                    if (plate == null)
                        return;
                    // In manage mode, a cancelled picker gives default(StockCode). Insert refuses
                    // empty or duplicate codes, and then nothing is saved or listed.
                    StockCode code = stockCode ?? new StockPicker().Pick();
                    if (Insert(plate, code))
                    {
                        Save();
                        lstStock.Items.Add(Describe(code));
                    }
                };
                del.Click += (sender, e) =>
                {
                    Plate plate = selected();
                    if (plate != null && lstStock.SelectedIndex >= 0)
                    {
                        // The plate is changed using the list index before the row is removed,
                        // because removing the row first would change SelectedIndex.
                        plate.Stocks.RemoveAt(lstStock.SelectedIndex);
                        Save();
                        lstStock.Items.RemoveAt(lstStock.SelectedIndex);
                    }
                };
                fillPlates();
                form.ShowDialog();
            }
        }

        private Plate Find(int id)
        {
            return plates.Find(p => p.ID == id);
        }

        private static bool Insert(Plate plate, StockCode stockCode)
        {
            if (stockCode.IsEmpty || plate.Stocks.Contains(stockCode))
                return false;
            plate.Stocks.Add(stockCode);
            return true;
        }

        private static string Describe(StockCode stockCode)
        {
            StockData data = StockDA.Get(stockCode);
            return stockCode.StockId + " " + (data == null ? null : data.Get<StockInfo>().Symbol);
        }

        private void CreatePlate(string name)
        {
            int id = 0;
            // The new id is one above the largest: with ids 0, 1 and 4 it is 5. Since plate 0
            // always exists, the first custom plate gets 1, and an id freed by deleting the
            // highest plate is given out again.
            plates.ForEach(p => id = Math.Max(id, p.ID));
            plates.Add(new Plate { ID = id + 1, Name = name });
            Save();
        }

        /// <summary>
        /// 输入新板块名称;名称为空或已存在时不接受,取消时返回 null
        /// </summary>
        private string AskName(IWin32Window owner)
        {
            using (Form form = Dialog.Create("新建自定义板块", 260, 75))
            {
                TextBox txtName = new TextBox();
                txtName.SetBounds(10, 10, 240, 22);
                Button ok = new Button { Text = "确定" }, cancel = new Button { Text = "取消", DialogResult = DialogResult.Cancel };
                ok.SetBounds(94, 42, 75, 25);
                cancel.SetBounds(175, 42, 75, 25);
                form.Controls.AddRange(new Control[] { txtName, ok, cancel });
                form.AcceptButton = ok;
                form.CancelButton = cancel;
                ok.Click += (sender, e) =>
                {
                    string name = txtName.Text.Trim();
                    // On a bad name the message is shown and the form stays open, because ok has
                    // no DialogResult of its own.
                    if (name.Length == 0 || plates.Exists(p => p.Name == name))
                        MessageBox.Show(form, "板块名称为空或已存在", form.Text);
                    else
                        form.DialogResult = DialogResult.OK;
                };
                // AcceptButton lets Enter trigger the same validation as clicking ok.
                return form.ShowDialog(owner) == DialogResult.OK ? txtName.Text.Trim() : null;
            }
        }

        private void Save()
        {
            XmlDocument doc = new XmlDocument();
            XmlElement root = doc.CreateElement("UserDefine");
            doc.AppendChild(root);
            foreach (Plate plate in plates)
            {
                XmlElement e = doc.CreateElement("Plate");
                e.SetAttribute("ID", plate.ID.ToString());
                e.SetAttribute("Name", plate.Name);
                foreach (StockCode s in plate.Stocks)
                {
                    XmlElement stock = doc.CreateElement("Stock");
                    // Exchange is written as its byte value, the form the constructor parses back.
                    stock.SetAttribute("Exchange", ((byte)s.Exchange).ToString());
                    stock.SetAttribute("Id", s.StockId);
                    e.AppendChild(stock);
                }
                root.AppendChild(e);
            }
            LocalFile.Save(doc, FileName);
        }

        private class Plate
        {
            public int ID;
            public string Name;
            /// <summary>
            /// Codes keep insertion order, which the dialog lists and indexes by.
            /// </summary>
            public readonly List<StockCode> Stocks = new List<StockCode>();
        }
    }
}
