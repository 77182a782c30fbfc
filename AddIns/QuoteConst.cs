/*
 * Holds shared lookup tables for the quote views as static dictionaries that fill themselves on
 * their first read. StockCategory and InstrumentCategory map display names to Category values, PGS
 * maps names to price groups, and Category maps the same names to command strings.
 * QuoteTitleMessage holds a current title name whose default is a key in all three name tables.
 * Every StockCategory key also appears in InstrumentCategory with the same arguments. Every
 * InstrumentCategory key also appears in Category, where the command's last numeric field equals
 * that Category's third argument.
 */
using System;
using System.Collections.Generic;
using BRITEZA.RENRILIN.AddIns;
using System.Windows.Forms;
using BRITEZA.RENRILIN.Entity;

namespace BRITEZA.RENRILIN.AddIns
{
    public class QuoteConst
    {
        /// <summary>
        /// Filled only while empty, so the defaults arrive on the first read of StockCategory. If a
        /// caller adds entries before that read, the defaults are never added; clearing the
        /// dictionary makes the next read refill it.
        /// </summary>
        private static Dictionary<string, Category> stockCategory = new Dictionary<string, Category>();
        public static Dictionary<string, Category> StockCategory
        {
            get
            {
                if (stockCategory.Count == 0)
                {
                    // Dictionary.Add throws ArgumentException on a repeated key, so every name in
                    // a fill block must be unique. Keys compare by exact ordinal text.
                    stockCategory.Add("上证A股", new Category(CategoryType.Instrument, InstrumentType.A, 1));
                    stockCategory.Add("深证A股", new Category(CategoryType.Instrument, InstrumentType.A, 2));
                    stockCategory.Add("上证B股", new Category(CategoryType.Instrument, InstrumentType.B, 1));
                    stockCategory.Add("深证B股", new Category(CategoryType.Instrument, InstrumentType.B, 2));
                    stockCategory.Add("上证权证", new Category(CategoryType.Instrument, InstrumentType.Warrant, 1));
                    stockCategory.Add("深证权证", new Category(CategoryType.Instrument, InstrumentType.Warrant, 2));
                    stockCategory.Add("上证基金", new Category(CategoryType.Instrument, InstrumentType.Fund, 1));
                    stockCategory.Add("深证基金", new Category(CategoryType.Instrument, InstrumentType.Fund, 2));
                    stockCategory.Add("上证国债", new Category(CategoryType.Instrument, InstrumentType.GovernmentBonds, 1));
                    stockCategory.Add("深证国债", new Category(CategoryType.Instrument, InstrumentType.GovernmentBonds, 2));
                    stockCategory.Add("上证企债", new Category(CategoryType.Instrument, InstrumentType.CorporateBonds, 1));
                    stockCategory.Add("深证企债", new Category(CategoryType.Instrument, InstrumentType.CorporateBonds, 2));
                    stockCategory.Add("上证可转债", new Category(CategoryType.Instrument, InstrumentType.ConvertBond, 1));
                    stockCategory.Add("深证可转债", new Category(CategoryType.Instrument, InstrumentType.ConvertBond, 2));
                    // These two boards appear only with 2 as the last argument, and the index
                    // entry below uses 0.
                    stockCategory.Add("中小企业板块", new Category(CategoryType.Instrument, InstrumentType.SME, 2));
                    stockCategory.Add("创业板", new Category(CategoryType.Instrument, InstrumentType.GEM, 2));
                    stockCategory.Add("沪深指数", new Category(CategoryType.Instrument, InstrumentType.Index, 0));
                }
                return stockCategory;
            }
        }
        /// <summary>
        /// Follows the same fill-on-empty rule as stockCategory. Its table holds every
        /// StockCategory entry unchanged and adds index names per number, short names, names
        /// without a prefix using 0, 股指期货 with 3, and 自选.
        /// </summary>
        private static Dictionary<string, Category> instrumentCategory = new Dictionary<string, Category>();
        public static Dictionary<string, Category> InstrumentCategory
        {
            get
            {
                if (instrumentCategory.Count == 0)
                {
                    instrumentCategory.Add("上证指数", new Category(CategoryType.Instrument, InstrumentType.Index, 1));
                    instrumentCategory.Add("上证A股", new Category(CategoryType.Instrument, InstrumentType.A, 1));
                    instrumentCategory.Add("上证B股", new Category(CategoryType.Instrument, InstrumentType.B, 1));
                    instrumentCategory.Add("上证基金", new Category(CategoryType.Instrument, InstrumentType.Fund, 1));
                    instrumentCategory.Add("上证权证", new Category(CategoryType.Instrument, InstrumentType.Warrant, 1));
                    instrumentCategory.Add("上证可转债", new Category(CategoryType.Instrument, InstrumentType.ConvertBond, 1));
                    instrumentCategory.Add("上证国债", new Category(CategoryType.Instrument, InstrumentType.GovernmentBonds, 1));
                    instrumentCategory.Add("上证企债", new Category(CategoryType.Instrument, InstrumentType.CorporateBonds, 1));

                    // The same eight kinds with 2, plus the short names 中小 and 创业 for SME and GEM.
                    instrumentCategory.Add("深证指数", new Category(CategoryType.Instrument, InstrumentType.Index, 2));
                    instrumentCategory.Add("深证A股", new Category(CategoryType.Instrument, InstrumentType.A, 2));
                    instrumentCategory.Add("中小", new Category(CategoryType.Instrument, InstrumentType.SME, 2));
                    instrumentCategory.Add("创业", new Category(CategoryType.Instrument, InstrumentType.GEM, 2));
                    instrumentCategory.Add("深证B股", new Category(CategoryType.Instrument, InstrumentType.B, 2));
                    instrumentCategory.Add("深证基金", new Category(CategoryType.Instrument, InstrumentType.Fund, 2));
                    instrumentCategory.Add("深证权证", new Category(CategoryType.Instrument, InstrumentType.Warrant, 2));
                    instrumentCategory.Add("深证可转债", new Category(CategoryType.Instrument, InstrumentType.ConvertBond, 2));
                    instrumentCategory.Add("深证国债", new Category(CategoryType.Instrument, InstrumentType.GovernmentBonds, 2));
                    instrumentCategory.Add("深证企债", new Category(CategoryType.Instrument, InstrumentType.CorporateBonds, 2));

                    // The same eight kinds again with 0, under names without a prefix.
                    instrumentCategory.Add("沪深指数", new Category(CategoryType.Instrument, InstrumentType.Index, 0));
                    instrumentCategory.Add("A股", new Category(CategoryType.Instrument, InstrumentType.A, 0));
                    instrumentCategory.Add("B股", new Category(CategoryType.Instrument, InstrumentType.B, 0));
                    instrumentCategory.Add("基金", new Category(CategoryType.Instrument, InstrumentType.Fund, 0));
                    instrumentCategory.Add("权证", new Category(CategoryType.Instrument, InstrumentType.Warrant, 0));
                    instrumentCategory.Add("可转债", new Category(CategoryType.Instrument, InstrumentType.ConvertBond, 0));
                    instrumentCategory.Add("国债", new Category(CategoryType.Instrument, InstrumentType.GovernmentBonds, 0));
                    instrumentCategory.Add("企债", new Category(CategoryType.Instrument, InstrumentType.CorporateBonds, 0));

                    instrumentCategory.Add("中小企业板块", new Category(CategoryType.Instrument, InstrumentType.SME, 2));
                    instrumentCategory.Add("创业板", new Category(CategoryType.Instrument, InstrumentType.GEM, 2));
                    // The only entry that uses 3.
                    instrumentCategory.Add("股指期货", new Category(CategoryType.Instrument, InstrumentType.FutureIndex, 3));
                    // The only Define entry. The literal 0 converts implicitly to InstrumentType
                    // because C# allows a constant zero for any enum.
                    instrumentCategory.Add("自选", new Category(CategoryType.Define, 0, 0));
                }
                return instrumentCategory;
            }
        }

        #region quotetitle message
        /// <summary>
        /// Starts as 上证A股, a key found in StockCategory, InstrumentCategory and Category, so
        /// lookups with the default value succeed in each.
        /// </summary>
        private static string quoteTitleMessage = "上证A股";
        public static string QuoteTitleMessage
        {
            set { quoteTitleMessage = value; }
            get { return quoteTitleMessage; }
        }
        #endregion

        /// <summary>
        /// Maps three names to PriceGroup values. The JPlateRow columns all use PriceGroup.Market,
        /// which is keyed here as 行情.
        /// </summary>
        private static Dictionary<string, PriceGroup> pgs = new Dictionary<string, PriceGroup>();
        public static Dictionary<string, PriceGroup> PGS
        {
            get
            {
                if (pgs.Count == 0)
                {
                    pgs.Add("行情", PriceGroup.Market);
                    pgs.Add("财务", PriceGroup.Finance);
                    pgs.Add("统计", PriceGroup.Statistics);
                }
                return pgs;
            }
        }

        /// <summary>
        /// Values follow one pattern: a leading word, a space, then semicolon-separated 0.Key=Value
        /// pairs. Category= carries Kind-Code-N, where N matches the third argument
        /// InstrumentCategory gives the same key; for example, 深证基金 is Fund, 2 there and CNFund-2
        /// here.
        /// </summary>
        private static Dictionary<string, string> category = new Dictionary<string, string>();
        public static Dictionary<string, string> Category
        {
            get
            {
                if (category.Count == 0)
                {
                    category.Add("上证指数", "报价 0.Category=Instrument-CNIndex-1;0.ItemFunctionId=分时");
                    category.Add("上证A股", "报价 0.Category=Instrument-CNAEquity-1;0.ItemFunctionId=分时");
                    category.Add("上证B股", "报价 0.Category=Instrument-CNBEquity-1;0.ItemFunctionId=分时");
                    category.Add("上证基金", "报价 0.Category=Instrument-CNFund-1;0.ItemFunctionId=分时");
                    category.Add("上证权证", "报价 0.Category=Instrument-CNAWarrant-1;0.ItemFunctionId=分时");
                    category.Add("上证可转债", "报价 0.Category=Instrument-CNConvertableBond-1;0.ItemFunctionId=分时");
                    category.Add("上证国债", "报价 0.Category=Instrument-CNGovBond-1;0.ItemFunctionId=分时");
                    category.Add("上证企债", "报价 0.Category=Instrument-CNEnterpriceBond-1;0.ItemFunctionId=分时");

                    category.Add("深证指数", "报价 0.Category=Instrument-CNIndex-2;0.ItemFunctionId=分时");
                    category.Add("深证A股", "报价 0.Category=Instrument-CNAEquity-2;0.ItemFunctionId=分时");
                    category.Add("中小", "报价 0.Category=Instrument-CNGrowingEquity-2;0.ItemFunctionId=分时");
                    category.Add("创业", "报价 0.Category=Instrument-GEM-2;0.ItemFunctionId=分时");
                    category.Add("深证B股", "报价 0.Category=Instrument-CNBEquity-2;0.ItemFunctionId=分时");
                    category.Add("深证基金", "报价 0.Category=Instrument-CNFund-2;0.ItemFunctionId=分时");
                    category.Add("深证权证", "报价 0.Category=Instrument-CNAWarrant-2;0.ItemFunctionId=分时");
                    category.Add("深证可转债", "报价 0.Category=Instrument-CNConvertableBond-2;0.ItemFunctionId=分时");
                    category.Add("深证国债", "报价 0.Category=Instrument-CNGovBond-2;0.ItemFunctionId=分时");
                    category.Add("深证企债", "报价 0.Category=Instrument-CNEnterpriceBond-2;0.ItemFunctionId=分时");

                    category.Add("沪深指数", "报价 0.Category=Instrument-CNIndex-0;0.ItemFunctionId=分时");
                    category.Add("A股", "报价 0.Category=Instrument-CNAEquity-0;0.ItemFunctionId=分时");
                    category.Add("B股", "报价 0.Category=Instrument-CNBEquity-0;0.ItemFunctionId=分时");
                    category.Add("基金", "报价 0.Category=Instrument-CNFund-0;0.ItemFunctionId=分时");
                    category.Add("权证", "报价 0.Category=Instrument-CNAWarrant-0;0.ItemFunctionId=分时");
                    category.Add("可转债", "报价 0.Category=Instrument-CNConvertableBond-0;0.ItemFunctionId=分时");
                    category.Add("国债", "报价 0.Category=Instrument-CNGovBond-0;0.ItemFunctionId=分时");
                    category.Add("企债", "报价 0.Category=Instrument-CNEnterpriceBond-0;0.ItemFunctionId=分时");
                    // Define-0-0 mirrors the Category(CategoryType.Define, 0, 0) that
                    // InstrumentCategory gives this key.
                    category.Add("自选", "报价 0.Category=Define-0-0;0.ItemFunctionId=分时");

                    // The one value in another form: it uses CategoryId instead of Category and
                    // its own ItemFunctionId, and neither Category-valued table has this key.
                    category.Add("热点板块", "热点板块 0.CategoryId=0;0.ItemFunctionId=热点板块");
                    // These reuse the codes of the short names 中小 and 创业 above, so both spellings
                    // produce identical command strings.
                    category.Add("中小企业板块", "报价 0.Category=Instrument-CNGrowingEquity-2;0.ItemFunctionId=分时");
                    category.Add("创业板", "报价 0.Category=Instrument-GEM-2;0.ItemFunctionId=分时");
                    // Uses exchange 3, as InstrumentCategory does for 股指期货; StockCategory has no
                    // entry for it.
                    category.Add("股指期货", "报价 0.Category=Instrument-IF-3;0.ItemFunctionId=分时");
                }
                return category;
            }
        }
    }
}
