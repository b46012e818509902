/*
 * Defines the parameter base in two layers. A non-generic class lets code hold, visit, serialize
 * and compare any parameter, and a self-typed generic class stores the value, clones, compares by
 * value and raises change events only on real changes. Setting Value raises the typed
 * ParameterChanged first and then the untyped BaseParameterChanged.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using ToolManager.Events;
using ToolManager.Model.Enums;
using ToolManager.Serialization;

namespace ToolManager.Model.Parameters
{
    public abstract class Parameter : ICloneable<Parameter>
    {
        public abstract string Keyword { get; }
        public abstract Parameter Clone();
        public abstract TRet Accept<TRet>(IParameterVisitor<TRet> visitor);
        public abstract void Serialize(XmlElement node, Serializer serializer);
        public abstract void Deserialize(XmlElement node, Deserializer serializer);
        public abstract string SerializeName { get; }
        public abstract string Name { get; }
        public abstract object ObjectValue { get; set; }
        public abstract EMeasurement Measurement { get; }
        public abstract override bool Equals(object obj);
        public abstract override int GetHashCode();

        public event EventHandler<BaseParameterChangedEventArgs> BaseParameterChanged;
        protected void OnBaseParameterChanged(object oldValue, object newValue)
        {
            BaseParameterChanged?.Invoke(this, new BaseParameterChangedEventArgs(this, oldValue, newValue));
        }

        /// <summary>
        /// Returns this as the requested type, or throws InvalidCastException when it is not one,
        /// rather than returning null.
        /// </summary>
        public ParameterType Cast<ParameterType>() where ParameterType : class
        {
            if (this is ParameterType parameterType)
                return parameterType;
            else
                throw new InvalidCastException();
        }
        public virtual string ValueKeyword { get => Keyword; }
        public virtual string ValueName { get => Name; }
    }
    public abstract class Parameter<T, SubT> : Parameter, IParameter<T>
        where SubT : Parameter<T, SubT>, new()
    {
        /// <summary>
        /// A fresh instance with the default value, used as a typed key: Parameters.Get(X.DefaultMetric).
        /// </summary>
        public static SubT DefaultMetric => new SubT();

        public event EventHandler<ParameterChangedEventArgs<T, SubT>> ParameterChanged;
        private T theValue;
        public virtual T Value
        {
            get => theValue;
            // Assigning a value that ValueEquals reports equal to the current one returns early,
            // so no event fires and listeners see only actual changes.
            set
            {
                if (ValueEquals(value))
                    return;

                var old = theValue;
                theValue = value;
                OnParameterChanged(old, theValue);
            }
        }
        protected void OnParameterChanged(T oldValue, T newValue)
        {
            // The cast to SubT works because SubT names the derived type itself; a class declaring
            // a different SubT would throw InvalidCastException here.
            ParameterChanged?.Invoke(this, new ParameterChangedEventArgs<T, SubT>((SubT)this, oldValue, newValue));
            OnBaseParameterChanged(oldValue, theValue);
        }
        public override Parameter Clone()
        {
            SubT parameter = new SubT();

            var val = Value;
            // Values that implement ICloneable<T> are copied into the new instance; other values
            // are assigned as they are.
            if (val is ICloneable<T>)
                parameter.Value = ((ICloneable<T>)val).Clone();
            else
                parameter.Value = val;

            return parameter;
        }

        public virtual bool ValueEquals(T other)
        {
            return EqualityComparer<T>.Default.Equals(Value, other);
        }

        public override object ObjectValue
        {
            get => theValue;
            // Casts to T, so a value of another type throws InvalidCastException, and null for a
            // value-type T throws NullReferenceException.
            set => Value = (T)value;
        }

        public override bool Equals(object obj)
        {
            // Only parameters with the same T and SubT can be equal, so two parameter types that
            // hold the same number never match.
            if (!(obj is Parameter<T, SubT> t))
                return false;

            return ValueEquals(t.Value);
        }
        public override int GetHashCode()
        {
            // Hashes the stored value, so a null value throws NullReferenceException.
            return ObjectValue.GetHashCode();
        }
    }
}
