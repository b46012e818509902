/*
 * Supplies a ChartStepValuesWrapper whose seven text properties always read as empty strings and
 * ignore any assigned value, so callers can read and write it while nothing is kept.
 */
namespace toolmanager.Frontend
{
    public class ChartStepValuesWrapperDummy : ChartStepValuesWrapper
    {
        public string ScrewNumberProg
        {
            get => "";
            set { }
        }

        public string Date
        {
            get => "";
            set { }
        }

        public string Program
        {
            get => "";
            set { }
        }

        public string VINText
        {
            get => "";
            set { }
        }

        public string VIN2Text
        {
            get => "";
            set { }
        }

        public string ResultText
        {
            get => "";
            set { }
        }

        public string ScrewNumberTextValue
        {
            get => "";
            set { }
        }

        public ChartStepValuesWrapperDummy()
        {
        }
    }
}
