/*
 * Holds one parameter object per parameter type, keyed by the type's simple name, and accepts only
 * types listed in ValidParameters. Create and Set calls both go through CreateParameter and
 * SetParameter. These store or update the entry, raise ParameterChanged, and hook each parameter's
 * own change event so that later edits are forwarded too. After a change, the meta callback given
 * to the constructor runs, but only once every valid type has been stored and the changed
 * parameter is not an IMetaParameter. The typed Get overloads cast the stored ObjectValue. Clone
 * and IsEquivalentTo copy or compare whole containers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using ToolManager.Events;
using ToolManager.Model.Geometry;
using ToolManager.Model.Shapes;

namespace ToolManager.Model.Parameters
{

  [Serializable]
  public class ParameterContainer : IEnumerable<KeyValuePair<string, Parameter>>
  {
    #region Private Properties & Variables

    /// <summary>
    /// Keys are Type.Name, not the full type name, and every lookup in this class builds the key
    /// the same way.
    /// </summary>
    private Dictionary<string, Parameter> Parameters { get; } = new Dictionary<string, Parameter>();
    /// <summary>
    /// Acts as the allow-list: create, set and the safe getter all test ContainsKey with the
    /// parameter's Type.
    /// </summary>
    private CompatibilityDictionary<Parameter> ValidParameters { get; }
    private Action<Parameter> ComputeMeta { get; }

    #endregion

    #region Constructor

    public ParameterContainer(CompatibilityDictionary<Parameter> ValidParameters, Action computeMeta)
    {
      this.ValidParameters = ValidParameters;
      // Wraps the caller's callback so it is skipped while the container is incomplete and for
      // meta parameters. A null argument from Refresh is not IMetaParameter, so it still runs when
      // the container is complete.
      ComputeMeta = p =>
      {
        if (ConsistentState && !(p is IMetaParameter))
          computeMeta();
      };
    }

    #endregion

    #region Notifications

    public event EventHandler<BaseParameterChangedEventArgs> ParameterChanged;

    private void OnParameterChanged(BaseParameterChangedEventArgs e)
    {
      ParameterChanged?.Invoke(this, e);
    }

    #endregion

    #region Getters

    /// <summary>
    /// The unused optional argument gives each Get overload a distinct signature, since overloads
    /// cannot differ by constraints alone. If the parameter is absent, GetParameter returns null
    /// and reading ObjectValue throws.
    /// </summary>
    public double Get<T>(double a = default(double)) where T : ParameterDouble<T>, new()
    {
      return (double) GetParameter<T>().ObjectValue;
    }

    public int Get<T>(int a = default(int)) where T : ParameterInt<T>, new()
    {
      return (int) GetParameter<T>().ObjectValue;
    }

    public bool Get<T>(bool a = default(bool)) where T : ParameterBool<T>, new()
    {
      return (bool) GetParameter<T>().ObjectValue;
    }

    public Guid Get<T>(Guid a = default(Guid)) where T : ParameterGuid<T>, new()
    {
      return (Guid) GetParameter<T>().ObjectValue;
    }

    public Point Get<T>(Point a = default(Point)) where T : ParameterPoint<T>, new()
    {
      return (Point) GetParameter<T>().ObjectValue;
    }

    public string Get<T>(string a = default(string)) where T : ParameterString<T>, new()
    {
      return (string) GetParameter<T>().ObjectValue;
    }

    public List<HolderSegment> Get<T>(List<object> a = default(List<object>)) where T : Parameter, IListParameter, new()
    {
      return (List<HolderSegment>) GetParameter<T>().ObjectValue;
    }

    /// <summary>
    /// Returns ObjectValue uncast as dynamic, so the caller sees whatever enum type the parameter
    /// holds.
    /// </summary>
    public dynamic Get<T>(Enums.ParameterEnums.EUnitSystem a = default(Enums.ParameterEnums.EUnitSystem))
      where T : Parameter, IEnumParameter, new()
    {
      return GetParameter<T>().ObjectValue;
    }

    /// <summary>
    /// The value of the parameter of the key's type, e.g. Get(CornerRadius.DefaultMetric).
    /// </summary>
    public T Get<T, SubT>(Parameter<T, SubT> key) where SubT : Parameter<T, SubT>, new()
    {
      // Only the key's static type is used, to infer T and SubT; the key instance itself is never
      // read.
      return (T) GetParameter<SubT>().ObjectValue;
    }

    public T GetParameter<T>() where T : Parameter, new()
    {
      return (T) GetByType(typeof(T));
    }

    public List<IStroke> GetCutterSegments<T>(List<object> a = default(List<object>))
      where T : Parameter, IListParameter, new()
    {
      return (List<IStroke>) GetParameter<T>().ObjectValue;
    }

    /// <summary>
    /// Unlike Get(Type), this returns null instead of throwing when the type is invalid or not yet
    /// stored. It also re-attaches the forwarding handler on every read.
    /// </summary>
    public Parameter GetByType(Type type)
    {
      var n = type.Name;
      if (!ValidParameters.ContainsKey(type) || !Parameters.ContainsKey(n))
        return null;

      var parameter = Parameters[n];
      // Make sure the Event Handler is only attached once
      parameter.BaseParameterChanged -= Instance_BaseParameterChanged;
      parameter.BaseParameterChanged += Instance_BaseParameterChanged;
      return parameter;
    }

    /// <summary>
    /// Throws a separate message for an invalid type and for a valid but not-yet-created one. No
    /// handler is attached here.
    /// </summary>
    public Parameter Get(Type type)
    {
      if (!ValidParameters.ContainsKey(type)) throw new ArgumentException($"{type.Name} is not a valid parameter for this item");
      if (!Parameters.ContainsKey(type.Name)) throw new ArgumentException($"{type.Name} has not been created for this item");

      var p = Parameters[type.Name];
      return p;
    }


    #endregion

    /// <summary>
    /// Checks presence only; a type absent from ValidParameters simply reports false.
    /// </summary>
    public bool Has<T>() where T : Parameter, new()
    {
      return Parameters.ContainsKey(typeof(T).Name);
    }

    public bool Has(Type type)
    {
      return Parameters.ContainsKey(type.Name);
    }

    #region Setters


    /// <summary>
    /// Example: with 5 valid types and 4 stored this is false, so ComputeMeta does nothing until
    /// the fifth is created.
    /// </summary>
    private bool ConsistentState => Parameters.Values.Count() == ValidParameters.Keys.Count();

    /// <summary>
    /// Because CreateParameter updates an existing entry, creating a type that is already stored
    /// acts as a set.
    /// </summary>
    private void create<T>(object value) where T : Parameter, new()
    {
      var p = new T();
      p.ObjectValue = value;
      CreateParameter(p);
    }

    public void Create<T>(double value) where T : ParameterDouble<T>, new()
    {
      create<T>(value);
    }

    public void Create<T>(int value) where T : ParameterInt<T>, new()
    {
      create<T>(value);
    }

    public void Create<T>(bool value) where T : ParameterBool<T>, new()
    {
      create<T>(value);
    }

    public void Create<T>(Guid value) where T : ParameterGuid<T>, new()
    {
      create<T>(value);
    }

    public void Create<T>(Point value) where T : ParameterPoint<T>, new()
    {
      create<T>(value);
    }

    public void Create<T>(string value) where T : ParameterString<T>, new()
    {
      create<T>(value);
    }


    /// <summary>
    /// The value's runtime type must exactly match the type of a fresh instance's default
    /// ObjectValue. A derived or differently typed list is rejected with ArgumentException.
    /// </summary>
    public void Create<T>(object value) where T : Parameter, IListParameter, new()
    {
      var a = (Parameter) Activator.CreateInstance(typeof(T));
      var type = a.ObjectValue.GetType();
      if (!(type?.Equals(value.GetType()) ?? false))
        throw new ArgumentException(
          $"Create got argument of type {value.GetType().Name}, but expected type {type?.Name}");

      a.ObjectValue = value;
      CreateParameter(a);
    }

    public void Create<T>(Enum value) where T : Parameter, IEnumParameter, new()
    {
      var a = (Parameter) Activator.CreateInstance(typeof(T));
      var type = a.ObjectValue.GetType();
      if (!type.Equals(value.GetType()))
        throw new ArgumentException(
          $"Create got argument of type {value.GetType().Name}, but expected type {type.Name}");

      a.ObjectValue = value;
      CreateParameter(a);
    }

    /// <summary>
    /// When the type is already stored, the existing instance is updated in place. Otherwise the
    /// passed instance itself becomes the stored one. ComputeMeta then runs in both cases.
    /// </summary>
    private void CreateParameter(Parameter value)
    {
      var t = value.GetType();
      var n = t.Name;
      var p = value;

      if (!ValidParameters.ContainsKey(t)) throw new ArgumentException($"{t.Name} is not a valid parameter for this item");

      if (Parameters.ContainsKey(n))
      {
        SetParameter(value);
      }
      else
      {
        Parameters[n] = p;
        // The event reports null as the old value because nothing was stored before.
        OnParameterChanged(new BaseParameterChangedEventArgs(p, null, p.ObjectValue));
        p.BaseParameterChanged -= Instance_BaseParameterChanged;
        p.BaseParameterChanged += Instance_BaseParameterChanged;
      }

      ComputeMeta(value);
    }

    /// <summary>
    /// Behaves like create&lt;T&gt;, building the instance through Activator rather than new T().
    /// </summary>
    private void set<T>(object value) where T : Parameter, new()
    {
      var a = (Parameter) Activator.CreateInstance(typeof(T));
      a.ObjectValue = value;
      CreateParameter(a);
    }

    public void Set<T>(double value) where T : ParameterDouble<T>, new()
    {
      set<T>(value);
    }

    public void Set<T>(int value) where T : ParameterInt<T>, new()
    {
      set<T>(value);
    }

    public void Set<T>(bool value) where T : ParameterBool<T>, new()
    {
      set<T>(value);
    }

    public void Set<T>(Guid value) where T : ParameterGuid<T>, new()
    {
      set<T>(value);
    }

    public void Set<T>(Point value) where T : ParameterPoint<T>, new()
    {
      set<T>(value);
    }

    public void Set<T>(string value) where T : ParameterString<T>, new()
    {
      set<T>(value);
    }

    /// <summary>
    /// Unlike Set(Parameter), this goes straight to SetParameter. ComputeMeta runs here only if the
    /// type was missing and CreateParameter is reached.
    /// </summary>
    public void Set<T>(object value) where T : Parameter, IListParameter, new()
    {
      var a = (Parameter) Activator.CreateInstance(typeof(T));
      var type = a.ObjectValue.GetType();

      if (!(type?.Equals(value.GetType()) ?? false))
        throw new ArgumentException($"Got argument of type {value.GetType().Name}, but expected type {type?.Name}");

      a.ObjectValue = value;
      SetParameter(a);
    }

    public void Set<T>(Enum value) where T : Parameter, IEnumParameter, new()
    {
      var a = (Parameter) Activator.CreateInstance(typeof(T));
      var type = a.ObjectValue.GetType();
      if (!type.Equals(value.GetType()))
        throw new ArgumentException(
          $"Create got argument of type {value.GetType().Name}, but expected type {type.Name}");

      a.ObjectValue = value;
      SetParameter(a);
    }

    /// <summary>
    /// For a type not yet stored, SetParameter reaches CreateParameter, which already calls
    /// ComputeMeta. The callback then runs a second time here.
    /// </summary>
    public void Set(Parameter value)
    {
      SetParameter(value);
      ComputeMeta(value);
    }

    /// <summary>
    /// The stored instance keeps its identity and only receives the new ObjectValue; the incoming
    /// instance p is not stored.
    /// </summary>
    private void SetParameter(Parameter value)
    {
      var t = value.GetType();
      var n = t.Name;
      var p = value;
      
      if (!ValidParameters.ContainsKey(t)) throw new ArgumentException($"{t.Name} is not a valid parameter for this item");

      if (Parameters.ContainsKey(n))
      {
        var a = Parameters[n];
        // Captured before overwriting so the change event can report both the old and the new
        // value.
        var oldObjectValue = a.ObjectValue;
        a.ObjectValue = p.ObjectValue;

        if (!p.Equals(a)) //only fire the changed event when the value is actually different
          OnParameterChanged(new BaseParameterChangedEventArgs(p, oldObjectValue, p.ObjectValue));

        // The handler is attached to the incoming instance p, not to the stored instance a.
        p.BaseParameterChanged -= Instance_BaseParameterChanged;
        p.BaseParameterChanged += Instance_BaseParameterChanged;
        
      }
      else
      {
        CreateParameter(value);
      }
    }

    #endregion

    #region Removers

    public void Clear<T>() where T : Parameter, new()
    {
      Clear(GetParameter<T>());
    }

    /// <summary>
    /// Removes by the runtime type name of the given instance and detaches the handler from it. No
    /// change event is raised and ComputeMeta is not run.
    /// </summary>
    public void Clear(Parameter value)
    {
      var n = value.GetType().Name;
      var p = value;

      if (Parameters.ContainsKey(n))
      {
        Parameters.Remove(n);
        p.BaseParameterChanged -= Instance_BaseParameterChanged;
      }
    }

    #endregion

    /// <summary>
    /// Meta values are recomputed before listeners hear of the change, so handlers see updated meta
    /// parameters.
    /// </summary>
    private void Instance_BaseParameterChanged(object sender, BaseParameterChangedEventArgs e)
    {
      ComputeMeta(e.Parameter);
      OnParameterChanged(e);
    }

    /// <summary>
    /// The copy shares the same ValidParameters and adds a clone of each entry through Set. If the
    /// source held all 3 valid types, the third Set makes the copy complete, so meta runs twice on
    /// that last add.
    /// </summary>
    public ParameterContainer Clone(Action computeMeta)
    {
      var pc = new ParameterContainer(ValidParameters, computeMeta);

      foreach (var p in Parameters)
      {
        pc.Set(p.Value.Clone());
      }
      return pc;
    }

    #region Dictionary

    public IEnumerator<KeyValuePair<string, Parameter>> GetEnumerator()
    {
      return Parameters.GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
      return Parameters.GetEnumerator();
    }

    public IEnumerable<Parameter> Values => Parameters.Values;

    /// <summary>
    /// Requires equal counts and identical key sets before comparing any values, so the indexer
    /// lookup below cannot miss.
    /// </summary>
    public bool IsEquivalentTo(ParameterContainer other_)
    {
      var other = other_.Parameters;
      if (Parameters.Count != other.Count) return false;
      var one = Parameters.Keys;
      var two = other.Keys;
      if (one.Except(two).Any() || two.Except(one).Any())
        return false;

      foreach (var p in Parameters)
      {
        // ItemGuid is skipped, so two items differing only in their identity still count as
        // equivalent.
        if (p.Key == typeof(ItemGuid).Name) continue;
        var o = other[p.Key];
        if (!p.Value.Equals(o))
          return false;
      }

      return true;
    }

    /// <summary>
    /// Forces a meta recomputation; it takes effect only when every valid parameter is present.
    /// </summary>
    public void Refresh()
    {
      ComputeMeta(null);
    }

    #endregion
  }
}
