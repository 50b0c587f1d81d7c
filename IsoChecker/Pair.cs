/*
 * Holds a size range with a matching value range; the two-argument constructor sets only the
 * sizes, leaving minVal and maxVal at 0.
 */
namespace IsoChecker
{
    public class Pair
    {
        public decimal minSize { get; set; }

        public decimal maxSize { get; set; }

        public decimal minVal { get; set; }

        public decimal maxVal { get; set; }

        public Pair(decimal minimumSize, decimal maximumSize)
        {
            this.minSize = minimumSize;
            this.maxSize = maximumSize;
        }

        public Pair() { }
    }
}
