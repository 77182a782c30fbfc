// Stand-in for the vendor's indicator engine (BRITEZA.IndexCenterCore.Client): the catalogue of the
// indicators the chart's tab strip offers and their computation from a K-line series.
// Formulas as in the usual Chinese terminals (通达信 style):
//   EMA(X,N): Y=(2*X+(N-1)*Y')/(N+1);  SMA(X,N,M): Y=(M*X+(N-M)*Y')/N; both start at the first
//   defined X, and an undefined X keeps the last Y.  MA/SUM/STD(sample)/AVEDEV need N bars;
//   HHV/LLV take the bars there are.  A division by zero gives no value (NaN).
//   MACD: DIF=EMA(C,12)-EMA(C,26), DEA=EMA(DIF,9), MACD=(DIF-DEA)*2
//   RSI:  SMA(MAX(C-LC,0),N,1)/SMA(ABS(C-LC),N,1)*100, N=6,12,24
//   KDJ:  RSV=(C-LLV(L,9))/(HHV(H,9)-LLV(L,9))*100, K=SMA(RSV,3,1), D=SMA(K,3,1), J=3K-2D
//   BOLL: MA(C,20) -/+ 2*STD(C,20);  CCI: (TYP-MA(TYP,14))/(0.015*AVEDEV(TYP,14)), TYP=(H+L+C)/3
//   OBV:  running sum of +V (C>LC) / -V (C<LC);  WR: 100*(HHV(H,N)-C)/(HHV(H,N)-LLV(L,N)), N=10,6
//   ROC:  100*(C-REF(C,12))/REF(C,12), MAROC=MA(ROC,6)
//   DMI:  TR/DM+/DM- summed over 14, PDI/MDI=DM*100/TR, ADX=MA(|MDI-PDI|/(MDI+PDI)*100,6),
//         ADXR=(ADX+REF(ADX,6))/2
// Bars without a price (LastPx <= 0) before the first and after the last traded bar get no value.
using System;
using System.Collections.Generic;
using System.Drawing;
using BRITEZA.CoreManagement;
using BRITEZA.IndexCenterCore.Common;
using BRITEZA.RENRILIN.Entity;

namespace BRITEZA.IndexCenterCore.Client
{
    public static class IndexEngine
    {
        private delegate double[][] Calc(double[] h, double[] l, double[] c, double[] v, int[] p);

        private class Def
        {
            public IndexInfo Info;
            public string[] Lines;
            public float[] Axises;
            public float MinValue = float.NaN;
            public int Precision = 2;
            public Calc Calc;
        }

        private static readonly Color[] colors = { Color.White, Color.Yellow, Color.Fuchsia, Color.Lime };
        private static readonly Dictionary<string, Def> defs = new Dictionary<string, Def>();

        static IndexEngine()
        {
            Add("MACD", "指数平滑异同平均线。DIF=EMA(C,SHORT)-EMA(C,LONG)，DEA=EMA(DIF,M)，MACD=(DIF-DEA)*2", new[] { "DIF", "DEA", "MACD" }, new float[0],
                new float[] { 12, 26, 9 }, (h, l, c, v, p) =>
                {
                    double[] dif = Sub(Ema(c, p[0]), Ema(c, p[1])), dea = Ema(dif, p[2]);
                    return new[] { dif, dea, Map(dif, dea, (a, b) => 2 * (a - b)) };
                }).Precision = 3;
            Add("RSI", "相对强弱指标。RSI=SMA(MAX(C-LC,0),N,1)/SMA(ABS(C-LC),N,1)*100", new[] { "RSI1", "RSI2", "RSI3" }, new float[] { 20, 50, 80 },
                new float[] { 6, 12, 24 }, (h, l, c, v, p) =>
                {
                    double[] lc = Ref(c, 1), up = Map(c, lc, (a, b) => Math.Max(a - b, 0)), all = Map(c, lc, (a, b) => Math.Abs(a - b));
                    return Array.ConvertAll(p, n => Map(Sma(up, n), Sma(all, n), (a, b) => Div(a, b) * 100));
                }).MinValue = 0;
            Add("KDJ", "随机指标。RSV=(C-LLV(L,N))/(HHV(H,N)-LLV(L,N))*100，K=SMA(RSV,M1,1)，D=SMA(K,M2,1)，J=3K-2D", new[] { "K", "D", "J" }, new float[] { 20, 50, 80 },
                new float[] { 9, 3, 3 }, (h, l, c, v, p) =>
                {
                    double[] hh = Hhv(h, p[0]), ll = Llv(l, p[0]), rsv = new double[c.Length];
                    for (int i = 0; i < c.Length; i++) rsv[i] = Div(c[i] - ll[i], hh[i] - ll[i]) * 100;
                    double[] k = Sma(rsv, p[1]), d = Sma(k, p[2]);
                    return new[] { k, d, Map(k, d, (a, b) => 3 * a - 2 * b) };
                }).MinValue = 0;
            Add("BOLL", "布林线。BOLL=MA(C,N)，UB=BOLL+P*STD(C,N)，LB=BOLL-P*STD(C,N)", new[] { "BOLL", "UB", "LB" }, new float[0],
                new float[] { 20, 2 }, (h, l, c, v, p) =>
                {
                    double[] mid = Ma(c, p[0]), std = Window(c, p[0], Std);
                    return new[] { mid, Map(mid, std, (a, b) => a + p[1] * b), Map(mid, std, (a, b) => a - p[1] * b) };
                });
            Add("CCI", "顺势指标。TYP=(H+L+C)/3，CCI=(TYP-MA(TYP,N))/(0.015*AVEDEV(TYP,N))", new[] { "CCI" }, new float[] { -100, 100 },
                new float[] { 14 }, (h, l, c, v, p) =>
                {
                    double[] typ = new double[c.Length];
                    for (int i = 0; i < c.Length; i++) typ[i] = (h[i] + l[i] + c[i]) / 3;
                    double[] ma = Ma(typ, p[0]), dev = Window(typ, p[0], AveDev);
                    return new[] { Map(Sub(typ, ma), dev, (a, b) => Div(a, 0.015 * b)) };
                });
            Add("OBV", "能量潮。收盘价上涨加成交量，下跌减成交量，逐根累计", new[] { "OBV" }, new float[0],
                new float[0], (h, l, c, v, p) =>
                {
                    double[] obv = new double[c.Length];
                    for (int i = 1; i < c.Length; i++) obv[i] = obv[i - 1] + (c[i] > c[i - 1] ? v[i] : c[i] < c[i - 1] ? -v[i] : 0);
                    return new[] { obv };
                }).Precision = 0;
            Add("WR", "威廉指标。WR=100*(HHV(H,N)-C)/(HHV(H,N)-LLV(L,N))", new[] { "WR1", "WR2" }, new float[] { 20, 50, 80 },
                new float[] { 10, 6 }, (h, l, c, v, p) => Array.ConvertAll(p, n =>
                {
                    double[] hh = Hhv(h, n), ll = Llv(l, n), wr = new double[c.Length];
                    for (int i = 0; i < c.Length; i++) wr[i] = Div(hh[i] - c[i], hh[i] - ll[i]) * 100;
                    return wr;
                }));
            Add("ROC", "变动率指标。ROC=100*(C-REF(C,N))/REF(C,N)，MAROC=MA(ROC,M)", new[] { "ROC", "MAROC" }, new float[] { 0 },
                new float[] { 12, 6 }, (h, l, c, v, p) =>
                {
                    double[] roc = Map(c, Ref(c, p[0]), (a, b) => Div(a - b, b) * 100);
                    return new[] { roc, Ma(roc, p[1]) };
                });
            Add("DMI", "趋向指标。PDI=SUM(+DM,N)*100/SUM(TR,N)，MDI=SUM(-DM,N)*100/SUM(TR,N)，ADX=MA(ABS(MDI-PDI)/(MDI+PDI)*100,M)，ADXR=(ADX+REF(ADX,M))/2",
                new[] { "PDI", "MDI", "ADX", "ADXR" }, new float[0], new float[] { 14, 6 }, (h, l, c, v, p) =>
                {
                    int len = c.Length;
                    double[] tr = new double[len], dmp = new double[len], dmm = new double[len];
                    for (int i = 0; i < len; i++)
                    {
                        if (i == 0) { tr[i] = dmp[i] = dmm[i] = double.NaN; continue; }
                        tr[i] = Math.Max(Math.Max(h[i] - l[i], Math.Abs(h[i] - c[i - 1])), Math.Abs(c[i - 1] - l[i]));
                        double hd = h[i] - h[i - 1], ld = l[i - 1] - l[i];
                        dmp[i] = hd > 0 && hd > ld ? hd : 0;
                        dmm[i] = ld > 0 && ld > hd ? ld : 0;
                    }
                    double[] sumTr = Window(tr, p[0], Sum);
                    double[] pdi = Map(Window(dmp, p[0], Sum), sumTr, (a, b) => Div(a * 100, b));
                    double[] mdi = Map(Window(dmm, p[0], Sum), sumTr, (a, b) => Div(a * 100, b));
                    double[] adx = Ma(Map(mdi, pdi, (a, b) => Div(Math.Abs(a - b), a + b) * 100), p[1]);
                    return new[] { pdi, mdi, adx, Map(adx, Ref(adx, p[1]), (a, b) => (a + b) / 2) };
                });
        }

        private static Def Add(string name, string comment, string[] lines, float[] axises, float[] paras, Calc calc)
        {
            Def d = new Def
            {
                Info = new IndexInfo
                {
                    Name = name,
                    Comment = comment,
                    NoCoordinateLine = axises.Length == 0,
                    ParasList = new List<float>(paras).ConvertAll(f => new IndexPara { DefaultValue = f })
                },
                Lines = lines,
                Axises = axises,
                Calc = calc
            };
            defs.Add(name, d);
            return d;
        }

        /// <summary>
        /// 指标说明；不认识的指标名返回 null
        /// </summary>
        public static IndexInfo GetIndexInfo(string name)
        {
            Def d;
            return name != null && defs.TryGetValue(name, out d) ? d.Info : null;
        }

        /// <summary>
        /// 用参数 parms(null 时用缺省参数)计算指标，每根K线一个值；不认识的指标名或无数据时返回 null
        /// </summary>
        public static IndexResultSet Calculate(string name, List<float> parms, HistoryKData data)
        {
            Def d;
            if (name == null || !defs.TryGetValue(name, out d) || data == null || data.Datas == null)
                return null;
            KLineData[] k = data.Datas;
            int first = Array.FindIndex(k, x => x.LastPx > 0), last = Array.FindLastIndex(k, x => x.LastPx > 0);
            int n = first < 0 ? 0 : last - first + 1;
            double[] h = new double[n], l = new double[n], c = new double[n], v = new double[n];
            for (int i = 0; i < n; i++)
            {
                KLineData x = k[first + i];
                h[i] = x.HighPx; l[i] = x.LowPx; c[i] = x.LastPx; v[i] = x.TradeQty;
            }
            List<float> ps = parms ?? d.Info.ParasList.ConvertAll(p => p.DefaultValue);
            double[][] outs = d.Calc(h, l, c, v, ps.ConvertAll(f => (int)Math.Round(f)).ToArray());

            IndexResultSet rs = new IndexResultSet();
            rs.Axises.AddRange(d.Axises);
            rs.MinValue = d.MinValue;
            for (int j = 0; j < outs.Length; j++)
            {
                float[] vals = new float[k.Length];
                for (int i = 0; i < vals.Length; i++)
                    vals[i] = i >= first && i - first < n ? (float)outs[j][i - first] : float.NaN;
                rs.Lines.Add(new OutputLines
                {
                    Name = d.Lines[j],
                    LineColor = colors[j],
                    LineStyle = d.Info.Name == "MACD" && j == 2 ? LineStyle.StockVolume : LineStyle.WidthLine,
                    Width = 1,
                    Precision = d.Precision,
                    ValueType = Value_Type.Array,
                    CurrentValues = vals
                });
            }
            return rs;
        }

        private static double Div(double a, double b)
        {
            return b == 0 ? double.NaN : a / b;
        }

        private static double[] Map(double[] a, double[] b, Func<double, double, double> f)
        {
            double[] r = new double[a.Length];
            for (int i = 0; i < r.Length; i++) r[i] = f(a[i], b[i]);
            return r;
        }

        private static double[] Sub(double[] a, double[] b)
        {
            return Map(a, b, (x, y) => x - y);
        }

        private static double[] Ref(double[] x, int n)
        {
            double[] r = new double[x.Length];
            for (int i = 0; i < r.Length; i++) r[i] = i >= n ? x[i - n] : double.NaN;
            return r;
        }

        /// <summary>
        /// Y=a*X+(1-a)*Y'，从第一个有值的X开始；X无值时保持Y'
        /// </summary>
        private static double[] Smooth(double[] x, double a)
        {
            double[] r = new double[x.Length];
            double y = double.NaN;
            for (int i = 0; i < x.Length; i++)
            {
                if (!double.IsNaN(x[i])) y = double.IsNaN(y) ? x[i] : a * x[i] + (1 - a) * y;
                r[i] = y;
            }
            return r;
        }

        private static double[] Ema(double[] x, int n)
        {
            return Smooth(x, 2.0 / (n + 1));
        }

        private static double[] Sma(double[] x, int n)
        {
            return Smooth(x, 1.0 / n);
        }

        /// <summary>
        /// 对每根K线之前(含)的 n 个值求 f；不足 n 个时无值(NaN)
        /// </summary>
        private static double[] Window(double[] x, int n, Func<double[], double> f)
        {
            double[] r = new double[x.Length];
            for (int i = 0; i < r.Length; i++)
            {
                if (i + 1 < n) { r[i] = double.NaN; continue; }
                double[] w = new double[n];
                Array.Copy(x, i + 1 - n, w, 0, n);
                r[i] = f(w);
            }
            return r;
        }

        private static double Sum(double[] w)
        {
            double s = 0;
            foreach (double x in w) s += x;
            return s;
        }

        private static double[] Ma(double[] x, int n)
        {
            return Window(x, n, w => Sum(w) / w.Length);
        }

        private static double Std(double[] w)
        {
            double m = Sum(w) / w.Length, s = 0;
            foreach (double x in w) s += (x - m) * (x - m);
            return Math.Sqrt(s / (w.Length - 1));
        }

        private static double AveDev(double[] w)
        {
            double m = Sum(w) / w.Length, s = 0;
            foreach (double x in w) s += Math.Abs(x - m);
            return s / w.Length;
        }

        private static double[] Hhv(double[] x, int n)
        {
            return Extreme(x, n, Math.Max);
        }

        private static double[] Llv(double[] x, int n)
        {
            return Extreme(x, n, Math.Min);
        }

        /// <summary>
        /// 最近 n 根(不足时取已有的)的最高/最低值
        /// </summary>
        private static double[] Extreme(double[] x, int n, Func<double, double, double> f)
        {
            double[] r = new double[x.Length];
            for (int i = 0; i < r.Length; i++)
            {
                r[i] = x[i];
                for (int j = Math.Max(0, i - n + 1); j < i; j++) r[i] = f(r[i], x[j]);
            }
            return r;
        }
    }
}
