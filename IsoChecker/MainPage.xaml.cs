/*
 * Computes and shows an ISO limits-and-fits result for a hole class chosen on the left pickers and
 * a shaft class chosen on the right, against a nominal size typed into an entry. Each entry or
 * picker event stores the new choice both in a field and in IsoUtils, then calls recalculate.
 * recalculate asks IsoUtils for a deviation pair per side and either shows an error banner or
 * hands on to displayData. displayData fills the deviation, limit and clearance labels, names the
 * fit type and basis system, posts a summary banner and invalidates the canvas, so
 * OnPaintSchematic redraws from the same two pairs.
 */
using IsoChecker.Helpers;
using IsoChecker.Translations;
using Microsoft.AppCenter.Crashes;
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace IsoChecker
{
	public partial class MainPage : ContentPage
	{
		/// <summary>
		/// Parsed nominal size in millimetres; zero means no usable size, and recalculate then
		/// raises no error for a missing pair.
		/// </summary>
		private decimal nominalSizeDecimal = 0m;
		/// <summary>
		/// Current picker selections; an empty string means nothing is chosen, and recalculate
		/// passes these to GetValuePair as they stand.
		/// </summary>
		private string letterPickerLeftString = string.Empty;
		private string numberPickerLeftString = string.Empty;
		private string letterPickerRightString = string.Empty;
		private string numberPickerRightString = string.Empty;
		/// <summary>
		/// Deviation pairs for the hole (left) and shaft (right) sides; both must be non-null
		/// before displayData or OnPaintSchematic shows anything.
		/// </summary>
		private Pair leftPair;
		private Pair rightPair;

		public Color BlueColor = Color.FromHex("#88ABFF");

		public MainPage()
		{
			// InitializeValues has to run before refresh, because refresh reads the saved size and
			// picker choices back from IsoUtils.
			InitializeComponent();
			scrollView.BackgroundColor = Color.FromHex("#E2DCD0");
			Title = "IsoChecker";
			IsoUtils.InitializeValues();
			refresh();
		}

		private void refresh()
		{
			basicSize.Text = IsoUtils.NominalSize;
			// Setting SelectedItem raises the SelectedIndexChanged handlers, which fill the string
			// fields. Letters are set first, so a grade picker already holds that letter's grades
			// when its saved grade is selected.
			letterPickerLeft.SelectedItem = IsoUtils.PickerLeftLetter;
			letterPickerRight.SelectedItem = IsoUtils.PickerRightLetter;
			numberPickerLeft.SelectedItem = IsoUtils.PickerLeftNumeric;
			numberPickerRight.SelectedItem = IsoUtils.PickerRightNumeric;
			// Rebuilds both grade lists from the letters now stored in the fields, keeping the
			// stored grade wherever the new list contains it.
			fillPicker(numberPickerRight, IsoUtils.GetGrades(letterPickerRightString), numberPickerRightString);
			fillPicker(numberPickerLeft, IsoUtils.GetGrades(letterPickerLeftString), numberPickerLeftString);
		}

		void Entry_TextChanged(object sender, TextChangedEventArgs e)
		{
			// An empty entry or exactly "0" is ignored, so the previous size and results stay as
			// they were. If TryParse fails, nominalSizeDecimal becomes 0.
			if (!string.IsNullOrEmpty(basicSize.Text) && basicSize.Text != "0")
			{
				// The raw text is saved to IsoUtils before parsing, so refresh can restore it
				// later.
				IsoUtils.NominalSize = basicSize.Text;
				decimal.TryParse(basicSize.Text, out nominalSizeDecimal);
				recalculate();
			}
		}

		public void LetterPickerLeftSelectedIndexChanged(object sender, EventArgs e)
		{

			letterPickerLeftString = letterPickerLeft.Items[letterPickerLeft.SelectedIndex];
			IsoUtils.PickerLeftLetter = letterPickerLeftString;
			// The grade list depends on the letter, so it is rebuilt here, keeping
			// numberPickerLeftString selected when the new list has it.
			fillPicker(numberPickerLeft, IsoUtils.GetGrades(letterPickerLeftString), numberPickerLeftString);
			// A letter without the previous grade leaves no grade selected, so the old results go.
			if (numberPickerLeft.SelectedIndex < 0)
			{
				numberPickerLeftString = string.Empty;
				recalculate();
			}
		}

		private void fillPicker(Picker picker, List<string> list, string selectedItem)
		{
			// Every item is replaced; selectedItem is reapplied only when the new list contains
			// it, otherwise the picker keeps no selection.
			picker.Items.Clear();
			foreach (string item in list)
			{
				picker.Items.Add(item);
			}
			if (list.Contains(selectedItem))
			{
				picker.SelectedItem = selectedItem;
			}
		}

		/// <summary>
		/// basicAlso also tints the size entry red; error picks the red banner colour instead of
		/// BlueColor.
		/// </summary>
		private void showMessage(string message, bool basicAlso = false, bool error = false)
		{
			if (basicAlso)
			{
				basicSize.BackgroundColor = Color.FromHex("#FE5F55");
			}
			Message.Text = message;
			Message.HorizontalTextAlignment = TextAlignment.Center;
			MessageGrid.IsVisible = true;
			MessageGrid.BackgroundColor = error ? Color.FromHex("#FE5F55") : BlueColor;
		}

		private void hideMessage()
		{
			// Resets both the banner and the entry tint, and does nothing when the banner is
			// already hidden.
			if (MessageGrid.IsVisible)
			{
				MessageGrid.BackgroundColor = Color.Default;
				basicSize.BackgroundColor = Color.Default;
				Message.Text = string.Empty;
				MessageGrid.IsVisible = false;
				Message.HorizontalTextAlignment = TextAlignment.Center;
			}
		}

		public void NumberPickerLeftSelectedIndexChanged(object sender, EventArgs e)
		{
			// The count check skips events raised while the grade picker has no items.
			if (numberPickerLeft.Items != null && numberPickerLeft.Items.Count > 0)
			{
				numberPickerLeftString = numberPickerLeft.Items[numberPickerLeft.SelectedIndex];
				IsoUtils.PickerLeftNumeric = numberPickerLeftString;
				recalculate();
			}
		}

		public void LetterPickerRightSelectedIndexChanged(object sender, EventArgs e)
		{
			letterPickerRightString = letterPickerRight.Items[letterPickerRight.SelectedIndex];
			IsoUtils.PickerRightLetter = letterPickerRightString;
			fillPicker(numberPickerRight, IsoUtils.GetGrades(letterPickerRightString), numberPickerRightString);
			// A letter without the previous grade leaves no grade selected, so the old results go.
			if (numberPickerRight.SelectedIndex < 0)
			{
				numberPickerRightString = string.Empty;
				recalculate();
			}
		}

		public void NumberPickerRightSelectedIndexChanged(object sender, EventArgs e)
		{
			if (numberPickerRight.Items != null && numberPickerRight.Items.Count > 0)
			{
				numberPickerRightString = numberPickerRight.Items[numberPickerRight.SelectedIndex];
				IsoUtils.PickerRightNumeric = numberPickerRightString;
				recalculate();
			}
		}

		private void recalculate()
		{
			// A null pair with all three inputs set means the combination is invalid for this
			// size. CheckValues then supplies the error text and the result grids are hidden. A
			// null pair caused by missing input only hides the banner.
			leftPair = IsoUtils.GetValuePair(letterPickerLeftString, numberPickerLeftString, nominalSizeDecimal);
			if (leftPair == null && !string.IsNullOrEmpty(letterPickerLeftString) && !string.IsNullOrEmpty(numberPickerLeftString) && nominalSizeDecimal != decimal.Zero)
			{
				showMessage(IsoUtils.CheckValues(nominalSizeDecimal, letterPickerLeftString, numberPickerLeftString), true, true);
				ValuesGrid.IsVisible = false;
				ResultsGrid.IsVisible = false;
			}
			else
			{
				hideMessage();
			}
			rightPair = IsoUtils.GetValuePair(letterPickerRightString, numberPickerRightString, nominalSizeDecimal);
			if (rightPair == null && !string.IsNullOrEmpty(letterPickerRightString) && !string.IsNullOrEmpty(numberPickerRightString) && nominalSizeDecimal != decimal.Zero)
			{
				// The hole-side error takes priority: a shaft-side error is shown only when no
				// banner is up yet.
				if (!MessageGrid.IsVisible)
				{
					showMessage(IsoUtils.CheckValues(nominalSizeDecimal, letterPickerRightString, numberPickerRightString), true, true);
					ValuesGrid.IsVisible = false;
					ResultsGrid.IsVisible = false;
				}
			}
			else if (Message.Text != null && !Message.Text.Contains(IsoResources.Incorrect))
			{
				hideMessage();
			}
			// Results are drawn only when no error banner remains; displayData then replaces the
			// banner with its own summary.
			if (!MessageGrid.IsVisible)
			{
				displayData();
			}
		}

		private void displayData()
		{
			// Earlier texts are wiped first, so stale values do not mix with the new ones.
			clearDisplayData();
			decimal maxClearance = 0;
			decimal minClearance = 0;
			if (leftPair != null && rightPair != null)
			{
				// Pair values are in micrometres: dividing by 1000 gives millimetres, and adding
				// the nominal size gives the limit. For a size of 20 and maxVal 21, EsIn reads
				// 0.021 mm and UpIn 20.021 mm.
				EsIn.Text = formatString(leftPair.maxVal / 1000, "mm");
				EiIn.Text = formatString(leftPair.minVal / 1000, "mm");
				UpIn.Text = formatString(leftPair.maxVal / 1000 + nominalSizeDecimal, "mm");
				LoIn.Text = formatString(leftPair.minVal / 1000 + nominalSizeDecimal, "mm");
				EsOut.Text = formatString(rightPair.maxVal / 1000, "mm");
				EiOut.Text = formatString(rightPair.minVal / 1000, "mm");
				UpOut.Text = formatString(rightPair.maxVal / 1000 + nominalSizeDecimal, "mm");
				LoOut.Text = formatString(rightPair.minVal / 1000 + nominalSizeDecimal, "mm");
				if (!string.IsNullOrEmpty(UpIn.Text) && !string.IsNullOrEmpty(LoOut.Text))
				{
					// Largest clearance is hole upper deviation minus shaft lower deviation; the
					// next block takes hole lower minus shaft upper. With hole +21/0 and shaft
					// −7/−20, max is 41 μm and min is 7 μm.
					maxClearance = leftPair.maxVal - rightPair.minVal;
					Max.Text = formatString(maxClearance, "μm");
				}
				if (!string.IsNullOrEmpty(LoIn.Text) && !string.IsNullOrEmpty(UpOut.Text))
				{
					minClearance = leftPair.minVal - rightPair.maxVal;
					Min.Text = formatString(minClearance, "μm");
				}
				if (!string.IsNullOrEmpty(Min.Text) && !string.IsNullOrEmpty(Max.Text))
				{
					Equal.IsVisible = false;
					// Both negative means interference throughout, and the larger magnitude gets
					// the maximum-interference label. With maxClearance −10 and minClearance −30,
					// MaxClear reads MinInterference and MinClear MaxInterference.
					if (maxClearance < 0 && minClearance < 0)
					{
						if (Math.Abs(maxClearance) > Math.Abs(minClearance))
						{
							MaxClear.Text = IsoResources.MaxInterference;
							MinClear.Text = IsoResources.MinInterference;
						}
						else
						{
							MaxClear.Text = IsoResources.MinInterference;
							MinClear.Text = IsoResources.MaxInterference;
						}
					}
					else if (maxClearance >= 0 && minClearance < 0)
					{
						// A non-negative maximum with a negative minimum is a transition, so the
						// Equal marker is shown.
						MaxClear.Text = IsoResources.MaxClearance;
						MinClear.Text = IsoResources.MaxInterference;
						Equal.IsVisible = true;
					}
					else
					{
						MaxClear.Text = maxClearance >= 0 ? IsoResources.MaxClearance : IsoResources.MaxInterference;
						MinClear.Text = minClearance >= 0 ? IsoResources.MinClareance : IsoResources.MinInterference;
					}

					if (maxClearance < 0 && minClearance < 0)
					{
						// Allowance is the spread between the two clearances: 41 and 7 give 34 μm,
						// and −10 and −30 give 20 μm as a magnitude.
						Allow.Text = formatString(Math.Abs(maxClearance - minClearance), "μm");
					}
					else
					{
						Allow.Text = formatString(maxClearance - minClearance, "μm");
					}
				}
				canvasview.InvalidateSurface();
				ValuesGrid.IsVisible = true;
				string type = string.Empty;
				string basisSystem = string.Empty;
				string isPreferable = string.Empty;
				// The fit type is read back from the localized label texts: both containing Clear
				// means clearance, both containing Inter means interference, and any mix means
				// transition.
				if ((MinClear.Text.Contains(IsoResources.Clear) && MaxClear.Text.Contains(IsoResources.Clear)) ||
					(MinClear.Text.EndsWith(IsoResources.Clear + ":") && MaxClear.Text.EndsWith(IsoResources.Clear + ":")))
				{
					type = IsoResources.Clearance;
				}
				else if ((MinClear.Text.Contains(IsoResources.Inter) && MaxClear.Text.Contains(IsoResources.Inter)) ||
					(MinClear.Text.EndsWith(IsoResources.Inter + ":") && MaxClear.Text.EndsWith(IsoResources.Inter + ":")))
				{
					type = IsoResources.Interference;
				}
				else
				{
					type = IsoResources.Transition;
				}

				// The hole-basis system needs hole H and the shaft-basis system needs shaft h.
				// When both are present the result is "both". When neither is present basisSystem
				// stays empty and the combination is reported as non-ISO.
				if (letterPickerLeftString == "H")
				{
					if (letterPickerRightString == "h")
					{
						basisSystem = "both";
					}
					else
					{
						basisSystem = IsoResources.Hole;
					}
				}
				else if (letterPickerRightString == "h")
				{
					basisSystem = IsoResources.Shaft;
				}

				// Grades are parsed as integers here and must lie from 5 to 11 on both sides,
				// otherwise the fit is reported as non-ISO; a non-numeric grade makes int.Parse
				// throw.
				if (int.Parse(numberPickerLeftString) < 5 || int.Parse(numberPickerLeftString) > 11 ||
					int.Parse(numberPickerRightString) < 5 || int.Parse(numberPickerRightString) > 11)
				{
					showMessage(IsoResources.NotIsoFit, error: true);
				}
				else if (string.IsNullOrEmpty(basisSystem))
				{
					showMessage(IsoResources.NotIsoFit, error: true);
				}
				else if (basisSystem == "both")
				{
					// IsoResources.Egal is the summary format for a pair that is both hole-basis
					// and shaft-basis. The preferable note only adds text to it.
					isPreferable = checkIsPreferable() ? IsoResources.PreferableIso : string.Empty;
					showMessage(string.Format(IsoResources.Egal, isPreferable));
				}
				else
				{
					isPreferable = checkIsPreferable() ? IsoResources.PreferableIso : string.Empty;
					showMessage(string.Format(IsoResources.Returns, type, basisSystem, isPreferable));
				}
				ResultsGrid.IsVisible = true;
			}
			else
			{
				ValuesGrid.IsVisible = false;
				MessageGrid.IsVisible = false;
				ResultsGrid.IsVisible = false;
			}
		}

		private bool checkIsPreferable()
		{
			// Looks up the entry whose key equals the hole class, such as H7, ignoring case. It
			// returns true only when the shaft class, such as g6, is in that entry's list. With no
			// match, FirstOrDefault yields a pair with a null Key, which the check below rejects.
			var holeClassEntry = IsoUtils.PreferableIso.Where(i => i.Key.Equals(letterPickerLeftString + numberPickerLeftString, StringComparison.InvariantCultureIgnoreCase)).FirstOrDefault();
			if (holeClassEntry.Key != null && holeClassEntry.Value != null && holeClassEntry.Value.Count > 0)
			{
				if (holeClassEntry.Value.Any(l => l.Equals(letterPickerRightString + numberPickerRightString, StringComparison.InvariantCultureIgnoreCase)))
				{
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Called at the start of displayData, so a rebuild never shows texts from the previous
		/// selection.
		/// </summary>
		private void clearDisplayData()
		{
			EsOut.Text = string.Empty;
			EsIn.Text = string.Empty;
			EiIn.Text = string.Empty;
			EiOut.Text = string.Empty;
			LoIn.Text = string.Empty;
			LoOut.Text = string.Empty;
			MaxClear.Text = string.Empty;
			MinClear.Text = string.Empty;
			Message.Text = string.Empty;
		}

		void OnPaintSchematic(object sender, SkiaSharp.Views.Forms.SKPaintSurfaceEventArgs e)
		{
			try
			{
				// Painting follows InvalidateSurface in displayData; nothing is drawn until both
				// pairs exist, and any drawing exception is caught and reported through
				// Crashes.TrackError.
				if (leftPair != null && rightPair != null)
				{
					GraphicUtils.GetGraphic(e.Surface.Canvas, canvasview, leftPair, rightPair, e.Info.Width);
				}
			}
			catch (Exception ex)
			{
				Crashes.TrackError(ex);
			}
		}

		private string formatString(decimal valueToFormat, string unit)
		{
			// decimal.ToString uses the current culture, so the separator follows the device. It
			// keeps the decimal's scale, so 21/1000 prints as 0.021.
			return string.Format("{0} {1}", valueToFormat.ToString(), unit);
		}
	}
}
