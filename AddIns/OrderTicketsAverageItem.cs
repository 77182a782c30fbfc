/*
 * A record holding a trade time plus average bid and offer prices and total bid and offer
 * quantities. GetItems lays such records out on a fixed 251-slot day grid of SH minute times.
 */
using System;
using System.Runtime.InteropServices;
using BRITEZA.RENRILIN.Entity;

namespace BRITEZA.RENRILIN.AddIns
{
    /// <summary>
    /// Sequential layout with Pack = 1 gives 4 + 4 × 4 = 20 bytes with no padding. Reordering
    /// fields changes that binary layout.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode)]
    internal struct OrderTicketsAverageItem
    {
        [MarshalAs(UnmanagedType.I4)]
        private int tradeTime;

        [MarshalAs(UnmanagedType.R4)]
        private float avgBidPrice;

        [MarshalAs(UnmanagedType.R4)]
        private float avgOfferPrice;

        [MarshalAs(UnmanagedType.R4)]
        private float totalBidQty;

        [MarshalAs(UnmanagedType.R4)]
        private float totalOfferQty;

        public int TradeTime
        {
            get { return tradeTime; }
            set { tradeTime = value; }
        }

        public float AvgBidPrice
        {
            get { return avgBidPrice; }
        }

        public float AvgOfferPrice
        {
            get { return avgOfferPrice; }
        }

        public float TotalBidQty
        {
            get { return totalBidQty; }
        }

        public float TotalOfferQty
        {
            get { return totalOfferQty; }
        }

        /// <summary>
        /// Each slot's TradeTime comes from RTMinTimes(SH), so that list must have at least 251
        /// entries. An item replaces the first slot with an equal time. Items with no matching time
        /// are dropped, a later duplicate overwrites an earlier one, and unfilled slots keep zero
        /// values.
        /// </summary>
        public static OrderTicketsAverageItem[] GetItems(OrderTicketsAverageItem[] items)
        {
            OrderTicketsAverageItem[] dayItems = new OrderTicketsAverageItem[251];

            for (int i = 0; i < 251; i++)
            {
                dayItems[i].TradeTime = DataUtility.RTMinTimes(ExchangeType.SH)[i];
            }

            Array.ForEach(items, item =>
            {
                int index = Array.FindIndex(dayItems, slot => slot.TradeTime == item.TradeTime);
                if (index >= 0)
                {
                    dayItems[index] = item;
                }
            });

            return dayItems;
        }
    }
}
