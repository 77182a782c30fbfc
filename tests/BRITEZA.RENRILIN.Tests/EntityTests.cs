/*
 * Checks the entity helpers that the views rely on. StockCode must match codes read from the
 * binary quote replies and work as a dictionary key, with a failed List.Find giving an empty
 * value. XYUtility must map a slot index to x and a price to y and back, and XYStatus must keep
 * its current slot in range. RTMinTimes must give the minute tables for SH/SZ and HK, and
 * Style.DrawString must end right-aligned text at the anchor x.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Text;
using BRITEZA.RENRILIN.Entity;
using Xunit;

namespace BRITEZA.RENRILIN.Tests
{
    public class EntityTests
    {
        // [exchange byte][12-byte UTF-16 code, '\0'-padded], as the quote replies carry a code
        static void WriteCode(BinaryWriter w, ExchangeType exchange, string id)
        {
            // Each record is 13 bytes. The array is zeroed, so an id shorter than six UTF-16
            // characters leaves '\0' characters after it: "IF10" takes 8 bytes and leaves 4 zero
            // bytes.
            w.Write((byte)exchange);
            byte[] code = new byte[12];
            Encoding.Unicode.GetBytes(id, 0, id.Length, code, 0);
            w.Write(code);
        }

        [Fact]
        public void StockCode_MatchesReplyCodeTheWayRTMinViewFilters()
        {
            MemoryStream ms = new MemoryStream();
            BinaryWriter w = new BinaryWriter(ms);
            WriteCode(w, ExchangeType.SH, "600000");
            WriteCode(w, ExchangeType.HK, "IF10");
            byte[] body = ms.ToArray();

            // RTMinView.OnResponsed: exchange from byte 0, code from the next 12 bytes
            Func<int, ExchangeType> exchange = o => (ExchangeType)body[o];
            // For the second record this decodes "IF10" followed by two '\0' characters, so the
            // assertions below expect StockCode to match an id that still has its padding.
            Func<int, string> id = o => Encoding.Unicode.GetString(body, o + 1, 12);

            Assert.True(new StockCode(ExchangeType.SH, "600000").Equals(exchange(0), id(0)));
            Assert.False(new StockCode(ExchangeType.SZSE, "600000").Equals(exchange(0), id(0)));
            // Offset 13 is the second record, one exchange byte plus 12 code bytes after the
            // first. It was written with ExchangeType.HK but is compared to a CFFEX code, so this
            // assertion and the next expect HK and CFFEX to match for this id.
            Assert.True(new StockCode(ExchangeType.CFFEX, "IF10").Equals(exchange(13), id(13)));
            Assert.Equal(new StockCode(ExchangeType.CFFEX, "IF10"), new StockCode(exchange(13), id(13)));
        }

        [Fact]
        public void StockCode_IsValueKeyAndAFindMissIsEmpty()
        {
            var addons = new Dictionary<StockCode, int> { { new StockCode(ExchangeType.SH, "600000"), 1 } };
            Assert.True(addons.ContainsKey(new StockCode(ExchangeType.SH, "600000")));
            Assert.False(addons.ContainsKey(new StockCode(ExchangeType.SZSE, "600000")));

            // JMarketReport: List.Find for a code that is not there, then IsEmpty
            var list = new List<StockCode> { new StockCode(ExchangeType.CFFEX, "IF1012") };
            // List.Find returns default(StockCode) on a miss. Reading IsEmpty from that result
            // only works without a null reference if StockCode is a value type.
            Assert.True(list.Find(a => a.StockId == "IF1013").IsEmpty);
        }

        [Fact]
        public void XYUtility_MapsEdgesToFirstAndLastShownSlotAndOutsideToMinusOne()
        {
            // Right is 50 + 482 = 532. Slots 10 to 250 are shown, which is 241 slots starting at
            // offset 10.
            RectangleF r = new RectangleF(50, 0, 482, 100);
            // single day SH/SZ: 241 slots from offset 10
            Assert.Equal(10, XYUtility.GetIndex(r.Left, 241, 10, r));
            Assert.Equal(250, XYUtility.GetIndex(r.Right, 241, 10, r));
            Assert.Equal(-1, XYUtility.GetIndex(r.Left - 1, 241, 10, r));
            Assert.Equal(-1, XYUtility.GetIndex(r.Right + 1, 241, 10, r));
            // A round trip through GetX and back must return the same slot at both ends, so
            // GetIndex has to accept exactly the x values that GetX produces.
            Assert.Equal(250, XYUtility.GetIndex(XYUtility.GetX(250, 241, 10, r), 241, 10, r));
            Assert.Equal(10, XYUtility.GetIndex(XYUtility.GetX(10, 241, 10, r), 241, 10, r));
            // previous close (Range / 2 - Offset) sits at mid height, and GetData inverts GetY
            float y = XYUtility.GetY(10f, 2f, -9f, r);
            Assert.Equal(50f, y, 3);
            Assert.Equal(10.5f, XYUtility.GetData(XYUtility.GetY(10.5f, 2f, -9f, r), 2f, -9f, r), 3);
        }

        [Fact]
        public void XYStatus_CurrentStaysWithinShownSlots()
        {
            // The setter clamps: -1 becomes the first shown slot, 10, and 300 becomes End. The
            // last assertion pins End at 250, which is 10 + 241 - 1, the same layout as the
            // XYUtility test.
            XYStatus s = new XYStatus(251, 241, 10);
            s.Current = -1;
            Assert.Equal(10, s.Current);
            s.Current = 300;
            Assert.Equal(s.End, s.Current);
            Assert.Equal(250, s.End);
        }

        [Fact]
        public void RTMinTimes_HasPreOpenSlotsForSHSZAnd271ForHK()
        {
            // The SH table has 10 pre-open slots before index 10 (9:30). It runs 9:30 to 11:30 at
            // indexes 10 to 130, which is 121 minutes, and 13:01 to 15:00 at indexes 131 to 250,
            // which is 120 minutes. So the total is 251 = 10 + 241.
            int[] sh = DataUtility.RTMinTimes(ExchangeType.SH);
            Assert.Equal(251, sh.Length);
            Assert.True(sh[9] < 925 && sh[10] == 930);
            Assert.Equal(1130, sh[130]);
            Assert.Equal(1301, sh[131]);
            Assert.Equal(1500, sh[250]);
            // The HK table has 271 slots: the morning ends at 11:30 at index 135, and the last
            // slot, index 270, is 15:15.
            int[] hk = DataUtility.RTMinTimes(ExchangeType.HK);
            Assert.Equal(271, hk.Length);
            Assert.Equal(1130, hk[135]);
            Assert.Equal(1515, hk[270]);
        }

        [Fact]
        public void Style_DrawStringDrawsInTheColourAndFarEndsAtX()
        {
            Style style = new Style();
            Color c = Color.FromArgb(255, 0, 0);
            using (Bitmap bmp = new Bitmap(200, 40))
            {
                using (Graphics g = Graphics.FromImage(bmp))
                {
                    g.Clear(Color.Black);
                    // as RTMinDiagram draws the price axis: a zero-size rect anchored at x, right-aligned
                    style.DrawString("8888", c, new RectangleF(120, 5, 0, 0), StringAlignment.Far, g);
                }
                // The sentinels let the first red pixel set both bounds. If maxX is still -1
                // afterwards, nothing was drawn in the colour.
                int minX = int.MaxValue, maxX = -1;
                for (int x = 0; x < bmp.Width; x++)
                    for (int y = 0; y < bmp.Height; y++)
                    {
                        Color p = bmp.GetPixel(x, y);
                        // The loose thresholds also count the anti-aliased edge pixels of the red
                        // glyphs on the black background.
                        if (p.R > 128 && p.G < 64 && p.B < 64)
                        {
                            minX = Math.Min(minX, x);
                            maxX = Math.Max(maxX, x);
                        }
                    }
                Assert.True(maxX >= 0, "nothing drawn in the colour");
                // The rightmost red pixel may be at most one pixel past the anchor x = 120, and
                // the text must reach left of 100. So the text is expected to grow leftward from x
                // and end there, not start there.
                Assert.True(maxX <= 121 && minX < 100, string.Format("text spans {0}..{1}", minX, maxX));
            }
        }
    }
}
