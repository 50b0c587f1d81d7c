/*
 * Loads tolerance records from an embedded XML resource, caches them in a static list, and answers
 * queries on them. GetValueObject finds the record for a letter and number, GetValuePair picks the
 * size band that holds a value, and GetGrades lists the numbers available for a letter.
 * CheckValues chooses a localized error message by checking fixed limits for some combinations and
 * then asking GetValuePair whether bands exist at set sizes. PreferableIso is a table built on
 * first read that maps an upper-case key to lower-case partners. Both caches fill lazily, and load
 * failures are sent to Crashes.TrackError rather than thrown.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Serialization;
using IsoChecker.Translations;
using Microsoft.AppCenter.Crashes;

namespace IsoChecker
{
    public static class IsoUtils
    {
        #region attributes

        /// <summary>
        /// Null until first loaded; after a failed load it stays an empty list, so later reads
        /// return no records and do not retry.
        /// </summary>
        private static List<Value> _values;

        private static Dictionary<string, List<string>> _preferableIso;

        #endregion

        #region properties

        public static string NominalSize { get; set; }
        public static string PickerLeftLetter { get; set; }
        public static string PickerLeftNumeric { get; set; }
        public static string PickerRightLetter { get; set; }
        public static string PickerRightNumeric { get; set; }

        /// <summary>
        /// Builds the table on first access. A duplicate key in the initializer would throw inside
        /// the try, leaving the field null, so this getter would return null.
        /// </summary>
        public static Dictionary<string, List<string>> PreferableIso
        {
            get
            {
                if (_preferableIso == null)
                    InitializePreferableIso();
                return _preferableIso;
            }
        }

        #endregion

        #region methods

        public static void InitializeValues()
        {
            // Assigned before the try so a failed load still leaves a non-null empty list.
            _values = new List<Value>();

            try
            {
                var assembly = typeof(IsoUtils).GetTypeInfo().Assembly;
                var stream = assembly.GetManifestResourceStream("IsoChecker.PCLXmlResource.xml");

                // A missing resource gives a null stream, and the StreamReader constructor then
                // throws ArgumentNullException, which the catch below handles.
                using (var reader = new StreamReader(stream))
                {
                    var serializer = new XmlSerializer(typeof(List<Value>));

                    _values = (List<Value>) serializer.Deserialize(reader);
                }
            }
            catch (Exception e)
            {
                Crashes.TrackError(e);
            }
        }

        public static List<Value> GetValuesFromXml()
        {
            if (_values == null)
                InitializeValues();

            return _values;
        }

        public static void InitializePreferableIso()
        {
            try
            {
                _preferableIso = new Dictionary<string, List<string>>
                {
                    {"B11", new List<string> {"h9"}},
                    {"C10", new List<string> {"h9"}},
                    {"D9", new List<string> {"h8", "h9"}},
                    {"D10", new List<string> {"h9"}},
                    {"E8", new List<string> {"h7", "h9"}},
                    {"E9", new List<string> {"h8", "h9"}},
                    {"F8", new List<string> {"h7", "h9"}},
                    {"F9", new List<string> {"h8", "h9"}},
                    {"H6", new List<string> {"g5", "h5", "js5", "k5", "m5", "n5", "p5"}},
                    {
                        "H7",
                        new List<string>
                            {"f6", "g6", "h6", "js6", "k6", "m6", "n6", "p6", "r6", "s6", "t6", "u6", "x6"
                            }
                    },
                    {
                        "H8",
                        new List<string>
                        {
                            "e7", "f7", "g7", "h7", "js7", "k7", "m7", "s7", "t7", "d8", "e8", "f8", "h8"
                        }
                    },
                    {"H9", new List<string> {"d8", "e8", "f8", "h8", "n9"}},
                    {"H10", new List<string> {"b9", "c9", "d9", "e9", "h9"}},
                    {"H11", new List<string> {"b11", "c11", "d10", "h10"}},
                    {"G6", new List<string> {"h5"}},
                    {"G7", new List<string> {"h6"}},
                    {"JS6", new List<string> {"h5"}},
                    {"JS7", new List<string> {"h6"}},
                    {"K6", new List<string> {"h5"}},
                    {"K7", new List<string> {"h6"}},
                    {"M6", new List<string> {"h5"}},
                    {"M7", new List<string> {"h6"}},
                    {"N6", new List<string> {"h5"}},
                    {"N7", new List<string> {"h6"}},
                    {"P6", new List<string> {"h5"}},
                    {"P7", new List<string> {"h6"}},
                    {"F7", new List<string> {"h6"}},
                    {"R7", new List<string> {"h6"}},
                    {"S7", new List<string> {"h6"}},
                    {"T7", new List<string> {"h6"}},
                    {"U7", new List<string> {"h6"}},
                    {"X7", new List<string> {"h6"}}
                };
            }
            catch (Exception e)
            {
                Crashes.TrackError(e);
            }
        }

        /// <summary>
        /// Compares magnitudes, so the sign is ignored. Unused arguments default to zero and so
        /// never block a true result.
        /// </summary>
        public static bool IsMaximum(decimal val, decimal a = 0, decimal b = 0,
            decimal c = 0)
        {
            return Math.Abs(val) >= Math.Abs(a) && Math.Abs(val) >= Math.Abs(b) && Math.Abs(val) >= Math.Abs(c);
        }

        /// <summary>
        /// Returns width - width * value / size. For example, value 5, size 10 and width 100 give
        /// proportion 2 and a result of 100 - 50 = 50. A zero value or a zero size returns the full
        /// width.
        /// </summary>
        public static float GetDisplayValue(decimal value, decimal size, double width)
        {
            if (value == 0)
                return (float) width;

            var proportion = size / value;
            size = (decimal) width;

            if (proportion == 0)
                return (float) size;

            return (float) (size - size / proportion);
        }

        public static Value GetValueObject(string letter, string numeric)
        {
            // Matching is exact and case-sensitive. The first match wins, and null is returned if
            // nothing matches.
            return GetValuesFromXml().Where(i => i.Letter.Equals(letter) && i.Number.Equals(numeric))
                .FirstOrDefault();
        }

        /// <summary>
        /// Both bounds are inclusive.
        /// </summary>
        private static bool checkRange(decimal nrToCheck, decimal min, decimal max)
        {
            return nrToCheck >= min && nrToCheck <= max;
        }

        /// <summary>
        /// Returns the first band, in XML order, whose min and max hold the value, or null if there
        /// is no record or no band.
        /// </summary>
        public static Pair GetValuePair(string letter, string numeric, decimal value)
        {
            var valueObject = GetValueObject(letter, numeric);

            if (valueObject != null && valueObject.Pairs != null && valueObject.Pairs.Count > 0)
                foreach (var pair in valueObject.Pairs)
                    if (checkRange(value, pair.minSize, pair.maxSize))
                        return pair;

            return null;
        }

        public static List<string> GetGrades(string letter)
        {
            var grades = new List<string>();

            var values = GetValuesFromXml().Where(i => i.Letter.Equals(letter));

            foreach (var value in values)
                grades.Add(value.Number);

            // Numeric grades sort ascending. Non-numeric ones get int.MaxValue and keep their XML
            // order at the end, because OrderBy is stable. For example, "10", "6" and "x" become
            // "6", "10", "x".
            grades = grades.OrderBy(i => int.TryParse(i, out var number) ? number : int.MaxValue).ToList();

            return grades;
        }

        public static string CheckValues(decimal value, string letter, string numeric)
        {
            // The cases match the concatenated letter and number exactly, so the casing of both
            // parts matters. A case that passes its limit only breaks out of the switch, and the
            // value then goes through the general checks below.
            switch (letter + numeric)
            {
                case "CD":
                case "EF":
                case "FG":
                case "cd":
                case "ef":
                case "fg":
                    if (value >= 10)
                        return IsoResources.Incorrect10;
                    break;
                case "K9":
                case "j8":
                case "K10":
                    if (value >= 3)
                        return IsoResources.Incorrect3;
                    break;
                case "T5":
                    if (value < 24 || value > 50)
                        return IsoResources.Incorrect2550;
                    break;
                case "T6":
                case "T7":
                case "T8":
                case "t5":
                case "t6":
                case "t7":
                case "t8":
                    if (value < 24 || value > 500)
                        return IsoResources.Incorrect25500;
                    break;
                case "V5":
                    if (value < 14 || value > 50)
                        return IsoResources.Incorrect1550;
                    break;
                case "V6":
                case "V7":
                case "V8":
                case "v5":
                case "v6":
                case "v7":
                case "v8":
                    if (value < 14 || value > 500)
                        return IsoResources.Incorrect15500;
                    break;
                case "Y6":
                case "Y7":
                case "Y8":
                case "y6":
                case "y7":
                case "y8":
                    if (value < 18 || value > 500)
                        return IsoResources.Incorrect19500;
                    break;
                case "Y9":
                case "Y10":
                    if (value < 18 || value > 50)
                        return IsoResources.Incorrect1950;
                    break;
            }

            // The thresholds are tested from smallest to largest, and the first that fails wins.
            // For example, a value of 60 with no band at 49 returns Incorrect10 here, before the
            // 50 check is reached.
            if (value > 10 && GetValuePair(letter, numeric, 49) == null)
                return IsoResources.Incorrect10;

            if (value > 50 && GetValuePair(letter, numeric, 499) == null)
                return IsoResources.Incorrect50;

            if (value > 500 && GetValuePair(letter, numeric, 3149) == null)
                return IsoResources.Incorrect500;
            // Reached when every earlier test passes. It is the default result, not a success
            // value.
            return IsoResources.Incorrect3150;
        }

        #endregion
    }
}
