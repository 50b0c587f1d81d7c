/*
 * These tests run the Android head's Main with name=value touches and compare the text screen it
 * prints with expected strings; other tests call the static IsoUtils helpers directly. Run
 * captures the screen by redirecting Console.Out. Picker reads the pages of the application that
 * the last Run left as Application.Current, so it is only meaningful after a Run.
 * SchematicDrawsBothZones reads canvasview.png, which the print step of Fit writes to the working
 * directory.
 */
using System;
using System.IO;
using System.Linq;
using IsoChecker.Droid;
using SkiaSharp;
using Xamarin.Forms;
using Xunit;

namespace IsoChecker.Tests
{
    // Each test runs the Android head's start with touches and reads the screen it prints.
    public class AppTests
    {
        /// <summary>
        /// Expected tail of the screen for a 20 mm H7/g6 fit, spelled as the app prints it. The
        /// canvas line falls between the shaft and fit results because printing follows the
        /// children in order. Worked example: the hole spans 0 to +0.021 and the shaft -0.020 to
        /// -0.007, so the maximum clearance is 0.021 + 0.020 = 41 μm, the minimum is 0 + 0.007 = 7
        /// μm, and the allowance is 41 - 7 = 34 μm.
        /// </summary>
        const string H7g6 = "Clearance fit in the Hole basis system. Tolerance is a prefered Iso fit\nHole Tolerances results\n" +
            "Upper Dieviation\n0.021 mm\nLower Deviation \n0 mm\nUpper Limit\n20.021 mm\nLower Limit\n20 mm\n" +
            "Shaft Tolerances results\nUpper Deviation\n-0.007 mm\nLower Deviation\n-0.02 mm\nUpper Limit\n19.993 mm\n" +
            "Lower Limit\n19.98 mm\nCanvas canvasview: canvasview.png\nMaximum Clearance\n41 μm\nMinimum Clearance\n7 μm\nAllowance\n34 μm\n";

        /// <summary>
        /// Only Console.Out is captured; the "is not on the page" notices go to standard error and
        /// stay out of the result. The finally block restores the console even when Main throws.
        /// </summary>
        static string Run(params string[] touches)
        {
            var console = Console.Out;
            var screen = new StringWriter();
            Console.SetOut(screen);
            try
            {
                MainActivity.Main(touches);
            }
            finally
            {
                Console.SetOut(console);
            }
            return screen.ToString();
        }

        /// <summary>
        /// The size is entered first and each letter comes before its grade, because choosing a
        /// letter refills the grade picker. Extra touches come last, so they can override the size
        /// or change a letter after the fit is shown.
        /// </summary>
        static string Fit(string hole, string grade, string shaft, string shaftGrade, params string[] more) =>
            Run(new[] { "basicSize=20", "letterPickerLeft=" + hole, "numberPickerLeft=" + grade,
                "letterPickerRight=" + shaft, "numberPickerRight=" + shaftGrade }.Concat(more).ToArray());

        /// <summary>
        /// This follows the same MasterDetailPage, then NavigationPage, then CurrentPage path the
        /// host uses.
        /// </summary>
        static Picker Picker(string name) =>
            ((NavigationPage)((MasterDetailPage)Application.Current.MainPage).Detail).CurrentPage.FindByName<Picker>(name);

        [Fact]
        public void StartShowsTheMenuAndTheMainPage()
        {
            var screen = Run();
            // The menu page comes first because PrintScreen prints the master page before the
            // detail page.
            Assert.StartsWith("[Menu]\nButton RoButton: Română\nButton EnButton: English\nButton DeButton: Deutsch\n" +
                "Button FrButton: Français\nButton PlButton: Polski\n[IsoChecker]\nIntroduce Nominal Size (mm)\nEntry basicSize: ", screen);
            Assert.Contains("Picker numberPickerRight: ", screen);
        }

        [Fact]
        public void FitCheckGivesDeviationsLimitsAndTheFit()
        {
            Assert.EndsWith("Picker numberPickerRight: 6\n" + H7g6, Fit("H", "7", "g", "6"));
        }

        [Fact]
        public void LetterFillsItsGradesInOrderAndKeepsTheGrade()
        {
            // Grade 10 is among D's grades (9 and 10), so it stays selected after the letter
            // changes. Grade 11 is not, so the selection is cleared.
            Run("letterPickerLeft=H", "numberPickerLeft=10", "letterPickerLeft=D");
            Assert.Equal(new[] { "9", "10" }, Picker("numberPickerLeft").Items);
            Assert.Equal("10", Picker("numberPickerLeft").SelectedItem);
            Run("letterPickerLeft=H", "numberPickerLeft=11", "letterPickerLeft=D");
            Assert.Null(Picker("numberPickerLeft").SelectedItem);
            // With a D hole and grade 7, nothing is printed after the pickers, so the earlier
            // H7/g6 results are gone.
            Assert.EndsWith("Picker numberPickerRight: 6\n", Fit("H", "7", "g", "6", "letterPickerLeft=D"));
        }

        [Fact]
        public void SchematicDrawsBothZones()
        {
            Fit("H", "7", "g", "6");
            // The image size is the canvas view's laid-out size within the 360 x 640 screen. Two
            // of the sample points must be painted and the third must show the plain background.
            using var image = SKBitmap.Decode("canvasview.png");
            var background = SKColor.Parse("#E2DCD0");
            Assert.Equal((180, 200), (image.Width, image.Height));
            Assert.NotEqual(background, image.GetPixel(70, 50));
            Assert.NotEqual(background, image.GetPixel(110, 165));
            Assert.Equal(background, image.GetPixel(110, 50));
        }

        [Fact]
        public void ErrorsShowTheirMessageOrAreIgnored()
        {
            // A size over 500 replaces the results with its message. G7/g6 prints a fit message
            // after the pickers. An empty size after a valid fit leaves the H7/g6 screen
            // unchanged.
            Assert.EndsWith("Picker numberPickerRight: 6\nNominal size must have max 500\n", Fit("H", "7", "g", "6", "basicSize=600"));
            Assert.Contains("Picker numberPickerRight: 6\nNot an Iso Fit\n", Fit("G", "7", "g", "6"));
            Assert.EndsWith("Picker numberPickerRight: 6\n" + H7g6, Fit("H", "7", "g", "6", "basicSize="));
        }

        [Fact]
        public void LanguageButtonRebuildsTheRootInThatLanguage()
        {
            // The rebuilt German root keeps the entered size and letters and prints decimals with
            // a comma.
            var german = Fit("H", "7", "g", "6", "DeButton=");
            Assert.Contains("Nennmaß eingeben (mm)\nEntry basicSize: 20\nBohrung\nPicker letterPickerLeft: H\n", german);
            Assert.Contains("Picker numberPickerRight: 6\nSpielpassung im System Einheits-Bohrung.", german);
            Assert.Contains("Oberes Abmaß\n0,021 mm\n", german);
            // Switching back to English must give exactly the H7/g6 English text again.
            Assert.EndsWith(H7g6, Run("DeButton=", "EnButton="));
        }

        /// <summary>
        /// In each case the allowance is the gap between the two extremes. For H7/p6: -1 - (-35) =
        /// 34. For JS7/h6: 23.5 - (-10.5) = 34.0. For H8/h7: 54 - 0 = 54, and the minimum clearance
        /// of 0 gives the "both systems" message.
        /// </summary>
        [Theory]
        [InlineData("H", "7", "p", "6", "Interference fit in the Hole basis system. Tolerance is a prefered Iso fit",
            "Minimum Interference\n-1 μm\nMaximum Interference\n-35 μm\nAllowance\n34 μm\n")]
        [InlineData("JS", "7", "h", "6", "Transition fit in the Shaft basis system. Tolerance is a prefered Iso fit",
            "Maximum Clearance\n23.5 μm\nMaximum Interference\n-10.5 μm\nAllowance\n34.0 μm\nTransition\n")]
        [InlineData("H", "8", "h", "7", "Fit in both the hole basis and the shaft basis system. Tolerance is a prefered Iso fit",
            "Maximum Clearance\n54 μm\nMinimum Clearance\n0 μm\nAllowance\n54 μm\n")]
        public void FitIsNamedFromItsExtremes(string hole, string grade, string shaft, string shaftGrade, string message, string results)
        {
            var screen = Fit(hole, grade, shaft, shaftGrade);
            Assert.Contains("\n" + message + "\n", screen);
            Assert.EndsWith(results, screen);
        }

        /// <summary>
        /// The allowed size band depends on the letter, its case (T differs from t) and the grade.
        /// </summary>
        [Theory]
        [InlineData(600, "H", "7", "Nominal size must have max 500")]
        [InlineData(-1, "H", "7", "Nominal size must be between 3 and 150mm")]
        [InlineData(20, "X", "1", "Nominal size must have max 10 characters")]
        [InlineData(5, "K", "9", "Nominal size must be decimal with 3 digits!")]
        [InlineData(20, "T", "5", "Nominal size must be between 25 and 50mm")]
        [InlineData(600, "t", "6", "Nominal size must be between 25 and 500mm")]
        [InlineData(10, "V", "5", "Nominal size must be between 15 and 50mm")]
        [InlineData(10, "v", "6", "Nominal size must be between 15 and 500mm")]
        [InlineData(10, "Y", "6", "Nominal size must be between 19 and 500mm")]
        [InlineData(10, "Y", "9", "Nominal size must be between 19 and 50mm")]
        public void CheckValuesNamesTheBand(decimal size, string letter, string grade, string message)
        {
            Assert.Equal(message, IsoUtils.CheckValues(size, letter, grade));
        }

        [Fact]
        public void SizeRangesIncludeTheirUpperBound()
        {
            // A size of exactly 3 falls in the band with maxVal 10, while 3.5 falls in the next
            // one, so each band includes its upper bound. 500 is still inside the last band, and
            // 500.5 finds no band.
            Assert.Equal(10, IsoUtils.GetValuePair("H", "7", 3).maxVal);
            Assert.Equal(12, IsoUtils.GetValuePair("H", "7", 3.5m).maxVal);
            Assert.Equal(63, IsoUtils.GetValuePair("H", "7", 500).maxVal);
            Assert.Null(IsoUtils.GetValuePair("H", "7", 500.5m));
        }

        [Fact]
        public void DisplayValueScalesOntoTheWidth()
        {
            // A first value above the second gives the negative width, and a zero in either
            // argument gives the full width.
            Assert.Equal(-200, IsoUtils.GetDisplayValue(10, 5, 200));
            Assert.Equal(200, IsoUtils.GetDisplayValue(0, 5, 200));
            Assert.Equal(200, IsoUtils.GetDisplayValue(5, 0, 200));
        }
    }
}
