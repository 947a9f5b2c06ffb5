/*
 * Colors an odd's change: 1.80→1.95 gives green and 1.95→1.80 gives red; equal values or a zero on
 * either side give white.
 */
using System.Drawing;
using Color = System.Drawing.Color;

namespace Mobile.Helpers
{
    public static class SetColorForCoefficcient
    {
        public static Color SetColorOlderAndNew(decimal old, decimal newer)
        {
            if (old == 0 || newer == 0)
            {
                return Color.White;
            }

            if (old < newer)
            {
                return Color.Green;
            }

            if (old > newer)
            {
                return Color.Red;
            }
            return Color.White;
        }
    }
}
