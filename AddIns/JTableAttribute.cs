/*
 * Class attribute, allowed once per class and inherited, that records a Price value and exposes it
 * through PriceCategoy.
 */
using System;

namespace BRITEZA.RENRILIN.AddIns
{
    [AttributeUsage(AttributeTargets.Class,AllowMultiple = false, Inherited=true)]
    public class JTableAttribute :Attribute
    {
        private Price price;

        public JTableAttribute(Price price)
        {
            this.price = price;
        }

        public Price PriceCategoy
        {
            get
            {
                return price;
            }
        }
    }
}
