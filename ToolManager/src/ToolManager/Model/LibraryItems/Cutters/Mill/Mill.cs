/*
 * Defines an abstract base for rotary milling cutters and nine internal concrete variants, each of
 * which fixes the parameters it accepts, the ones it highlights and their default values. The base
 * constructor registers TotalLength before any subclass constructor adds its own parameters, and
 * ComputeMetaParameter later fills TotalLength in from BodyLength. The geometry queries read the
 * shared Parameters collection and fall back to 0.0, and each subclass overrides only the widths
 * that differ from the base. Copying works through Clone, which builds a default instance and
 * passes the source to Absorb, and through AbsorbAsBase, which rejects any item of another type.
 * Whether a type is supported depends on the Mode setting and on per-type overrides.
 */
using System;
using System.Linq;
using ToolManager.Extensions;
using ToolManager.Model.Enums;
using ToolManager.Model.Parameters;

namespace ToolManager.Model.LibraryItems.Cutters.Mill {
    /*
     * 
     * Global class for all kind of milling tools
     * 
     */




    #region Mill
    public abstract class Mill : Cutter {
        #region Public Methods

        /// <summary>
        /// Reads the ItemGuid parameter as text, falling back to default(Guid) when it is absent,
        /// and uses it as a prefix for every key the shape generator passes to the callback. The
        /// dictionary is cleared first, so entries left over from an earlier generation are
        /// dropped. Values the callback reports under the same key overwrite one another, and the
        /// last value wins.
        /// </summary>
        public override Shapes.IShape GenerateShape() {
            var id = Parameters.Get<ItemGuid>(default(Guid)).ToString();
            ComputationDictionary.Clear();
            return Shapes.ShapeGenerator.GenerateRotaryCutterShape(this, (k, v) => {
                ComputationDictionary[id + k] = v;
            });
        }
        #endregion

        #region Properties
        public override string Name { get { return Resources.Mill; } }
        /// <summary>
        /// No subclass here overrides ShapeCode, so every mill in this hierarchy returns this fixed
        /// text.
        /// </summary>
        public override string ShapeCode { get { return "N/A"; } }
        #endregion
        #region Private Methods
        /// <summary>
        /// TotalLength is the only meta parameter handled here. It is set to the current BodyLength
        /// value, or to 0 when the item has no BodyLength parameter. Any other parameter type
        /// throws ArgumentException, so a subclass that adds more meta parameters must override
        /// this method.
        /// </summary>
        protected override void ComputeMetaParameter(Parameter param) {
            if (param is TotalLength) {
                TotalLength totalLength = (param) as TotalLength;
                totalLength.Value = Parameters.GetParameter<BodyLength>()?.Value ?? 0;
            } else
                throw new ArgumentException("Parameter type not recognized");
        }
        #endregion
        #region Public Methods
        /// <summary>
        /// Takes the largest of ShaftDiameter, FluteDiameter and ShoulderDiameter, and any missing
        /// parameter counts as 0. With the LollipopMill defaults (shaft 4, flute 4, shoulder 2) the
        /// result is 4. FaceMill, RadiusMill and TaperMill replace this with their own formulas.
        /// </summary>
        public override double GetMaxWidth() {
            var shoulderDiameter = (Parameters.GetParameter<ShoulderDiameter>()?.Value ?? 0.0);
            return Math.Max(Math.Max(Parameters.Get<ShaftDiameter> (0.0), Parameters.Get<FluteDiameter> (0.0)), shoulderDiameter);
        }

        /// <summary>
        /// The top width is the shaft diameter for every mill, because no subclass here overrides
        /// this method.
        /// </summary>
        public override double GetTopWidth() {
            return Parameters.Get<ShaftDiameter> (0.0);
        }

        /// <summary>
        /// A bottom width of 0 is the default for mills that do not override it, which here are
        /// LollipopMill and FormMill.
        /// </summary>
        public override double GetBottomWidth() {
            return 0;
        }
        #endregion
        /// <summary>
        /// The base constructor runs before each subclass constructor, so TotalLength is registered
        /// and created at 0.0 before the subclass adds its own parameters. BodyLength, FluteLength
        /// and FluteDiameter are marked as highlighted here for every mill, even a mill whose
        /// constructor never creates one of them.
        /// </summary>
        public Mill() : base() {
            ValidParameters.Add<TotalLength>();
            Parameters.Create<TotalLength> (0.0);
            HighlightedParameters.Add<BodyLength>();
            HighlightedParameters.Add<FluteLength>();
            HighlightedParameters.Add<FluteDiameter>();
        }
        /// <summary>
        /// A mill counts as supported only when the base also reports it as supported and the Mode
        /// setting is All or Milling. Subclasses combine their own conditions with this result.
        /// </summary>
        public override bool IsSupported {
            get {
                return base.IsSupported && (Properties.Settings.Default.Mode== EMode.All || Properties.Settings.Default.Mode== EMode.Milling);
            }
        }
        public override bool TypeHasBeenReplaced {
            get {
                return base.TypeHasBeenReplaced;
            }
        }
        #region Overrides
        /// <summary>
        /// Wraps this item in a MillVM and attaches the library view model that Main.Instance
        /// returns for this item's Library.
        /// </summary>
        public override ViewModel.Data.LibraryItemVM AsViewModel() {
            return new ViewModel.Data.MillVM(this) { LibraryVM = ViewModel.Main.Instance.GetLibraryVM(Library) };
        }
        #endregion
    }
    #endregion
    #region LollipopMill
    /// <summary>
    /// A mill with flute, shoulder and shaft diameters and a taper length. Its defaults give a 4 mm
    /// flute and shaft above a 2 mm shoulder.
    /// </summary>
    internal class LollipopMill : Mill, ICloneable<LollipopMill> {
        public override  string Keyword { get { return "LOLLIPOP MILL"; } }
        public override string Name { get { return Resources.LollipopMill; } }
        public LollipopMill() : base() {
            ValidParameters.Add<ShoulderLength>();
            ValidParameters.Add<TaperLength>();
            ValidParameters.Add<FluteDiameter>();
            ValidParameters.Add<ShaftDiameter>();
            ValidParameters.Add<ShoulderDiameter>();
            ValidParameters.Add<FluteLength>();
            ValidParameters.Add<BodyLength>();
            Parameters.Create<FluteDiameter>(4);
            Parameters.Create<ShaftDiameter>(4);
            Parameters.Create<BodyLength>(60);
            Parameters.Create<ShoulderLength>(10);
            Parameters.Create<FluteLength>(2);
            Parameters.Create<ShoulderDiameter>(2);
            Parameters.Create<TaperLength>(0);
        }

        #region Overrides
        /// <summary>
        /// Compensation is half the flute diameter, which is 2 with the defaults. The same formula
        /// is used by FormMill, ThreadMill, DoveMill, TaperMill, ChamferMill and BullNoseMill.
        /// </summary>
        public override double GetRadiusCompensation() {
            return Parameters.Get<FluteDiameter>(0.0) / 2.0;
        }

        /// <summary>
        /// Each read of this property constructs a new constraint provider bound to this item, so
        /// callers do not share provider state between reads.
        /// </summary>
        public override ConstraintProviderBase ConstraintProvider { get { return new Model.Validation.Mill.ConstraintProviderLollipop(this); } }
        /// <summary>
        /// The validator reads ConstraintProvider again, so it receives a provider of its own and
        /// not one that a caller obtained earlier.
        /// </summary>
        public override ParameterValidatorBase ParameterValidator { get { return new ParameterValidatorBase(this, ConstraintProvider); } }
        public override LibraryItem CloneAsBase() {
            return Clone();
        }
        /// <summary>
        /// The clone starts from the constructor defaults, and this item is then handed to Absorb.
        /// Parameters that Absorb does not carry over keep those defaults.
        /// </summary>
        public LollipopMill Clone() {
            LollipopMill c = new LollipopMill();
            c.Absorb(this);
            return c;
        }
        /// <summary>
        /// The is-check is false for null as well as for other mill types, so both throw
        /// ArgumentException before Absorb is reached.
        /// </summary>
        public override void AbsorbAsBase(LibraryItem other) {
            if (!(other is LollipopMill))
                throw new ArgumentException("Argument must be Lollipop");
            Absorb(other as LollipopMill);
        }
        public override bool IsSupported {
            get {
                return base.IsSupported;
            }
        }
        #endregion
    }
    
    #endregion
    #region FormMill
    /// <summary>
    /// A form mill with only flute and shaft diameters and body and flute lengths, so its widths
    /// come from the base formulas.
    /// </summary>
    internal class FormMill : Mill, ICloneable<FormMill> {
        public override string Keyword { get { return "FORM MILL"; } }
        public override string Name { get { return Resources.FormMill; } }
        public FormMill() : base() {
            ValidParameters.Add<FluteDiameter>();
            ValidParameters.Add<ShaftDiameter>();
            ValidParameters.Add<BodyLength>();
            ValidParameters.Add<FluteLength>();
            Parameters.Create<FluteDiameter>(10);
            Parameters.Create<ShaftDiameter>(10);
            Parameters.Create<BodyLength>(80);
            Parameters.Create<FluteLength>(20);
        }

        #region Overrides
        public override double GetRadiusCompensation() {
            return Parameters.Get<FluteDiameter>(0.0) / 2.0;
        }
        public override ConstraintProviderBase ConstraintProvider { get { return new Model.Validation.Mill.ConstraintProviderFormMill(this); } }
        public override ParameterValidatorBase ParameterValidator { get { return new ParameterValidatorBase(this, ConstraintProvider); } }
        public override LibraryItem CloneAsBase() {
            return Clone();
        }
        public FormMill Clone() {
            FormMill c = new FormMill();
            c.Absorb(this);
            return c;
        }
        public override void AbsorbAsBase(LibraryItem other) {
            if (!(other is FormMill))
                throw new ArgumentException("Argument must be FormMill");
            Absorb(other as FormMill);
        }
        /// <summary>
        /// Combining base.IsSupported with false makes this property false in every case, whatever
        /// the Mode setting is.
        /// </summary>
        public override bool IsSupported {
            get {
                return base.IsSupported && false;
            }
        }
        #endregion
    }
    #endregion
    #region FaceMill
    /// <summary>
    /// A face mill whose cutting edge is set by TipDiameter. Its defaults (tip 40, flute 50, shaft
    /// 20) make the flute section the widest part.
    /// </summary>
    internal class FaceMill : Mill, ICloneable<FaceMill> {
        public override string Keyword { get { return "FACE MILL"; } }
        public override string Name { get { return Resources.FaceMill; } }
        public FaceMill() : base() {
            ValidParameters.Add<ShoulderLength>();
            ValidParameters.Add<TipDiameter>();
            ValidParameters.Add<FluteDiameter>();
            ValidParameters.Add<ShaftDiameter>();
            ValidParameters.Add<FluteLength>();
            ValidParameters.Add<BodyLength>();
            ValidParameters.Add<CornerRadius>();
            ValidParameters.Add<TaperAngle>();
            HighlightedParameters.Add<CornerRadius>();
            Parameters.Create<TipDiameter>(40);
            Parameters.Create<FluteDiameter>(50);
            Parameters.Create<ShaftDiameter>(20);
            Parameters.Create<BodyLength>(60);
            Parameters.Create<FluteLength>(5);
            Parameters.Create<ShoulderLength>(15);
            Parameters.Create<TaperAngle>(45);
            Parameters.Create<CornerRadius>(0);
        }

        #region Overrides
        /// <summary>
        /// Compensation uses the tip diameter rather than the flute diameter, which gives 20 with
        /// the defaults.
        /// </summary>
        public override double GetRadiusCompensation() {
            return Parameters.Get<TipDiameter>(0.0) / 2.0;
        }
        public override ConstraintProviderBase ConstraintProvider { get { return new Model.Validation.Mill.ConstraintProviderFaceMill(this); } }
        public override ParameterValidatorBase ParameterValidator { get { return new ParameterValidatorBase(this, ConstraintProvider); } }
        public override LibraryItem CloneAsBase() {
            return Clone();
        }
        public FaceMill Clone() {
            FaceMill c = new FaceMill();
            c.Absorb(this);
            return c;
        }
        public override void AbsorbAsBase(LibraryItem other) {
            if (!(other is FaceMill))
                throw new ArgumentException("Argument must be FaceMill");
            Absorb(other as FaceMill);
        }
        /// <summary>
        /// The bottom width is the tip diameter, which is 40 with the defaults.
        /// </summary>
        public override double GetBottomWidth() {
            return Parameters.Get<TipDiameter>(0.0);
        }
        /// <summary>
        /// FluteDiameter is halved and then doubled, so the comparison is simply between shaft and
        /// flute diameters. The defaults give Math.Max(20, 50) = 50. ShoulderDiameter is not
        /// considered here, unlike in the base formula.
        /// </summary>
        public override double GetMaxWidth() {
            var fluteDiameter =  (Parameters.Get<FluteDiameter>(0.0) / 2.0);
            return Math.Max(Parameters.Get<ShaftDiameter>(0.0), fluteDiameter * 2);
        }
        public override bool IsSupported {
            get {
                return base.IsSupported;
            }
        }
        #endregion
    }
    #endregion
    #region RadiusMill
    /// <summary>
    /// A radius mill whose bottom is set by TipDiameter and whose corner is rounded by
    /// CornerRadius. Both parameters are highlighted.
    /// </summary>
    internal class RadiusMill : Mill, ICloneable<RadiusMill> {
        public override string Keyword { get { return "RADIUS MILL"; } }
        public override string Name { get { return Resources.RadiusMill; } }
        public RadiusMill() : base() {
            ValidParameters.Add<ShoulderLength>();
            ValidParameters.Add<TipDiameter>();
            ValidParameters.Add<ShaftDiameter>();
            ValidParameters.Add<FluteLength>();
            ValidParameters.Add<BodyLength>();
            ValidParameters.Add<CornerRadius>();
            HighlightedParameters.Add<CornerRadius>();
            HighlightedParameters.Add<TipDiameter>();
            Parameters.Create<ShaftDiameter>(10);
            Parameters.Create<BodyLength>(60);
            Parameters.Create<FluteLength>(15);
            Parameters.Create<ShoulderLength>(25);
            Parameters.Create<TipDiameter>(10);
            Parameters.Create<CornerRadius>(3);
        }
        #region Overrides
        /// <summary>
        /// Compensation is half the tip diameter, which is 5 with the defaults.
        /// </summary>
        public override double GetRadiusCompensation() {
            return Parameters.Get<TipDiameter>(0.0) / 2.0;
        }
        public override ConstraintProviderBase ConstraintProvider { get{ return new Model.Validation.Mill.ConstraintProviderRadiusMill(this); } }
        public override ParameterValidatorBase ParameterValidator { get { return new ParameterValidatorBase(this, ConstraintProvider); } }
        public override LibraryItem CloneAsBase() {
            return Clone();
        }
        public RadiusMill Clone() {
            RadiusMill c = new RadiusMill();
            c.Absorb(this);
            return c;
        }
        public override void AbsorbAsBase(LibraryItem other) {
            if (!(other is RadiusMill))
                throw new ArgumentException("Argument must be RadiusMill");
            Absorb(other as RadiusMill);
        }
        /// <summary>
        /// The corner radius adds to each side of the tip, so twice CornerRadius is added to
        /// TipDiameter before the comparison with the shaft. The defaults give Math.Max(10, 10 + 3
        /// × 2) = 16.
        /// </summary>
        public override double GetMaxWidth() {
            return Math.Max(Parameters.Get<ShaftDiameter>(0.0), (Parameters.Get<TipDiameter>(0.0) + Parameters.Get<CornerRadius>(0.0)*2.0));
        }
        /// <summary>
        /// The bottom width is the tip diameter alone and does not include the corner radius, so it
        /// is 10 with the defaults.
        /// </summary>
        public override double GetBottomWidth() {
            return Parameters.Get<TipDiameter>(0.0);
        }
        public override bool IsSupported {
            get {
                return base.IsSupported;
            }
        }
        #endregion
    }
    #endregion
    #region ThreadMill
    /// <summary>
    /// A thread mill that carries ThreadPitch and NumberOfThreadTeeth next to the usual diameters
    /// and lengths.
    /// </summary>
    internal class ThreadMill : Mill, ICloneable<ThreadMill> {
        public override string Keyword { get { return "THREAD MILL"; } }
        public override string Name { get { return Resources.ThreadMill; } }
        public ThreadMill() : base() {
            ValidParameters.Add<ShoulderLength>();
            ValidParameters.Add<TaperLength>();
            ValidParameters.Add<ThreadPitch>();
            ValidParameters.Add<FluteDiameter>();
            ValidParameters.Add<ShoulderDiameter>();
            ValidParameters.Add<ShaftDiameter>();
            ValidParameters.Add<BodyLength>();
            ValidParameters.Add<NumberOfThreadTeeth>();
            ValidParameters.Add<FluteLength>();
            Parameters.Create<FluteDiameter>(4);
            Parameters.Create<ShoulderDiameter>(4);
            Parameters.Create<ShaftDiameter>(4);
            Parameters.Create<BodyLength>(60);
            Parameters.Create<ShoulderLength>(4);
            Parameters.Create<NumberOfThreadTeeth>(10);
            Parameters.Create<ThreadPitch>(.2);
            Parameters.Create<TaperLength>(0);
            Parameters.Create<FluteLength>(2);
        }
        #region Overrides
        /// <summary>
        /// Compensation is half the flute diameter, which is 2 with the defaults.
        /// </summary>
        public override double GetRadiusCompensation() {
            return Parameters.Get<FluteDiameter>(0.0) / 2.0;
        }
        public override ConstraintProviderBase ConstraintProvider { get { return new Model.Validation.Mill.ConstraintProviderThreadMill(this); } }
        public override ParameterValidatorBase ParameterValidator { get { return new ParameterValidatorBase(this, ConstraintProvider); } }
        public override LibraryItem CloneAsBase() {
            return Clone();
        }
        public ThreadMill Clone() {
            ThreadMill c = new ThreadMill();
            c.Absorb(this);
            return c;
        }
        public override void AbsorbAsBase(LibraryItem other) {
            if (!(other is ThreadMill))
                throw new ArgumentException("Argument must be TapMill");
            Absorb(other as ThreadMill);
        }
        public override double GetBottomWidth() {
            // th is half the pitch divided by Math.Tan of 30.0.ToRad(). The bottom width is the
            // flute diameter minus twice th. With the defaults, th is 0.1 divided by that tangent,
            // and the result is 4 minus twice th. A pitch of 0 leaves the full flute diameter.
            double th = Parameters.Get<ThreadPitch>(0.0) / 2.0 / Math.Tan(30.0.ToRad());
            return Parameters.Get<FluteDiameter>(0.0) - 2 * th;
        }
        public override bool IsSupported {
            get {
                return base.IsSupported;
            }
        }
        #endregion
    }
    #endregion
    #region DoveMill
    /// <summary>
    /// A dovetail-style mill with a TaperAngle and a highlighted CornerRadius. Its defaults are a
    /// 14 mm flute on a 4 mm shaft.
    /// </summary>
    internal class DoveMill : Mill, ICloneable<DoveMill> {
        public override string Keyword { get { return "DOVE MILL"; } }
        public override string Name { get { return Resources.DoveMill; } }
        public DoveMill() : base() {
            ValidParameters.Add<ShoulderLength>();
            ValidParameters.Add<FluteDiameter>();
            ValidParameters.Add<ShaftDiameter>();
            ValidParameters.Add<FluteLength>();
            ValidParameters.Add<BodyLength>();
            ValidParameters.Add<CornerRadius>();
            ValidParameters.Add<TaperAngle>();
            HighlightedParameters.Add<CornerRadius>();
            Parameters.Create<ShaftDiameter>(4);
            Parameters.Create<BodyLength>(60);
            Parameters.Create<ShoulderLength>(15);
            Parameters.Create<TaperAngle>(45);
            Parameters.Create<FluteLength>(5);
            Parameters.Create<FluteDiameter>(14);
            Parameters.Create<CornerRadius>(0);
        }
        #region Overrides
        /// <summary>
        /// Compensation is half the flute diameter, which is 7 with the defaults.
        /// </summary>
        public override double GetRadiusCompensation() {
            return Parameters.Get<FluteDiameter>(0.0) / 2.0;
        }
        public override ConstraintProviderBase ConstraintProvider { get { return new Model.Validation.Mill.ConstraintProviderDoveMill(this); } }
        public override ParameterValidatorBase ParameterValidator { get { return new ParameterValidatorBase(this, ConstraintProvider); } }
        public override LibraryItem CloneAsBase() {
            return Clone();
        }
        public DoveMill Clone() {
            DoveMill c = new DoveMill();
            c.Absorb(this);
            return c;
        }
        public override void AbsorbAsBase(LibraryItem other) {
            if (!(other is DoveMill))
                throw new ArgumentException("Argument must be DoveMill");
            Absorb(other as DoveMill);
        }
        /// <summary>
        /// The corner radius is subtracted once from the flute diameter. That gives 14 − 0 = 14
        /// with the defaults, and 12 with a CornerRadius of 2.
        /// </summary>
        public override double GetBottomWidth() {
            return Parameters.Get<FluteDiameter>(0.0) - Parameters.Get<CornerRadius>(0.0);
        }
        public override bool IsSupported {
            get {
                return base.IsSupported;
            }
        }
        #endregion
    }
    #endregion
    #region TaperMill
    /// <summary>
    /// A taper mill whose widest point depends on TaperAngle and ShoulderLength. The defaults are a
    /// 10 mm flute, a 10 mm shaft, a TaperAngle of 10 and a ShoulderLength of 20.
    /// </summary>
    internal class TaperMill : Mill, ICloneable<TaperMill> {
        public override string Keyword { get { return "TAPER MILL"; } }
        public override string Name { get { return Resources.TaperMill; } }
        public TaperMill() : base() {
            ValidParameters.Add<ShoulderLength>();
            ValidParameters.Add<FluteDiameter>();
            ValidParameters.Add<ShaftDiameter>();
            ValidParameters.Add<FluteLength>();
            ValidParameters.Add<BodyLength>();
            ValidParameters.Add<CornerRadius>();
            ValidParameters.Add<TaperAngle>();
            HighlightedParameters.Add<CornerRadius>();
            Parameters.Create<FluteDiameter>(10);
            Parameters.Create<ShaftDiameter>(10);
            Parameters.Create<BodyLength>(60);
            Parameters.Create<FluteLength>(20);
            Parameters.Create<ShoulderLength>(20);
            Parameters.Create<TaperAngle>(10);
            Parameters.Create<CornerRadius>(0);
        }
        #region Overrides
        public override double GetRadiusCompensation() {
            return Parameters.Get<FluteDiameter>(0.0) / 2.0;
        }
        public override ConstraintProviderBase ConstraintProvider { get { return new Model.Validation.Mill.ConstraintProviderTaperMill(this); } }
        public override ParameterValidatorBase ParameterValidator { get { return new ParameterValidatorBase(this, ConstraintProvider); } }
        public override LibraryItem CloneAsBase() {
            return Clone();
        }
        public TaperMill Clone() {
            TaperMill c = new TaperMill();
            c.Absorb(this);
            return c;
        }
        public override void AbsorbAsBase(LibraryItem other) {
            if (!(other is TaperMill))
                throw new ArgumentException("Argument must be TaperMill");
            Absorb(other as TaperMill);
        }
        /// <summary>
        /// Widens the flute radius by Math.Tan of the ToRad-converted TaperAngle multiplied by
        /// ShoulderLength, then doubles it. The variable named fluteRadius therefore holds a full
        /// width that can be compared with ShaftDiameter. When ShoulderLength is 0, the result is
        /// simply the larger of the flute and shaft diameters.
        /// </summary>
        public override double GetMaxWidth() {
            var fluteRadius = (Parameters.Get<FluteDiameter>(0.0) / 2.0 + System.Math.Tan(Parameters.Get<TaperAngle>(0.0).ToRad()) * Parameters.Get<ShoulderLength>(0.0)) * 2;
            return Math.Max(fluteRadius, Parameters.Get<ShaftDiameter>(0.0));
        }
        public override double GetBottomWidth() {
            // The angle passed on is 90 plus TaperAngle, converted with ToRad, and half of it goes
            // to Math.Tan in the next step.
            double angle = (90 + Parameters.Get<TaperAngle>(0.0)).ToRad();
            // overlength is the corner radius divided by the tangent of the half angle. With the
            // default CornerRadius of 0 it is 0, so the bottom width equals the flute diameter of
            // 10.
            double overlength = Parameters.Get<CornerRadius>(0.0) / System.Math.Tan(angle / 2);
            return Parameters.Get<FluteDiameter>(0.0) - overlength;
        }
        public override bool IsSupported {
            get {
                return base.IsSupported;
            }
        }
        #endregion
    }
    #endregion
    #region ChamferMill
    /// <summary>
    /// A chamfer mill whose point is set by TipDiameter and TaperAngle. The ChamferType enum
    /// parameter defaults to SingleAngled.
    /// </summary>
    internal class ChamferMill : Mill, ICloneable<ChamferMill> {
        public override string Keyword { get { return "CHAMFER MILL"; } }
        public override string Name { get { return Resources.ChamferMill; } }
        public ChamferMill() : base() {
            ValidParameters.Add<ShoulderLength>();
            ValidParameters.Add<FluteDiameter>();
            ValidParameters.Add<TipDiameter>();
            ValidParameters.Add<ShaftDiameter>();
            ValidParameters.Add<FluteLength>();
            ValidParameters.Add<BodyLength>();
            ValidParameters.Add<TaperAngle>();
            ValidParameters.Add<ChamferType>();
            HighlightedParameters.Add<TipDiameter>();
            Parameters.Create<FluteDiameter>(4);
            Parameters.Create<ShaftDiameter>(4);
            Parameters.Create<BodyLength>(60);
            Parameters.Create<FluteLength>(20);
            Parameters.Create<ShoulderLength>(40);
            Parameters.Create<TipDiameter>(2);
            Parameters.Create<TaperAngle>(45);
            Parameters.Create<ChamferType>(ParameterEnums.EChamferType.SingleAngled);
        }
        #region Overrides
        /// <summary>
        /// Compensation is taken from the flute diameter, not from the tip, which gives 2 with the
        /// defaults.
        /// </summary>
        public override double GetRadiusCompensation() {
            return Parameters.Get<FluteDiameter>(0.0) / 2.0;
        }
        public override ConstraintProviderBase ConstraintProvider { get{ return new Model.Validation.Mill.ConstraintProviderChamferMill(this); } }
        public override ParameterValidatorBase ParameterValidator { get { return new ParameterValidatorBase(this, ConstraintProvider); } }
        public override LibraryItem CloneAsBase() {
            return Clone();
        }
        public ChamferMill Clone() {
            ChamferMill c = new ChamferMill();
            c.Absorb(this);
            return c;
        }
        public override void AbsorbAsBase(LibraryItem other) {
            if (!(other is ChamferMill))
                throw new ArgumentException("Argument must be ChamferMill");
            Absorb(other as ChamferMill);
        }
        /// <summary>
        /// The bottom width is the tip diameter, which is 2 with the defaults.
        /// </summary>
        public override double GetBottomWidth() {
            return Parameters.Get<TipDiameter>(0.0);
        }
        public override bool IsSupported {
            get {
                return base.IsSupported;
            }
        }
        #endregion
    }    
    #endregion
    #region BullNoseMill
    /// <summary>
    /// A bull-nose end mill with a corner radius and an optional shoulder diameter. It is
    /// identified by the keyword END MILL BULL rather than one ending in its own type name.
    /// </summary>
    internal class BullNoseMill : Mill, ICloneable<BullNoseMill> {
        public override string Keyword { get { return "END MILL BULL"; } }
        public override string Name { get { return Resources.BullNoseMill; } }
        public BullNoseMill() : base() {
            ValidParameters.Add<ShoulderLength>();
            ValidParameters.Add<TaperLength>();
            ValidParameters.Add<FluteDiameter>();
            ValidParameters.Add<ShaftDiameter>();
            ValidParameters.Add<FluteLength>();
            ValidParameters.Add<BodyLength>();
            ValidParameters.Add<CornerRadius>();
            ValidParameters.Add<ShoulderDiameter>();
            HighlightedParameters.Add<CornerRadius>();
            Parameters.Create<FluteDiameter>(4);
            Parameters.Create<ShaftDiameter>(4);
            Parameters.Create<BodyLength>(60);
            Parameters.Create<FluteLength>(20);
            Parameters.Create<ShoulderLength>(40);
            Parameters.Create<CornerRadius>(1);
            Parameters.Create<TaperLength>(0);
            Parameters.Create<ShoulderDiameter>(4);
        }
        #region Overrides
        public override double GetRadiusCompensation() {
            return Parameters.Get<FluteDiameter>(0.0) / 2.0;
        }
        public override ConstraintProviderBase ConstraintProvider { get{ return new Model.Validation.Mill.ConstraintProviderBullNoseMill(this); } }
        public override ParameterValidatorBase ParameterValidator { get{ return new ParameterValidatorBase(this, ConstraintProvider); } }
        public override LibraryItem CloneAsBase() {
            return Clone();
        }
        public override void AbsorbAsBase(LibraryItem other) {
            if (!(other is BullNoseMill))
                throw new ArgumentException("Argument must be BullNoseMill");
            Absorb(other as BullNoseMill);
        }
        public BullNoseMill Clone() {
            BullNoseMill c = new BullNoseMill();
            c.Absorb(this);
            return c;
        }
        /// <summary>
        /// The corner radius is subtracted once from the flute diameter, which gives 4 − 1 = 3 with
        /// the defaults. The same formula is used by DoveMill.
        /// </summary>
        public override double GetBottomWidth() {
            return Parameters.Get<FluteDiameter>(0.0) - Parameters.Get<CornerRadius>(0.0);
        }
        public override bool IsSupported {
            get {
                return base.IsSupported;
            }
        }
        /// <summary>
        /// Combining the base value with true makes this property true in every case, so code that
        /// checks it always treats this type as replaced.
        /// </summary>
        public override bool TypeHasBeenReplaced {
            get {
                return base.TypeHasBeenReplaced || true;
            }
        }
        #endregion
    }
    #endregion
}
