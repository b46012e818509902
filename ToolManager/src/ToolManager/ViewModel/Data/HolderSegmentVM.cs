/*
 * A segment row keeps three texts beside its HolderSegment. Setting a text stores it, updates the
 * segment only if the text parses, raises change notifications and, if the row then has no errors,
 * asks the parent editor to write all segments to the holder's parameter. The TryRound methods
 * round a parsable text to three decimals and write it back.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using ToolManager.Helpers;
using ToolManager.Model;
using ToolManager.Model.Validation;
using ToolManager.ViewModel.Edit;

namespace ToolManager.ViewModel.Data
{
    /// <summary>
    /// One row of a milling holder's segment list: the segment in interface units and the texts
    /// typed for it. A text that reads as a number updates the segment; every value must be greater
    /// than zero and less than the huge value, else the row has errors. A valid change is written
    /// to the holder's parameter.
    /// </summary>
    public class HolderSegmentVM : INotifyPropertyChanged
    {
        private readonly MillingHolderEdit parent;
        private readonly DialogBindingContext context;
        /// <summary>
        /// The texts are kept apart from the segment, so a text that does not parse stays on screen
        /// while the segment keeps its last valid value.
        /// </summary>
        private string upperDiameterString, lowerDiameterString, lengthString;

        public HolderSegmentVM(MillingHolderEdit parent, HolderSegment segment, DialogBindingContext context)
        {
            this.parent = parent;
            this.context = context;
            Segment = segment;
            // Format uses the current culture, so these texts parse back with TryParse.
            upperDiameterString = Format(segment.UpperDiameter);
            lowerDiameterString = Format(segment.LowerDiameter);
            lengthString = Format(segment.Length);
        }

        public HolderSegment Segment { get; }

        public double UpperDiameter => Segment.UpperDiameter;
        public double LowerDiameter => Segment.LowerDiameter;
        public double Length => Segment.Length;

        public string UpperDiameterString
        {
            get => upperDiameterString;
            set => SetText(ref upperDiameterString, value, v => Segment.UpperDiameter = v, nameof(UpperDiameterString));
        }

        public string LowerDiameterString
        {
            get => lowerDiameterString;
            set => SetText(ref lowerDiameterString, value, v => Segment.LowerDiameter = v, nameof(LowerDiameterString));
        }

        public string LengthString
        {
            get => lengthString;
            set => SetText(ref lengthString, value, v => Segment.Length = v, nameof(LengthString));
        }

        /// <summary>
        /// This check reads the texts, while the limit checks read the segment values.
        /// </summary>
        private bool TextsAreNumbers => TryParse(upperDiameterString, out _) && TryParse(lowerDiameterString, out _) && TryParse(lengthString, out _);

        public bool HasLessThanZeroErrors => UpperDiameter <= 0 || LowerDiameter <= 0 || Length <= 0;

        public bool HasLargerThanHugeValueErrors =>
            UpperDiameter >= ConstraintProviderBase.HugeValue || LowerDiameter >= ConstraintProviderBase.HugeValue || Length >= ConstraintProviderBase.HugeValue;

        /// <summary>
        /// Example: with a length text of "abc" and Segment.Length of 5, the limit checks pass, but
        /// the row still has errors.
        /// </summary>
        public bool HasErrors => !TextsAreNumbers || HasLessThanZeroErrors || HasLargerThanHugeValueErrors;

        public void TryRoundUpper() => TryRound(ref upperDiameterString, v => Segment.UpperDiameter = v, nameof(UpperDiameterString));
        public void TryRoundLower() => TryRound(ref lowerDiameterString, v => Segment.LowerDiameter = v, nameof(LowerDiameterString));
        public void TryRoundLength() => TryRound(ref lengthString, v => Segment.Length = v, nameof(LengthString));

        public void TryRoundAll()
        {
            TryRoundUpper();
            TryRoundLower();
            TryRoundLength();
        }

        private void TryRound(ref string text, Action<double> set, string name)
        {
            if (!TryParse(text, out double value))
                return;
            // Example: "2.34567" in a culture using a '.' decimal point becomes 2.346, and the
            // text is rewritten as "2.346". This path raises no HasErrors change and does not
            // write to the parent.
            value = Math.Round(value, 3);
            set(value);
            text = Format(value);
            OnPropertyChanged(name);
        }

        private void SetText(ref string text, string value, Action<double> set, string name)
        {
            // An unchanged text does nothing, so writing the same value back raises no
            // notification and makes no parent write.
            if (text == value)
                return;
            text = value;
            // A text that does not parse leaves the segment at its previous value.
            if (TryParse(value, out double parsed))
                set(parsed);
            OnPropertyChanged(name);
            OnPropertyChanged(nameof(HasErrors));
            // Only a valid row is written to the holder's parameter; a null parent skips the
            // write.
            if (!HasErrors)
                parent?.HolderSegmentsToParameter();
        }

        /// <summary>
        /// NumberStyles.Float allows a sign, a decimal point, an exponent and surrounding spaces,
        /// but no thousands separator: "1,000" fails in en-US, while in de-DE "1,5" reads as 1.5.
        /// </summary>
        private static bool TryParse(string text, out double value) =>
            double.TryParse(text, NumberStyles.Float, CultureInfo.CurrentCulture, out value);

        private string Format(double value) => value.ToString(CultureInfo.CurrentCulture);

        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(string name) => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
    }
}
