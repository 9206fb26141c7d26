/*
 * Holds one row of an automatic train/validation/test split: the image count of each set, the
 * whole-number percentages derived from those counts, and the brushes and flags a view binds to.
 * Counts arrive through SetCount, AddCount or SubtractCount. UpdateCountTotal rebuilds CountTotal
 * from them, UpdateRatio turns them into percentages meant to sum to 100, and UpdateFontBrushes
 * recolors cells from IsFix, IsAll and that sum. The fixSet argument passed through these methods
 * names one set: its count is left out of the total, its ratio is forced to 0 and its cells are
 * drawn with BrushFix. Every property setter raises PropertyChanged, even when the value does not
 * change.
 */
using System;
using System.Windows;
using System.Windows.Media;
using GalaSoft.MvvmLight;
using DalmeDor.Utility;

namespace DalmeDor.Model.ProjectData
{
    public class AutoSetModel : ObservableObject
    {
        /// <summary>
        /// Shared display labels held as static get-only properties; nothing in this class assigns
        /// them to No or Name.
        /// </summary>
        public static string No4All { get;} = "-";
        public static string Name4All { get;} = "All";
        public static string Name4Unlabeled { get;} = "Unlabeled";
        public static string Name4Untagged { get;} = "Untagged";

        /// <summary>
        /// Hex colors for the four shared brushes below: normal text, ratios that sum to 100,
        /// ratios that do not, and fixed cells.
        /// </summary>
        private const string BrushHexStringNormal = "#9b9b9b";
        private const string BrushHexStringRatioSum100 = "#ffffff";
        private const string BrushHexStringRatioSumNot100 = "#d40000";
        private const string BrushHexStringFix = "#4b4b4b";
        /// <summary>
        /// Kept as a double, so IsRatioSumHundred and UpdateRatio widen the int sum before
        /// comparing; 100 converts exactly, so the test stays exact.
        /// </summary>
        public static double HundredPercent { get;} = 100.0;
        /// <summary>
        /// Each brush is built once from its hex string and shared by every instance, so changing
        /// one of these objects would recolor every row that uses it.
        /// </summary>
        public static Brush BrushNormal { get; } = (SolidColorBrush)new BrushConverter().ConvertFromString(BrushHexStringNormal);
        public static Brush BrushRatioSum100 { get; } = (SolidColorBrush)new BrushConverter().ConvertFromString(BrushHexStringRatioSum100);
        public static Brush BrushRatioSumNot100 { get; } = (SolidColorBrush)new BrushConverter().ConvertFromString(BrushHexStringRatioSumNot100);
        public static Brush BrushFix { get; } = (SolidColorBrush)new BrushConverter().ConvertFromString(BrushHexStringFix);

        private System.Guid _key;
        public System.Guid Key
        {
            get { return _key; }
            set
            {
                _key = value;
                this.RaisePropertyChanged(nameof(this.Key));
            }
        }

        /// <summary>
        /// ALL 클래스 정보를 나타낼 경우 true.
        /// </summary>
        public bool IsAll { get; private set; }

        private string _no;
        public string No
        {
            get { return _no; }
            set
            {
                _no = value;
                this.RaisePropertyChanged(nameof(this.No));
            }
        }

        private string _name;
        public string Name
        {
            get { return _name; }
            set
            {
                _name = value;
                this.RaisePropertyChanged(nameof(this.Name));
            }
        }

        /// <summary>
        /// UpdateRatio writes the ratios; setting one raises no notification for SumOfRatio or
        /// IsRatioSumHundred, which are computed and have no setter of their own.
        /// </summary>
        private int _ratioTrain;
        public int RatioTrain
        {
            get
            {
                return _ratioTrain;
            }
            set
            {
                _ratioTrain = value;
                this.RaisePropertyChanged(nameof(this.RatioTrain));
            }
        }

        private int _ratioValidation;
        public int RatioValidation
        {
            get
            {
                return _ratioValidation;
            }
            set
            {
                _ratioValidation = value;
                this.RaisePropertyChanged(nameof(this.RatioValidation));
            }
        }

        private int _ratioTest;
        public int RatioTest
        {
            get
            {
                return _ratioTest;
            }
            set
            {
                _ratioTest = value;
                this.RaisePropertyChanged(nameof(this.RatioTest));
            }
        }

        /// <summary>
        /// Computed on every read; it is 0 after UpdateRatio finds CountTotal at 0, and 100 after a
        /// rounding fix there succeeds.
        /// </summary>
        public int SumOfRatio
        {
            get
            {
                return this.RatioTrain + this.RatioValidation + this.RatioTest;
            }
        }

        /// <summary>
        /// SetCount copies the per-set counts, AddCount and SubtractCount shift them, and
        /// UpdateCountTotal and UpdateRatio read them.
        /// </summary>
        private int _countTrain;
        public int CountTrain
        {
            get
            {
                return _countTrain;
            }
            set
            {
                _countTrain = value;
                this.RaisePropertyChanged(nameof(this.CountTrain));
            }
        }

        private int _countValidation;
        public int CountValidation
        {
            get
            {
                return _countValidation;
            }
            set
            {
                _countValidation = value;
                this.RaisePropertyChanged(nameof(this.CountValidation));
            }
        }

        private int _countTest;
        public int CountTest
        {
            get
            {
                return _countTest;
            }
            set
            {
                _countTest = value;
                this.RaisePropertyChanged(nameof(this.CountTest));
            }
        }

        /// <summary>
        /// Images in none of the three sets; always part of CountTotal and never given a ratio, so
        /// a large CountNC can leave the three ratios summing well below 100.
        /// </summary>
        private int _countNC;
        public int CountNC
        {
            get
            {
                return _countNC;
            }
            set
            {
                _countNC = value;
                this.RaisePropertyChanged(nameof(this.CountNC));
            }
        }

        /// <summary>
        /// Set directly, summed by AddCount/SubtractCount, or rebuilt by UpdateCountTotal;
        /// UpdateRatio divides by it.
        /// </summary>
        private int _countTotal;
        public int CountTotal
        {
            get
            {
                return _countTotal;
            }
            set
            {
                _countTotal = value;
                this.RaisePropertyChanged(nameof(this.CountTotal));
            }
        }

        /// <summary>
        /// A true IsFix sends rows other than the All row into the BrushFix paths of
        /// UpdateFontBrushes.
        /// </summary>
        private bool _isFix = false;
        public bool IsFix
        {
            get
            {
                return _isFix;
            }
            set
            {
                _isFix = value;
                this.RaisePropertyChanged(nameof(this.IsFix));
            }
        }

        /// <summary>
        /// Enable and edit flags default to true; nothing in this class reads them, so they only
        /// reach the view.
        /// </summary>
        private bool _isEnabledFixButton = true;
        public bool IsEnabledFixButton
        {
            get
            {
                return _isEnabledFixButton;
            }
            set
            {
                _isEnabledFixButton = value;
                this.RaisePropertyChanged(nameof(this.IsEnabledFixButton));
            }
        }

        private bool _isEditableRatioTrain = true;
        public bool IsEditableRatioTrain
        {
            get
            {
                return _isEditableRatioTrain;
            }
            set
            {
                _isEditableRatioTrain = value;
                this.RaisePropertyChanged(nameof(this.IsEditableRatioTrain));
            }
        }

        private bool _isEditableRatioValidation = true;
        public bool IsEditableRatioValidation
        {
            get
            {
                return _isEditableRatioValidation;
            }
            set
            {
                _isEditableRatioValidation = value;
                this.RaisePropertyChanged(nameof(this.IsEditableRatioValidation));
            }
        }

        private bool _isEditableRatioTest = true;
        public bool IsEditableRatioTest
        {
            get
            {
                return _isEditableRatioTest;
            }
            set
            {
                _isEditableRatioTest = value;
                this.RaisePropertyChanged(nameof(this.IsEditableRatioTest));
            }
        }

        /// <summary>
        /// Defaults to Visibility.Visible, the enum's zero value; Clone copies it.
        /// </summary>
        private System.Windows.Visibility _visibilityFixButton;
        public System.Windows.Visibility VisibilityFixButton
        {
            get
            {
                return _visibilityFixButton;
            }
            set
            {
                _visibilityFixButton = value;
                this.RaisePropertyChanged(nameof(this.VisibilityFixButton));
            }
        }

        /// <summary>
        /// Compares 100.0 with the int sum widened to double: 34+33+33 gives true, 34+33+32 gives
        /// false.
        /// </summary>
        public bool IsRatioSumHundred
        {
            get
            {
                return HundredPercent == this.SumOfRatio;
            }
        }
        /// <summary>
        /// Write-only fan-out that sets the name brush, all three ratio brushes and all five count
        /// brushes. The chain works without getters because a C# assignment expression yields the
        /// assigned value and never reads the property back.
        /// </summary>
        public Brush FontBrush
        {
            set
            {
                this.FontBrushName = this.FontBrushRatio = this.FontBrushCountTrain = this.FontBrushCountValidation = this.FontBrushCountTest =
                this.FontBrushNC = this.FontBrushTotal = value;
            }
        }
        /// <summary>
        /// Name and count brushes start as BrushNormal and ratio brushes as BrushRatioSum100; Clone
        /// does not copy brushes, so a clone starts from these defaults.
        /// </summary>
        private Brush _fontBrushName = BrushNormal;
        public Brush FontBrushName
        {
            get
            {
                return _fontBrushName;
            }
            set
            {
                _fontBrushName = value;
                this.RaisePropertyChanged(nameof(this.FontBrushName));
            }
        }
        private Brush _fontBrushRatioTrain = BrushRatioSum100;
        public Brush FontBrushRatioTrain
        {
            get
            {
                return _fontBrushRatioTrain;
            }
            set
            {
                _fontBrushRatioTrain = value;
                this.RaisePropertyChanged(nameof(this.FontBrushRatioTrain));
            }
        }
        private Brush _fontBrushRatioValidation = BrushRatioSum100;
        public Brush FontBrushRatioValidation
        {
            get
            {
                return _fontBrushRatioValidation;
            }
            set
            {
                _fontBrushRatioValidation = value;
                this.RaisePropertyChanged(nameof(this.FontBrushRatioValidation));
            }
        }
        private Brush _fontBrushRatioTest = BrushRatioSum100;
        public Brush FontBrushRatioTest
        {
            get
            {
                return _fontBrushRatioTest;
            }
            set
            {
                _fontBrushRatioTest = value;
                this.RaisePropertyChanged(nameof(this.FontBrushRatioTest));
            }
        }
        /// <summary>
        /// Write-only; sets the three ratio brushes together.
        /// </summary>
        public Brush FontBrushRatio
        {
            set
            {
                this.FontBrushRatioTrain = this.FontBrushRatioValidation = this.FontBrushRatioTest = value;
            }
        }
        private Brush _fontBrushCountTrain = BrushNormal;
        public Brush FontBrushCountTrain
        {
            get
            {
                return _fontBrushCountTrain;
            }
            set
            {
                _fontBrushCountTrain = value;
                this.RaisePropertyChanged(nameof(this.FontBrushCountTrain));
            }
        }
        private Brush _fontBrushCountValidation = BrushNormal;
        public Brush FontBrushCountValidation
        {
            get
            {
                return _fontBrushCountValidation;
            }
            set
            {
                _fontBrushCountValidation = value;
                this.RaisePropertyChanged(nameof(this.FontBrushCountValidation));
            }
        }
        private Brush _fontBrushCountTest = BrushNormal;
        public Brush FontBrushCountTest
        {
            get
            {
                return _fontBrushCountTest;
            }
            set
            {
                _fontBrushCountTest = value;
                this.RaisePropertyChanged(nameof(this.FontBrushCountTest));
            }
        }
        private Brush _fontBrushNC = BrushNormal;
        public Brush FontBrushNC
        {
            get
            {
                return _fontBrushNC;
            }
            set
            {
                _fontBrushNC = value;
                this.RaisePropertyChanged(nameof(this.FontBrushNC));
            }
        }
        private Brush _fontBrushTotal = BrushNormal;
        public Brush FontBrushTotal
        {
            get
            {
                return _fontBrushTotal;
            }
            set
            {
                _fontBrushTotal = value;
                this.RaisePropertyChanged(nameof(this.FontBrushTotal));
            }
        }

        /// <summary>
        /// Write-only; sets the train, validation, test, NC and total count brushes, and leaves the
        /// name and ratio brushes as they are.
        /// </summary>
        public Brush FontBrushCount
        {
            set
            {
                this.FontBrushCountTrain = this.FontBrushCountValidation = this.FontBrushCountTest = this.FontBrushNC = this.FontBrushTotal = value;
            }
        }

        /// <summary>
        /// IsAll has a private setter, so this constructor, which Clone also calls, is the only way
        /// to set it.
        /// </summary>
        public AutoSetModel(bool isAll = false)
        {
            this.IsAll = isAll;
        }

        /// <summary>
        /// Adds param's counts field by field, adding its CountTotal as it is instead of rebuilding
        /// the total; ratios and brushes are not updated.
        /// </summary>
        public void AddCount(AutoSetModel param)
        {
            this.CountTrain += param.CountTrain;
            this.CountValidation += param.CountValidation;
            this.CountTest += param.CountTest;
            this.CountNC += param.CountNC;
            this.CountTotal += param.CountTotal;
        }

        /// <summary>
        /// Rounds 100*dividend/divisor half up for non-negative inputs and returns in diffDoubleInt
        /// how far the exact value lies above the result: positive when it rounded down, negative
        /// when it rounded up. For 1 of 3 the exact value is 33.33, the result 33 and the diff
        /// +0.33; for 1 of 8 the exact value is 12.5, the result 13 and the diff -0.5. The divisor
        /// must be non-zero, which UpdateRatio checks first.
        /// </summary>
        public static int RatioToIntegerPercent(int dividend, int divisor, out double diffDoubleInt)
        {
            // The double casts keep the division from truncating the way integer division would.
            var preInt = HundredPercent * (double)dividend / (double)divisor;
            var resInt = (int)(preInt + 0.5);
            diffDoubleInt = preInt - resInt;

            return resInt;
        }

        /// <summary>
        /// CountTotal becomes CountNC plus the count of every set except fixSet. With NC 2, train
        /// 10, validation 5 and test 3, fixSet Train gives 10 and ImageSet.None gives 20.
        /// </summary>
        public void UpdateCountTotal(ImageSet fixSet)
        {
            this.CountTotal = this.CountNC;

            if (ImageSet.Train != fixSet)
            {
                this.CountTotal += this.CountTrain;
            }
            if (ImageSet.Validation != fixSet)
            {
                this.CountTotal += this.CountValidation;
            }
            if (ImageSet.Test != fixSet)
            {
                this.CountTotal += this.CountTest;
            }
        }

        /// <summary>
        /// isBulkChange, IsAll and IsFix pick one of three outcomes. A fixed row that is not All,
        /// outside a bulk change, is drawn entirely in BrushFix. The same row during a bulk change
        /// gets BrushFix for its name and ratios. Any other row colors its ratios by their sum. In
        /// the last two cases the count brushes go back to normal, and then the fixSet count column
        /// is drawn in BrushFix.
        /// </summary>
        public void UpdateFontBrushes(bool isBulkChange, ImageSet fixSet)
        {
            if (false == isBulkChange && false == this.IsAll && true == this.IsFix)
            {
                this.FontBrush = BrushFix;
                return;
            }

            if (true == this.IsFix && false == this.IsAll)
            {
                this.FontBrushName = this.FontBrushRatio = BrushFix;
            }
            else
            {
                this.UpdateRatioFontBrushes(fixSet);
            }

            // Reset first, so a column fixed by an earlier call does not keep BrushFix.
            this.FontBrushCount = BrushNormal;

            if (ImageSet.Train == fixSet)
            {
                this.FontBrushCountTrain = BrushFix;
                return;
            }
            else if (ImageSet.Validation == fixSet)
            {
                this.FontBrushCountValidation = BrushFix;
                return;
            }
            else if (ImageSet.Test == fixSet)
            {
                this.FontBrushCountTest = BrushFix;
                return;
            }
        }

        /// <summary>
        /// All three ratios get BrushRatioSum100 when they sum to 100 and BrushRatioSumNot100
        /// otherwise, then the fixSet ratio is overridden with BrushFix; ImageSet.None leaves all
        /// three colored by the sum.
        /// </summary>
        public void UpdateRatioFontBrushes(ImageSet fixSet)
        {
            this.FontBrushRatio = this.IsRatioSumHundred ? BrushRatioSum100 : BrushRatioSumNot100;

            if (ImageSet.Train == fixSet)
            {
                this.FontBrushRatioTrain = BrushFix;
            }
            else if (ImageSet.Validation == fixSet)
            {
                this.FontBrushRatioValidation = BrushFix;
            }
            else if (ImageSet.Test == fixSet)
            {
                this.FontBrushRatioTest = BrushFix;
            }
        }

        /// <summary>
        /// Copies the four per-set counts from param but ignores param.CountTotal and rebuilds it
        /// with UpdateCountTotal for this fixSet; ratios are not touched.
        /// </summary>
        public void SetCount(AutoSetModel param, ImageSet fixSet = ImageSet.None)
        {
            this.CountTrain = param.CountTrain;
            this.CountValidation = param.CountValidation;
            this.CountTest = param.CountTest;
            this.CountNC = param.CountNC;

            this.UpdateCountTotal(fixSet);
        }

        /// <summary>
        /// Order matters: UpdateRatio divides by CountTotal, so SetCount has to rebuild the total
        /// first.
        /// </summary>
        public void SetCountUpdateRatio(AutoSetModel param, ImageSet fixSet = ImageSet.None)
        {
            this.SetCount(param, fixSet);
            this.UpdateRatio(fixSet);
        }

        /// <summary>
        /// Mirror of AddCount: subtracts every count, CountTotal included, with no floor at zero.
        /// </summary>
        public void SubtractCount(AutoSetModel param)
        {
            this.CountTrain -= param.CountTrain;
            this.CountValidation -= param.CountValidation;
            this.CountTest -= param.CountTest;
            this.CountNC -= param.CountNC;
            this.CountTotal -= param.CountTotal;
        }

        /// <summary>
        /// Zeroes the ratios and leaves the counts as they are; UpdateRatio does this only when
        /// CountTotal is 0.
        /// </summary>
        public void UpdateRatioToZero()
        {
            this.RatioTrain = this.RatioValidation = this.RatioTest = 0;
        }

        /// <summary>
        /// Turns counts into whole percentages of CountTotal, forces the fixSet ratio to 0, then
        /// repairs a rounded sum of 99 or 101 by moving one point. Train 1, validation 3 and test 4
        /// of 8 round to 13, 38 and 50, which is 101; the diffs are -0.5, -0.5 and 0, the smallest
        /// is -0.5, and train is checked first, so train drops to 12.
        /// </summary>
        public void UpdateRatio(ImageSet fixSet)
        {
            // Recomputes what UpdateCountTotal would give; a mismatch is only logged, and the
            // ratios below still divide by CountTotal.
            var countSum =
                (ImageSet.Train == fixSet ? 0 : this.CountTrain) +
                (ImageSet.Validation == fixSet ? 0 : this.CountValidation) +
                (ImageSet.Test == fixSet ? 0 : this.CountTest) +
                this.CountNC;

            if (countSum != this.CountTotal)
            {
                Logger.Warn($"Auto Set [{this.No}.{this.Name}] Wrong Counts.");
            }

            // Avoids a division by zero in RatioToIntegerPercent by setting every ratio to 0.
            if (0 == this.CountTotal)
            {
                this.RatioTrain = this.RatioValidation = this.RatioTest = 0;
                return;
            }

            // Rounding residues from RatioToIntegerPercent; the fixed set's residue stays 0.
            double diffTrain = 0;
            double diffValidation = 0;
            double diffTest = 0;

            this.RatioTrain      = ImageSet.Train      == fixSet ? 0 : RatioToIntegerPercent(this.CountTrain,      this.CountTotal, out diffTrain);
            this.RatioValidation = ImageSet.Validation == fixSet ? 0 : RatioToIntegerPercent(this.CountValidation, this.CountTotal, out diffValidation);
            this.RatioTest       = ImageSet.Test       == fixSet ? 0 : RatioToIntegerPercent(this.CountTest,       this.CountTotal, out diffTest);

            var sumOfRatio = this.SumOfRatio;
            if (HundredPercent != sumOfRatio)
            {
                // A sum of 99 means too much rounded down, so the ratio with the largest residue
                // gains a point, with ties going to train, then validation, then test. Counts 1, 1
                // and 1 of 3 each round to 33 with equal residues, so train becomes 34.
                if (99 == sumOfRatio)
                {
                    var maxDiff = Math.Max(diffTrain, Math.Max(diffValidation, diffTest));

                    if (diffTrain == maxDiff)
                        this.RatioTrain++;
                    else if (diffValidation == maxDiff)
                        this.RatioValidation++;
                    else
                        this.RatioTest++;
                }
                else if (101 == sumOfRatio)
                {
                    // A sum of 101: the ratio with the most negative residue, the one rounded up
                    // the most, loses a point, with the same tie order.
                    var minDiff = Math.Min(diffTrain, Math.Min(diffValidation, diffTest));

                    if (diffTrain == minDiff)
                        this.RatioTrain--;
                    else if (diffValidation == minDiff)
                        this.RatioValidation--;
                    else
                        this.RatioTest--;
                }
                else
                {
                    // Any other sum, which can occur when CountNC takes part of CountTotal, is
                    // only logged and left as computed.
                    Logger.Error($"Sum of Ratio should not be {sumOfRatio}.", null);
                }
            }
        }

        /// <summary>
        /// Copies key, No, Name, counts, ratios and VisibilityFixButton. IsFix, the enable and edit
        /// flags and all brushes start at their defaults, so the clone needs its own
        /// UpdateFontBrushes call to match the original's colors.
        /// </summary>
        public object Clone()
        {
            AutoSetModel autoSetModel = new AutoSetModel(this.IsAll)
            {
                Key             = this.Key,
                No              = this.No,
                Name            = this.Name,
                RatioTrain      = this.RatioTrain,
                RatioValidation = this.RatioValidation,
                RatioTest       = this.RatioTest,
                CountTrain      = this.CountTrain,
                CountValidation = this.CountValidation,
                CountTest       = this.CountTest,
                CountNC         = this.CountNC,
                CountTotal      = this.CountTotal,
                VisibilityFixButton = this.VisibilityFixButton,
            };

            return autoSetModel;
        }
    }
}
