/*
 * Holds one measured test as a bindable row: a measured value, a target, tolerance and absolute
 * limits, with PropertyChanged raised on each setter so a bound view refreshes. readSettings loads
 * the four limits from one comma-separated setting stored under key; when that fails it falls back
 * to defaults and writes them back. writeSettings stores the limits in the same order. checkValue
 * compares value against the limits and sets result to "OK" or "NOK". A static count of
 * constructed items, shared by all instances, is the denominator of the shared progress
 * percentage.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;

namespace toolmanager.Frontend.MV3
{
    public class TestItem : INotifyPropertyChanged        
    {
        public event PropertyChangedEventHandler PropertyChanged;

        #region INotifyPropertyChanged
        /// <summary>
        /// Incremented by every constructor call and never decremented here, so it counts all items
        /// created so far.
        /// </summary>
        private static int count = 0;
        private static int _countEvalueted = 0;
        private static int _progress = 0;
        public static int progress { get { return _progress; }
            set { _progress = value; } }
        /// <summary>
        /// Backed by static fields, so setting countEvalueted on any item changes countEvalueted
        /// and progress for every item, but only the item that was set raises the change events.
        /// </summary>
        public int countEvalueted { get { return _countEvalueted; }
            set { _countEvalueted = value;
                // Integer division truncates: with 4 items created, setting 3 gives 3 * 100 / 4 =
                // 75, and setting 1 of 3 gives 33.
                _progress = _countEvalueted * 100 / count;
                OnPropertyChanged(new PropertyChangedEventArgs("countEvalueted"));
                OnPropertyChanged(new PropertyChangedEventArgs("progress")); } }

        private string _testDescription;
        public string testDescription { get { return _testDescription; } set
            { _testDescription = value; OnPropertyChanged(new PropertyChangedEventArgs("testDescription")); } }

        private double _value;
        public double value { get { return _value; }
            set { _value = value; OnPropertyChanged(new PropertyChangedEventArgs("value")); } }

        private double _valueTarget;
        public double valueTarget { get { return _valueTarget; }
            set { _valueTarget = value; OnPropertyChanged(new PropertyChangedEventArgs("valueTarget")); } }

        private string _deviation;
        public string deviation { get { return _deviation; }
            set { _deviation = value; OnPropertyChanged(new PropertyChangedEventArgs("deviation")); } }

        private string _result;
        public string result { get { return _result; }
            set { _result = value; OnPropertyChanged(new PropertyChangedEventArgs("result")); } }
        /// <summary>
        /// Exceptions thrown by handlers are written to the trace and not passed back to the
        /// property setter that raised the event.
        /// </summary>
        public virtual void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            if (PropertyChanged != null)
            {
                try
                {
                    // Use the () operator to raise the event.
                    if (PropertyChanged != null)
                    {
                        try
                        {
                            PropertyChanged(this, e);
                        }
                        catch (Exception ex)
                        {
                            Trace.WriteLine(ex.ToString());
                        }

                    }

                }
                catch (Exception) { }


            }
        }
        #endregion
        private double _toleranceMin;
        public double toleranceMin { get { return _toleranceMin; } set
            { _toleranceMin = value; OnPropertyChanged(new PropertyChangedEventArgs("toleranceMin")); } }

        private double _toleranceMax;
        public double toleranceMax { get { return _toleranceMax; } set
            { _toleranceMax = value; OnPropertyChanged(new PropertyChangedEventArgs("toleranceMax")); } }

        private double _absMin;
        public double absMin { get { return _absMin; } set
            { _absMin = value; OnPropertyChanged(new PropertyChangedEventArgs("absMin")); } }

        private double _absMax;
        public double absMax { get { return _absMax; } set
            { _absMax = value; OnPropertyChanged(new PropertyChangedEventArgs("absMax")); } }

        public String key { get; set; }

        /// <summary>
        /// Expects key to be set and the setting to read "toleranceMin,toleranceMax,absMin,absMax"
        /// in invariant culture, for example "-0.2,0.2,0,0". Returns this so it can be chained
        /// after construction.
        /// </summary>
        public TestItem readSettings()
        {
            try
            {
                string[] tols = App.configurationMeasTools.readSetting(key).Split(',');
                toleranceMin = double.Parse(tols[0], System.Globalization.CultureInfo.InvariantCulture);
                toleranceMax = double.Parse(tols[1], System.Globalization.CultureInfo.InvariantCulture);
                absMin = double.Parse(tols[2], System.Globalization.CultureInfo.InvariantCulture);
                absMax = double.Parse(tols[3], System.Globalization.CultureInfo.InvariantCulture);
            }
            catch (Exception)
            {
                // Reached on any failure, such as a missing setting, fewer than four fields or an
                // unparsable number. Limits already parsed are replaced by these defaults, and the
                // defaults are then persisted.
                string s;
                toleranceMin = -0.2;
                toleranceMax = 0.2;
                absMin = 0;
                absMax = 0;
                s = toleranceMin.ToString(System.Globalization.CultureInfo.InvariantCulture) + "," +
                            toleranceMax.ToString(System.Globalization.CultureInfo.InvariantCulture) + "," +
                            absMin.ToString(System.Globalization.CultureInfo.InvariantCulture) + "," +
                            absMax.ToString(System.Globalization.CultureInfo.InvariantCulture);
                Trace.WriteLine(s);
                App.configurationMeasTools.writeSetting(key, s);
            }
            return this;
        }
        
        /// <summary>
        /// Writes the fields in the same order readSettings parses them. Any exception is
        /// swallowed, so a failed write is silent.
        /// </summary>
        public TestItem writeSettings()
        {
            try
            {
                TestItem me = this;

                String s = me.toleranceMin.ToString(System.Globalization.CultureInfo.InvariantCulture) + "," +
                               me.toleranceMax.ToString(System.Globalization.CultureInfo.InvariantCulture) + "," +
                               me.absMin.ToString(System.Globalization.CultureInfo.InvariantCulture) + "," +
                               me.absMax.ToString(System.Globalization.CultureInfo.InvariantCulture);
                Trace.WriteLine(s);
                App.configurationMeasTools.writeSetting(key, s);
             }
            catch (Exception) { }
            return this;
        }

        /// <summary>
        /// A limit of zero disables its check, and both tolerance checks also need a nonzero
        /// valueTarget. Tolerances apply to the difference value - valueTarget, so toleranceMin is
        /// normally negative. For example, with target 10, toleranceMax 0.2 and value 10.3, the
        /// difference 0.3 exceeds 0.2 and gives NOK. The first check that fails decides; deviation
        /// is not set here.
        /// </summary>
        public void checkValue()
        {
            if (toleranceMin != 0 && valueTarget != 0 && (((value - valueTarget) < toleranceMin)))
            {
                result = "NOK";
            }
            else if (toleranceMax != 0 && valueTarget != 0 && (((value - valueTarget) > toleranceMax)))
            {
                result = "NOK";
            }
            else if (absMin != 0 && (value < absMin))
            {
                result = "NOK";
            }
            else if (absMax != 0 && (value > absMax))
            {
                result = "NOK";
            }
            else result = "OK";
        }

        /// <summary>
        /// Every construction adds to the shared count, which lowers the progress that a given
        /// countEvalueted yields.
        /// </summary>
        public TestItem()
        {
            count = count + 1;
        }
    }

    
}
