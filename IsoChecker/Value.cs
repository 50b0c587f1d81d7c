/*
 * Pairs a letter and a number with their size ranges; Pairs stays null unless assigned.
 */
namespace IsoChecker
{
    using System.Collections.Generic;

    public class Value
    {
        public string Letter { get; set; }

        public string Number { get; set; }

        public List<Pair> Pairs { get; set; }
    }
}
