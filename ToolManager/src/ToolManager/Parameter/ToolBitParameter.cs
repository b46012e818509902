using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;

namespace toolmanager.Parameter {
    #region Base classes

    /// <summary>
    /// One field of a packed bit field. The value is a 16-bit unsigned number limited to width bits
    /// and shown with decPointPosition decimal places.
    /// </summary>
    public class ToolBitParameter : ToolParameter {
        public byte width;

        private ToolBitFieldParameter bitFieldParameter;

        ushort _data;

        ushort data
        {
            set
            {
                _data = value;
                OnPropertyChanged(new PropertyChangedEventArgs("numberValue"));
                OnPropertyChanged(new PropertyChangedEventArgs("textValue"));
                // The owning bit field computes its value from its sub-parameters, so its views
                // have to be refreshed too when one sub-value changes.
                if (bitFieldParameter != null)
                {
                    bitFieldParameter.OnPropertyChanged(new PropertyChangedEventArgs("numberValue"));
                    bitFieldParameter.OnPropertyChanged(new PropertyChangedEventArgs("textValue"));
                    bitFieldParameter.OnPropertyChanged(new PropertyChangedEventArgs("telegramValue"));
                }
            }
        }

        private bool notifyChange = true; //bei false wird kein Datenstruct.change ausgelöst, wenn das der Wert übers Interface/XML-File gesetzt werden soll und es nicht als änderung von Außen erwünscht ist

        protected string stringforTextBox = "";

        public short decPointPosition;

        public ToolBitParameter(DataStruct dataStruct, string name, string width, string value, ToolBitFieldParameter bitFieldParamter = null) {
            this.dataStruct = dataStruct;
            this.name = name;
            this.width = byte.Parse(width);
            this.bitFieldParameter = bitFieldParamter;
            // Loading the start value through numberValueTelegram checks it against width but
            // never marks the data block as changed.
            this.numberValueTelegram = Int32.Parse(value);
            updateTextBoxString(); //da derWert geändert wurde, auch im Wertefeld den aktuellen Wert anpassen
        }       
        public override string InvariantCultureTextValue {
            get { return this.textValue; }
            set {
                // notifyChange is cleared only for the duration of the assignment so that values
                // loaded from a file or interface do not count as user changes.
                this.notifyChange = false;
                try {
                    this.textValue = value;
                } finally {
                    this.notifyChange = true;
                }
                updateTextBoxString();
            }
        }
        public override string textValue {
            get {
                return this.stringforTextBox;
            }
            set {
                // The typed text is kept and reported before parsing, so the box shows what was
                // typed even when the parse or range check then throws and the stored number stays
                // unchanged.
                this.stringforTextBox = value;
                OnPropertyChanged(new PropertyChangedEventArgs("textValue"));
                double a;

                if (!Double.TryParse(value, out a)) {
                    new Threads.ThreadingHelper("ToolBitParameter:textValue", null, null).addLog("ArgumentOutOfRangeException absichtlich ausgelöst. Parametername: " + this.name + " Wert: " + value);
                    throw new ArgumentOutOfRangeException("Der Wert ist keine Zahl!");
                }

                // The typed number is scaled to an integer by the decimal position and rounded:
                // with decPointPosition 2, "1.25" becomes 125. The cast to UInt16 below does not
                // check range, so values beyond 65535 or negative ones are not caught here but by
                // the width check after wrapping.
                a = Math.Round(a * Math.Pow(10, this.decPointPosition));
                UInt16 numberValue = (UInt16)a;

                if (numberValue == 0) {
                    if (this._data != 0) {
                        this.data = 0;
                        if (this.dataStruct != null && this.notifyChange) { //wenn das ToolBitParameter im Speicherblock eingetragen wurde, so wird der Status im Stuct auf geändert gesetzt
                            this.dataStruct.state = STATE.CHANGED;
                        }
                    }
                } else {
                    // The largest value a field of width bits can hold is 65535 >> (16 - width);
                    // for width 4 that is 15, so 16 is rejected. The check runs only for non-zero
                    // values, since zero always fits.
                    if (numberValue > (UInt16.MaxValue >> (16 - this.width))) {
                        //wird der wert größer ausgelegt als es das bit-Feld hergibt, so wird ein Fehler erzeugt. Über CheckValuesinBitField von ToolInstance wird der Fehler an den User gesendet.
                        throw new ArgumentOutOfRangeException("Der Wert ist zu groß!");
                    }
                    if (this._data != numberValue) {
                        this.data = numberValue; //Wert aus dem Bereich wird übernommen
                        if (this.dataStruct != null && this.notifyChange) { //wenn das ToolBitParameter im Speicherblock eingetragen wurde, so wird der Status im Stuct auf geändert gesetzt
                            this.dataStruct.state = STATE.CHANGED;
                        }
                    }
                }

            }
        }
        public override int numberValue {
            get {
                return this._data;
            }
            set {
                if (this.numberValue != value) {
                    // Same width limit as for typed text, but here zero is also checked and the
                    // text box is rebuilt after the change.
                    if (value > (UInt16.MaxValue >> (16 - this.width))) {
                        //wird der wert größer ausgelegt als es das bit-Feld hergibt, so wird ein Fehler erzeugt. Über CheckValuesinBitField von ToolInstance wird der Fehler an den User gesendet.
                        new Threads.ThreadingHelper("ToolBitParameter:numberValue", null, null).addLog("ArgumentOutOfRangeException absichtlich ausgelöst. Parametername: " + this.name + " Wert: " + value);
                        throw new ArgumentOutOfRangeException("Der Wert ist zu groß!");
                    }

                    this.data = (UInt16)value;

                    if (this.dataStruct != null) { //wenn das ToolBitParameter im Speicherblock eingetragen wurde, so wird der Status im Stuct auf geändert gesetzt
                        this.dataStruct.state = STATE.CHANGED;
                    }
                    this.updateTextBoxString(); //da derWert geändert wurde, auch im Wertefeld den aktuellen Wert anpassen

                }
            }
        }
        public int numberValueTelegram {
            get {
                return this._data;
            }
            set {
                if (value > (UInt16.MaxValue >> (16 - this.width))) {
                    //wird der wert größer ausgelegt als es das bit-Feld hergibt, so wird ein Fehler erzeugt. Über CheckValuesinBitField von ToolInstance wird der Fehler an den User gesendet.
                    new Threads.ThreadingHelper("ToolBitParameter:numberValueTelegram", null, null).addLog("ArgumentOutOfRangeException absichtlich ausgelöst. Parametername: " + this.name + " Wert: " + value);
                    throw new ArgumentOutOfRangeException("Der Wert ist zu groß!");
                }

                this.data = (UInt16)value;


                this.updateTextBoxString(); //da derWert geändert wurde, auch im Wertefeld den aktuellen Wert anpassen

            }
        }
        /// <summary>
        /// A single field has no telegram text of its own; only the enclosing bit field is sent.
        /// </summary>
        public override string telegramValue {
            get {
                throw new ArgumentOutOfRangeException("Bit-Paramter " + this.name + "darf nicht für das Telegramm verwendet werden");
            }
            set {
                throw new ArgumentOutOfRangeException("Bit-Paramter " + this.name + "darf nicht für das Telegramm verwendet werden");
            }
        }
        public override double realValue {
            get {
                throw new ArgumentOutOfRangeException("Bit-Paramter " + this.name + "darf nicht als reele Zahl verwendet werden");
            }
            set {
                throw new ArgumentOutOfRangeException("Bit-Paramter " + this.name + "darf nicht als reele Zahl verwendet werden");
            }
        }



        public void updateTextBoxString() {
            double newStringValue = this._data;
            if (this.decPointPosition >= 0)
            {
                // For a non-negative position the divisor is an integer power of ten: 125 with
                // position 2 gives 1.25.
                newStringValue /= (int)Math.Pow(10, this.decPointPosition);
            }
            else
            {
                // A negative position divides by a fraction, which multiplies the value: position
                // -1 turns 12 into 120.
                newStringValue /= Math.Pow(10, this.decPointPosition);
            }
            //auf die Anzahl der Nachkommastellen runden
            int returnValue = this.decPointPosition;
            if (returnValue >= 0)
                newStringValue = Math.Round(newStringValue, returnValue);

            //string umandeln mit der Anzahl von Nachkommastellen!
            switch (returnValue)
            {
                // -1 and 0 both print without decimals; positions above 7 show "???" instead of a
                // number.
                case -1://Wenn als Nachkommastelle nichts dann wird das aus irgend einem Grund mit -1 übergeben...
                case 0:
                    this.stringforTextBox = String.Format("{0:0}", newStringValue);
                    break;
                case 1:
                    this.stringforTextBox = String.Format("{0:0.0}", newStringValue);
                    break;
                case 2:
                    this.stringforTextBox = String.Format("{0:0.00}", newStringValue);
                    break;
                case 3:
                    this.stringforTextBox = String.Format("{0:0.000}", newStringValue);
                    break;
                case 4:
                    this.stringforTextBox = String.Format("{0:0.0000}", newStringValue);
                    break;
                case 5:
                    this.stringforTextBox = String.Format("{0:0.00000}", newStringValue);
                    break;
                case 6:
                    this.stringforTextBox = String.Format("{0:0.000000}", newStringValue);
                    break;
                case 7:
                    this.stringforTextBox = String.Format("{0:0.0000000}", newStringValue);
                    break;
                default:
                    this.stringforTextBox = "???";
                    break;
            }

            OnPropertyChanged(new PropertyChangedEventArgs("textValue")); //den Alten Wert neu setzen, weil das anscheinend an das Interface er geschickt wird
        }

    }

    /// <summary>
    /// Packs its sub-parameters into one unsigned number, with the first entry in bits in the
    /// lowest bits. textValue, numberValue and telegramValue all expose the same packed number.
    /// </summary>
    public class ToolBitFieldParameter : ToolParameter {
        public List<ToolBitParameter> bits;

        public Hashtable bitsHash;

        ushort data
        {
            set
            {
                OnPropertyChanged(new PropertyChangedEventArgs("numberValue"));
                OnPropertyChanged(new PropertyChangedEventArgs("textValue")); //den Alten Wert neu setzen, weil das anscheinend an das Interface gempowert wird
                OnPropertyChanged(new PropertyChangedEventArgs("telegramValue"));
            }
        }

        private bool notifyChange = true; //bei false wird kein Datenstruct.change ausgelöst, wenn das der Wert übers Interface/XML-File gesetzt werden soll und es nicht als änderung von Außen erwünscht ist

        public ToolBitFieldParameter(String name) {
            this.name = name;
            this.bits = new List<ToolBitParameter>();
            this.bitsHash = new Hashtable();
        }

        public ToolBitFieldParameter(DataStruct dataStruct, string name) {
            this.dataStruct = dataStruct;
            this.name = name;
            this.bits = new List<ToolBitParameter>();
            this.bitsHash = new Hashtable();
        }

        public override string InvariantCultureTextValue {
            get { return this.textValue; }
            set {
                this.notifyChange = false;
                try {
                    this.textValue = value;
                } finally {
                    this.notifyChange = true;
                }
            }
        }
        public override string textValue {
            get {
                UInt32 temp = 0; //hilfsregister für die bit-Ausgabe

                // Walks from the last sub-parameter down so the first entry in bits ends up in the
                // lowest bits. With widths 4 and 4 and values 3 and 5, the result is (5 << 4) | 3
                // = 83.
                for (int i = this.bits.Count - 1; i >= 0; i--) { //vom höchsten bit angefangen den wert ihrer resp. sub-parameter aktualisieren
                    temp = temp << this.bits[i].width; //bitfeld um die Stellenanzahl des subbitfelds verschieben
                    temp = temp | (uint)this.bits[i].numberValue; //das subbitfeld eintragen
                }
                return temp.ToString();
            }
            set {
                UInt32 input = 0;

                // Comparing against the packed text means an equal value skips parsing and leaves
                // the block state untouched.
                if (this.textValue != value) { //Wenn sich ein wert ändert, sollen die subbits überprüft werden...

                    if (!UInt32.TryParse(value, out input)) {
                        new Threads.ThreadingHelper("ToolBitFieldParameter:textValue", null, null).addLog("ArgumentOutOfRangeException absichtlich ausgelöst. Parametername: " + this.name + " Wert: " + value);
                        throw new ArgumentOutOfRangeException("Es wird eine Zahl erwartet!!!");
                    }

                    foreach (ToolBitParameter subParameter in this.bits) { //von unten beginnend den einzelnen bits den zugehörigen wert zuweisen
                        // Masks the lowest width bits of the remaining input, then shifts them
                        // away so the next sub-parameter reads the following field; the order must
                        // match the packing in the getter.
                        int temp = (int)input & ~(-1 << subParameter.width); //die unteren stellen auslesen
                        // With notifyChange false the telegram setter is used, which skips the
                        // unchanged-value check and does not mark the data block as changed.
                        if (this.notifyChange) { //wenn das parameter nur für die ausgabe gesetzt wird, so sollen keine events ausgelösst werden
                            subParameter.numberValue = (UInt16)temp;
                        } else {
                            subParameter.numberValueTelegram = (UInt16)temp;
                        }
                        input = input >> subParameter.width;
                    }

                    data = 0; //eventelement auslösen

                    if (this.notifyChange) {
                        // This uses dataStruct without a null check; a field built with the
                        // name-only constructor has no data block.
                        this.dataStruct.state = STATE.CHANGED;
                    }
                }
            }
        }
        public override int numberValue {
            get {
                UInt32 temp = 0; //hilfsregister für die bit-Ausgabe

                for (int i = this.bits.Count - 1; i >= 0; i--) { //vom höchsten bit angefangen den wert ihrer resp. sub-parameter aktualisieren
                    temp = temp << this.bits[i].width; //bitfeld um die Stellenanzahl des subbitfelds verschieben
                    temp = temp | (uint)this.bits[i].numberValue; //das subbitfeld eintragen
                }
                return (int)temp;
            }
            set {
                if (this.numberValue != value) {
                    int input = value;

                    foreach (ToolBitParameter subParameter in this.bits) { //von unten beginnend den einzelnen bits den zugehörigen wert zuweisen
                        // Same masking as in textValue but with 65535 as the base; the shift to
                        // UInt16 keeps the remaining input within 16 bits.
                        int temp = input & ~(65535 << subParameter.width); //die unteren stellen auslesen
                        subParameter.numberValue = temp; //wert übergeben
                        input = (UInt16)(input >> subParameter.width);
                    }

                    data = 0; //eventelement auslösen

                    // Marked as changed whenever the packed value differs, even if each
                    // sub-parameter already marked it.
                    this.dataStruct.state = STATE.CHANGED;
                }
            }
        }
        public override string telegramValue {
            get {
                UInt32 temp = 0; //hilfsregister für die bit-Ausgabe

                for (int i = this.bits.Count - 1; i >= 0; i--) { //vom höchsten bit angefangen den wert ihrer resp. sub-parameter aktualisieren
                    temp = temp << this.bits[i].width; //bitfeld um die Stellenanzahl des subbitfelds verschieben
                    temp = temp | (uint)this.bits[i].numberValue; //das subbitfeld eintragen
                }
                return temp.ToString();
            }
            set {
                // UInt32.Parse throws on non-numeric text; no range check happens here beyond the
                // per-field check in numberValueTelegram.
                uint input = UInt32.Parse(value);

                foreach (ToolBitParameter subParameter in this.bits) { //von unten beginnend den einzelnen bits den zugehörigen wert zuweisen
                    // Writing through numberValueTelegram fills the fields from device data
                    // without setting the data block to changed.
                    subParameter.numberValueTelegram = (int)input & ~(-1 << subParameter.width);
                    input = input >> subParameter.width;
                }

                // The setter of data only raises change notifications for the packed views; the
                // field itself keeps no value of its own.
                data = 0;  //eventelement auslösen
            }
        }
        public override double realValue {
            get {
                throw new ArgumentOutOfRangeException("BitField-Paramter " + this.name + "darf nicht als reele Zahl verwendet werden");
            }
            set {
                throw new ArgumentOutOfRangeException("BitField-Paramter " + this.name + "darf nicht als reele Zahl verwendet werden");
            }
        }
        /// <summary>
        /// Returns null when no sub-parameter has that name.
        /// </summary>
        public override ToolParameter getParameter(string name) {
            foreach (ToolBitParameter parameter in this.bits) {
                if (parameter.name == name)
                    return parameter;
            }

            return null;
        }
    }

    #endregion Base classes

    #region Derived classes

    /// <summary>
    /// Text of at most length characters. Semicolons are swapped with non-breaking spaces in the
    /// invariant and telegram forms, so the text never contains a raw ';' in those forms.
    /// </summary>
    public class ToolStringParameter : ToolParameter {
        protected UInt16 length; //Stringlänge des Parameters
        protected string _data;
        protected string data
        {
            get { return this._data; }
            set
            {
                this._data = value;
                OnPropertyChanged(new PropertyChangedEventArgs("numberValue"));
                OnPropertyChanged(new PropertyChangedEventArgs("textValue")); //den Alten Wert neu setzen, weil das anscheinend an das Interface gepusht wird
                OnPropertyChanged(new PropertyChangedEventArgs("telegramValue"));
            }
        }
        protected bool notifyChange = true; //bei false wird kein Datenstruct.change ausgelöst, wenn das der Wert übers Interface/XML-File gesetzt werden soll und es nicht als änderung von Außen erwünscht ist

        public ToolStringParameter(string name, string length) {
            this.name = name;
            this.length = UInt16.Parse(length);
            // The start text goes through telegramValue, so it is trimmed and gets no length check
            // and no change mark.
            this.telegramValue = "???";
        }

        public ToolStringParameter(DataStruct dataStruct, string name, string length) {
            this.dataStruct = dataStruct;
            this.name = name;
            this.length = UInt16.Parse(length);
            this.telegramValue = "???";
        }

        public ToolStringParameter(DataStruct dataStruct, string name, string length, string defaultData) {
            this.dataStruct = dataStruct;
            this.name = name;
            this.length = UInt16.Parse(length);
            this.telegramValue = defaultData;
        }
        public override string InvariantCultureTextValue {
            // The reverse swap is done in the setter so that a write followed by a read gives back
            // the same string.
            get { return this.textValue.Replace(';','\xA0'); }
            set {
                this.notifyChange = false;
                try {
                    this.textValue = value.Replace('\xA0', ';');
                } finally {
                    this.notifyChange = true;
                }
            }
        }
        public override string textValue {
            get {
                return this._data;
            }
            set {
                // Text longer than length is rejected rather than cut; equal text leaves the block
                // state unchanged.
                if (value.Length <= this.length) {
                    if (this._data != value) {
                        this.data = value;

                        if (this.notifyChange && this.dataStruct != null) {
                            this.dataStruct.state = STATE.CHANGED;
                        }
                    }
                } else {
                    new Threads.ThreadingHelper("ToolStringParameter:textValue", null, null).addLog("ArgumentOutOfRangeException absichtlich ausgelöst. Parametername: " + this.name + " Wert:" + value);
                    throw new ArgumentOutOfRangeException("Außer Bereiches" + this.name);
                }
            }
        }
        public override int numberValue {
            get {
                throw new ArgumentOutOfRangeException("Textparameter als Zahl!!!");
            }
            set {
                throw new ArgumentOutOfRangeException("Textparameter als Zahl!!!");
            }
        }
        public override string telegramValue {
            get {
                string temp = this.data;

                // The telegram always has exactly length characters: longer text is cut and
                // shorter text is padded with spaces.
                if (temp.Length > this.length) {
                    temp = temp.Substring(0, this.length);
                }
                else {
                    temp = temp.PadRight(this.length, ' ');
                }
                temp = temp.Replace(';', '\xA0');
                return temp;
            }
            set {
                value = value.Replace('\xA0', ';');
                // Trimming removes the padding added by the getter, so reading a telegram back
                // gives the plain text.
                this.data = value.Trim();
            }
        }
        public override double realValue {
            get {
                throw new ArgumentOutOfRangeException("String-Paramter " + this.name + "darf nicht als reele Zahl verwendet werden");
            }
            set {
                throw new ArgumentOutOfRangeException("String-garamter " + this.name + "darf nicht als reele Zahl verwendet werden");
            }
        }
        public int getLength() {
            return this.length;
        }

    }

    #region StringTrimed

    /// <summary>
    /// Like ToolStringParameter but without a length check on input and without padding; only the
    /// telegram is cut to length.
    /// </summary>
    public class ToolStringTrimedParameter : ToolParameter {
        UInt16 length; //Stringlänge des Parameters
        private string _data;
        private string data
        {
            get { return this._data; }
            set {
                this._data = value;
                OnPropertyChanged(new PropertyChangedEventArgs("numberValue"));
                OnPropertyChanged(new PropertyChangedEventArgs("textValue")); //den Alten Wert neu setzen, weil das anscheinend an das Interface gempowert wird
                OnPropertyChanged(new PropertyChangedEventArgs("telegramValue"));
            }
        }
        private bool notifyChange = true; //bei false wird kein Datenstruct.change ausgelöst, wenn das der Wert übers Interface/XML-File gesetzt werden soll und es nicht als änderung von Außen erwünscht ist

        public ToolStringTrimedParameter(String name, String length) {
            this.name = name;
            this.length = UInt16.Parse(length);
            this.telegramValue = "???";
        }

        public ToolStringTrimedParameter(DataStruct dataStruct, string name, string length) {
            this.dataStruct = dataStruct;
            this.name = name;
            this.length = UInt16.Parse(length);
            this.telegramValue = "???";
        }

        public ToolStringTrimedParameter(DataStruct dataStruct, string name, string length, string defaultData) {
            this.dataStruct = dataStruct;
            this.name = name;
            this.length = UInt16.Parse(length);
            this.telegramValue = defaultData;
        }

        public override string InvariantCultureTextValue {
            get { return this.textValue; }
            set {
                this.notifyChange = false;
                this.textValue = value;
                this.notifyChange = true;
            }
        }
        public override string textValue {
            get {
                return this._data;
            }
            set {
                if (this._data != value) {
                    this.data = value;
                    if (this.notifyChange) {
                        // dataStruct is used without a null check; the name-only constructor
                        // leaves it unset.
                        this.dataStruct.state = STATE.CHANGED;
                    }
                }
            }
        }
        public override int numberValue {
            get {
                throw new ArgumentOutOfRangeException("Textparameter als Zahl!!!");
            }
            set {
                throw new ArgumentOutOfRangeException("Textparameter als Zahl!!!");
            }
        }
        public override string telegramValue {
            get {
                string temp = this.data;

                // Longer text is cut to length; shorter text is sent as it is, without padding.
                if (temp.Length > this.length) {
                    temp = temp.Substring(0, this.length);
                }


                return temp;
            }
            set {
                this.data = value;
            }
        }
        public override double realValue {
            get {
                throw new ArgumentOutOfRangeException("String-Paramter " + this.name + "darf nicht als reele Zahl verwendet werden");
            }
            set {
                throw new ArgumentOutOfRangeException("String-garamter " + this.name + "darf nicht als reele Zahl verwendet werden");
            }
        }
    }

    #endregion StringTrimed

    #endregion Derived classes
}
