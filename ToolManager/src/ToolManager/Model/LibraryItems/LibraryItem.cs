using System;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using ToolManager.Model.Parameters;
using ToolManager.Model.Shapes;

namespace ToolManager.Model.LibraryItems
{
    /// <summary>
    /// Base of everything a library holds (cutters, holders, mounts and assemblies): its parameters,
    /// which of them it allows, its validation and its profile. Every item gets an id, a number, a
    /// description, a file name and a guid.
    /// </summary>
    [Serializable]
    public abstract class LibraryItem : INotifyPropertyChanged
    {
        private ParameterContainer parameters;

        /// <summary>The parameter types this item allows.</summary>
        public CompatibilityDictionary<Parameter> ValidParameters { get; } = new CompatibilityDictionary<Parameter>();

        /// <summary>The parameters shown first for this kind of item.</summary>
        public CompatibilityDictionary<Parameter> HighlightedParameters { get; } = new CompatibilityDictionary<Parameter>();

        /// <summary>Values the profile generator reports while drawing (keys carry the item's guid).</summary>
        public ForgivingDictionary<string, double> ComputationDictionary { get; } = new ForgivingDictionary<string, double>();

        /// <summary>The library this item belongs to (null while it belongs to none).</summary>
        public Library Library { get; set; }

        public ParameterContainer Parameters
        {
            get => parameters;
            set
            {
                if (parameters != null)
                    parameters.ParameterChanged -= Parameters_ParameterChanged;
                parameters = value;
                if (parameters != null)
                    parameters.ParameterChanged += Parameters_ParameterChanged;
                ComputeAllMetaParameters();
                OnPropertyChanged(null);
            }
        }

        protected LibraryItem()
        {
            Parameters = new ParameterContainer(ValidParameters, ComputeAllMetaParameters);

            ValidParameters.Add<ItemGuid>();
            ValidParameters.Add<ItemNumber>();
            ValidParameters.Add<ItemId>();
            ValidParameters.Add<Description>();
            ValidParameters.Add<Filename>();

            Parameters.Create<ItemGuid>(Guid.NewGuid());
            Parameters.Create<ItemNumber>(0);
            Parameters.Create<ItemId>("");
            Parameters.Create<Description>("");
            Parameters.Create<Filename>("");
        }

        public abstract string Name { get; }
        public abstract string ShapeCode { get; }

        /// <summary>Whether this kind of item is offered in the current mode.</summary>
        public virtual bool IsSupported => true;

        /// <summary>Whether a newer kind of item took this one's place (old files still load it).</summary>
        public virtual bool TypeHasBeenReplaced => false;

        public abstract ConstraintProviderBase ConstraintProvider { get; }
        public abstract ParameterValidatorBase ParameterValidator { get; }

        public abstract IShape GenerateShape();

        /// <summary>The item as a row of the item lists, in the view model of its library.</summary>
        public abstract ViewModel.Data.LibraryItemVM AsViewModel();

        public virtual double GetMaxWidth() => 0;
        public virtual double GetTopWidth() => 0;
        public virtual double GetBottomWidth() => 0;

        public abstract LibraryItem CloneAsBase();
        public abstract void AbsorbAsBase(LibraryItem other);
        public abstract bool IsEquivalentTo(LibraryItem other);

        /// <summary>Takes over the other item's parameters (as copies) and its library.</summary>
        public void Absorb(LibraryItem other)
        {
            Parameters = other.Parameters.Clone(ComputeAllMetaParameters);
            Library = other.Library;
        }

        /// <summary>Sets the value of one derived (meta) parameter from the others.</summary>
        protected virtual void ComputeMetaParameter(Parameter param)
        {
        }

        /// <summary>Recomputes every derived parameter the item has.</summary>
        public void ComputeAllMetaParameters()
        {
            if (parameters == null)
                return;
            foreach (var parameter in parameters.Values.Where(p => p is IMetaParameter).ToList())
                ComputeMetaParameter(parameter);
        }

        /// <summary>
        /// A new item of the given type with its default parameters; null for a type that is not a
        /// concrete library item.
        /// </summary>
        public static LibraryItem GenerateFromType(Type type)
        {
            if (type == null || type.IsAbstract || !typeof(LibraryItem).IsAssignableFrom(type))
                return null;
            if (type.GetConstructor(Type.EmptyTypes) == null)
                return null;
            return (LibraryItem)Activator.CreateInstance(type);
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        private void Parameters_ParameterChanged(object sender, Events.BaseParameterChangedEventArgs e)
        {
            OnPropertyChanged(e.Parameter?.GetType().Name);
        }

        public override string ToString() => $"{Name} {Parameters?.GetParameter<ItemNumber>()?.Value}";
    }
}
