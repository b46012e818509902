/*
 * A parameter exposes its value through virtual text, number, telegram and real properties for WPF
 * data binding, and relays change notifications. OnPropertyChanged raises the event, forwards it
 * up the masterNotification chain, then reruns the check function of every parameter in
 * checkOkParameters and raises "checkOk" on each. A shared static table maps upper-case group
 * keywords to PARAMETER_GROUP values.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Data;
using System.ComponentModel;

namespace toolmanager.Parameter
{
    public class ToolParameter : INotifyPropertyChanged, ICloneable
    {
        public string name { get; set; }
        public string fname { get; set; }
        public DataStruct dataStruct { get; set; }

        /// <summary>
        /// Shared by all instances and filled once by the static constructor. Lookups are
        /// case-sensitive, and an unknown key yields null.
        /// </summary>
        public static Hashtable paramGroupHash = new Hashtable();
        public PARAMETER_GROUP group;

        public event PropertyChangedEventHandler PropertyChanged;
        public ToolParameter masterNotification { get; set; }

        public delegate bool checkParameterDelegat(List<ToolParameter> parameters);
        public checkParameterDelegat checkParameterFunc { get; set; }

        static ToolParameter()
        {
            paramGroupHash.Add("IGNORE", PARAMETER_GROUP.IGNORE);
            paramGroupHash.Add("STATIC", PARAMETER_GROUP.STATIC);
            paramGroupHash.Add("CONST", PARAMETER_GROUP.CONST);
            paramGroupHash.Add("BASIC", PARAMETER_GROUP.BASIC);
            paramGroupHash.Add("ADJUST", PARAMETER_GROUP.ADJUST);
            paramGroupHash.Add("MONITOR", PARAMETER_GROUP.MONITOR);
            paramGroupHash.Add("COMMON", PARAMETER_GROUP.COMMON);
            paramGroupHash.Add("COMM", PARAMETER_GROUP.COMM);
            paramGroupHash.Add("DIAGRAM", PARAMETER_GROUP.DIAGRAM);
            paramGroupHash.Add("DISPLAY", PARAMETER_GROUP.DISPLAY);
            paramGroupHash.Add("PROGS", PARAMETER_GROUP.PROGS);
            paramGroupHash.Add("VERS", PARAMETER_GROUP.VERS);
            paramGroupHash.Add("DIAGN", PARAMETER_GROUP.DIAGN);
            paramGroupHash.Add("BARCODES", PARAMETER_GROUP.BARCODES);
            paramGroupHash.Add("CHAINS", PARAMETER_GROUP.CHAINS);
            paramGroupHash.Add("CURSWITCH", PARAMETER_GROUP.CURSWITCH);
            paramGroupHash.Add("RESERVE", PARAMETER_GROUP.RESERVE);
            paramGroupHash.Add("DATE", PARAMETER_GROUP.DATE);
        }

        public ToolParameter()
        {
            // A new parameter counts as valid until a check function sets otherwise.
            this.checkOk = true;
        }
        public virtual string textValue { get; set; }
        public virtual int numberValue { get; set; }
        public virtual string telegramValue { get; set; }
        public virtual string InvariantCultureTextValue { get; set; }
        public virtual double realValue { get; set; }

        public bool checkOk { get; set; }
        public List<ToolParameter> checkOkParameters { get; set; }

        public virtual void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            // Exceptions from subscribers are swallowed, so a failing handler cannot stop the
            // forwarding and rechecking below.
            if (PropertyChanged != null)
            {
                try
                {
                    PropertyChanged(this, e);  
                }
                catch (Exception)
                {
                }
            }
            // The masters form a chain: each one forwards to its own master and rechecks its own
            // dependents.
            if (masterNotification != null)
            {
                masterNotification.OnPropertyChanged(e);
            }

            // Skipping "checkOk" stops endless recursion. If A lists B and B lists A, a
            // "textValue" change on A rechecks B once, and B's "checkOk" event does not recheck A.
            if (e.PropertyName != "checkOk" && checkOkParameters != null)
            {
                foreach (ToolParameter parameter in checkOkParameters)
                {
                    try
                    {
                        if (parameter.checkParameterFunc != null)
                        {
                            // The check receives the dependent's own list, not this one. If it
                            // throws, checkOk keeps its old value, but the notification below
                            // still fires.
                            parameter.checkOk = parameter.checkParameterFunc(parameter.checkOkParameters);
                        }
                    }
                    catch (Exception)
                    {
                    }
                    parameter.OnPropertyChanged(new PropertyChangedEventArgs("checkOk"));
                }
            }
        }

        public object Clone()
        {
            // The copy is shallow: it shares dataStruct, masterNotification, checkOkParameters and
            // the check delegate with the original.
            ToolParameter copy = (ToolParameter)this.MemberwiseClone();
            // UI subscribers of the original are dropped so they do not see the copy's changes.
            // Forwarding to the master still happens.
            copy.PropertyChanged = null;
            return copy;
        }

        public Binding getBindigTextValue()
        {
            // With ValidatesOnExceptions, a setter exception becomes a binding validation error.
            // The realValue and checkOk bindings lack this.
            return new Binding("textValue") { Source = this, ValidatesOnExceptions = true, UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged };
        }
        public Binding getBindingNumberValue()
        {
            return new Binding("numberValue") { Source = this, ValidatesOnExceptions = true, UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged };
        }
        public Binding getBindingRealValue()
        {
            return new Binding("realValue") { Source = this, UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged };
        }
        public Binding getBindingOK()
        {
            return new Binding("checkOk") { Source = this, UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged };
        }
        /// <summary>
        /// Raises the notification without changing the value, so bound text boxes reread
        /// textValue.
        /// </summary>
        public void updateTextBoxString()
        {
            OnPropertyChanged(new PropertyChangedEventArgs("textValue"));
        }

        /// <summary>
        /// The base version ignores the name and returns this instance.
        /// </summary>
        public virtual ToolParameter getParameter(string name)
        {
            return this;
        }
    }


}
