/*
 * Defines constraint providers for several external turning holder shapes, each overriding a Visit
 * method per parameter type and yielding IConstraint objects lazily. The abstract T-holder class
 * fixes shank width and length rules that its slanted and standard subclasses inherit, while the
 * V, X and Z providers derive from ConstraintProviderBase directly. Most rules compare a parameter
 * with another parameter read through Parameters.Get, or with a value from
 * ComputationDictionary.Invoke. Every Visit is an iterator, so those lookups run only when
 * enumeration reaches them, and they use the values current at that moment.
 */
using System.Collections.Generic;
using ToolManager.Helpers;
using ToolManager.Model.Enums;
using ToolManager.Model.Enums.ParameterEnums;
using ToolManager.Model.LibraryItems;
using ToolManager.Model.Parameters;

namespace ToolManager.Model.Validation.Holder
{
    /// <summary>
    /// Abstract, so only the slanted and standard subclasses are instantiated, and both inherit
    /// these shank rules unchanged.
    /// </summary>
    abstract class ConstraintProviderExternalTurningTHolder : ConstraintProviderBase
    {
        public ConstraintProviderExternalTurningTHolder(Component component)
            : base(component)
        { }

        public override IEnumerable<IConstraint> Visit(ShankWidth parameter)
        {
            yield return GreaterZero(parameter);
            yield return LessThanHugeValue(parameter);
        }

        public override IEnumerable<IConstraint> Visit(ShankLength parameter)
        {
            yield return GreaterZero(parameter);
            yield return LessThanHugeValue(parameter);
        }
    }

    class ConstraintProviderExternalTurningTHolderSlanted : ConstraintProviderExternalTurningTHolder
    {
        public ConstraintProviderExternalTurningTHolderSlanted(Component component)
            : base(component)
        { }

        /// <summary>
        /// Head length must be positive and bounded. It must also reach the upper and back triangle
        /// heights added together, and separately the front triangle height; for example, upper 6
        /// and back 4 require at least 10.
        /// </summary>
        public override IEnumerable<IConstraint> Visit(HeadLength parameter)
        {
            yield return LessThanHugeValue(parameter);
            yield return GreaterZero(parameter);

            // These heights come from named computations rather than parameters, and they are
            // evaluated only once enumeration has passed the first two constraints.
            var heightOfUpperTriangle = ComputationDictionary.Invoke("HeightOfUpperTriangle");
            var heightOfFrontTriangle = ComputationDictionary.Invoke("HeightOfFrontTriangle");

            var heightOfBackTriangle = ComputationDictionary.Invoke("HeightOfBackTriangle");

            yield return new Constraint(EComparer.GreaterThanOrEqualTo, heightOfUpperTriangle + heightOfBackTriangle,
                               Resources.HeightOfTopTriangles, parameter);

            yield return new Constraint(EComparer.GreaterThanOrEqualTo, heightOfFrontTriangle,
                              Resources.HeightOfHeadTriangle, parameter);
        }

        /// <summary>
        /// Upper head width must be positive and bounded, and it may not exceed the functional
        /// width; for example, a functional width of 20 allows at most 20.
        /// </summary>
        public override IEnumerable<IConstraint> Visit(UpperHeadWidth parameter)
        {
            yield return LessThanHugeValue(parameter);
            yield return GreaterZero(parameter);

            var functionalWidth =
                Parameters.Get<FunctionalWidth>();

            yield return new Constraint(EComparer.LessThanOrEqualTo, functionalWidth, Resources.FunctionalWidth, parameter);
        }
        public override IEnumerable<IConstraint> Visit(FunctionalWidth parameter)
        {
            yield return GreaterZero(parameter);
            yield return LessThanHugeValue(parameter);

            var shankWidth =
                Parameters.Get<ShankWidth>();

            // Functional width must be at least the shank width, on top of the positive and
            // huge-value checks.
            yield return new Constraint(EComparer.GreaterThanOrEqualTo, shankWidth, Resources.ShankWidth, parameter);

        }
    }

    /// <summary>
    /// Standard T-holder rules: functional width stays within head width, head width reaches at
    /// least shank width, and head length has two trigonometric minimums.
    /// </summary>
    class ConstraintProviderExternalTurningTHolderStandard : ConstraintProviderExternalTurningTHolder
    {
        public ConstraintProviderExternalTurningTHolderStandard(Component component)
            : base(component)
        { }

        /// <summary>
        /// All lookups and both minimums are computed before the first yield, so they run on the
        /// enumerator's first MoveNext. The method yields exactly three constraints and has no
        /// huge-value bound.
        /// </summary>
        public override IEnumerable<IConstraint> Visit(HeadLength parameter)
        {

            var headWidth =
                Parameters.Get<HeadWidth>();

            var functionalWidth = Parameters.Get<FunctionalWidth>();

            // Dividing the width difference by tan(30°)≈0.577 gives the front triangle height;
            // head width 25 and functional width 20 give 5/0.577≈8.66. A head narrower than the
            // functional width gives a negative height.
            var HeightOfHeadFrontTriangle = (headWidth - functionalWidth) / System.Math.Tan(System.Math.PI / 6);

            var shankWidth =
               Parameters.Get<ShankWidth>();

            // tan(60°)≈1.732 times (functional width minus shank width); functional width 20 and
            // shank width 16 give about 6.93, and a functional width below the shank width gives a
            // negative minimum.
            var MinHeadLength = ((System.Math.Tan((System.Math.PI / 3)) * functionalWidth) - (System.Math.Tan((System.Math.PI / 3)) * shankWidth));

            // The context receives the item's unit system parameter through a lambda and is used
            // only to find the display unit for this parameter's measurement.
            ItemEditorContext context = new ItemEditorContext(() => Parameters.Get<ItemUnitSystem>(EUnitSystem.Metric));

            var currentUnit = context.GetInterfaceUnit(parameter.Measurement);


            yield return GreaterZero(parameter);

            yield return new Constraint(EComparer.GreaterThanOrEqualTo, HeightOfHeadFrontTriangle, Resources.HeightToTopFromCuttingSide, parameter);

            // The comparison value stays in internal units, while the label is that same minimum
            // converted from the internal unit to the display unit and turned into text.
            yield return new Constraint(EComparer.GreaterThanOrEqualTo, MinHeadLength, Helpers.UnitConverter.Convert(MinHeadLength, Helpers.UnitHelper.GetInternalUnit(parameter.Measurement), currentUnit).ToString(), parameter);

        }

        /// <summary>
        /// Functional width must be positive and no larger than the head width.
        /// </summary>
        public override IEnumerable<IConstraint> Visit(FunctionalWidth parameter)
        {
            yield return GreaterZero(parameter);

            var headWidth =
                Parameters.Get<HeadWidth>();

            yield return new Constraint(EComparer.LessThanOrEqualTo, headWidth, Resources.HeadWidth, parameter);
        }

        /// <summary>
        /// Head width only has to reach the shank width; this provider gives it no positive or
        /// huge-value check.
        /// </summary>
        public override IEnumerable<IConstraint> Visit(HeadWidth parameter)
        {
            var shankWidth =
                Parameters.Get<ShankWidth>();

            yield return new Constraint(EComparer.GreaterThanOrEqualTo, shankWidth, Resources.ShankWidth, parameter);
        }
    }

    /// <summary>
    /// V-holder rules built directly on ConstraintProviderBase, so the shank checks are repeated
    /// here.
    /// </summary>
    class ConstraintProviderExternalTurningVHolder : ConstraintProviderBase
    {
        public ConstraintProviderExternalTurningVHolder(Component component)
            : base(component)
        { }

        public override IEnumerable<IConstraint> Visit(HeadLength parameter)
        {
            var shankWidth =
                Parameters.Get<ShankWidth>();
            var functionalWidth =
                Parameters.Get<FunctionalWidth>();

            var heightOfBackTriangle = ComputationDictionary.Invoke("HeightOfHeadBackTriangle");
            var heightOfFrontTriangle = ComputationDictionary.Invoke("HeightOfHeadFrontTriangle");

            // Only the larger triangle height becomes the bound; front 3 and back 5 require a head
            // length of at least 5.
            double highestTriangle = System.Math.Max(heightOfFrontTriangle, heightOfBackTriangle);

            yield return GreaterZero(parameter);
            yield return new Constraint(EComparer.GreaterThanOrEqualTo, highestTriangle, Resources.HeightOfHeadTriangle, parameter);
            yield return LessThanHugeValue(parameter);
        }

        /// <summary>
        /// Functional width must be positive and at most the shank width.
        /// </summary>
        public override IEnumerable<IConstraint> Visit(FunctionalWidth parameter)
        {
            var shankWidth =
                Parameters.Get<ShankWidth>();

            yield return GreaterZero(parameter);
            yield return new Constraint(EComparer.LessThanOrEqualTo, shankWidth, Resources.ShankWidth, parameter);
        }

        public override IEnumerable<IConstraint> Visit(ShankWidth parameter)
        {
            yield return GreaterZero(parameter);
            yield return LessThanHugeValue(parameter);
        }

        public override IEnumerable<IConstraint> Visit(ShankLength parameter)
        {
            yield return GreaterZero(parameter);
            yield return LessThanHugeValue(parameter);
        }
    }

    /// <summary>
    /// X-holder rules: head length is checked against each triangle height separately, functional
    /// width must not exceed head width, and head width must reach at least shank width.
    /// </summary>
    class ConstraintProviderExternalTurningXHolder : ConstraintProviderBase
    {
        public ConstraintProviderExternalTurningXHolder(Component component)
            : base(component)
        { }

        public override IEnumerable<IConstraint> Visit(HeadLength parameter)
        {
            yield return LessThanHugeValue(parameter);

            yield return GreaterZero(parameter);

            var heightOfFrontTriangle = ComputationDictionary.Invoke("HeightOfHeadFrontTriangle");

            var heightOfBackTriangle = ComputationDictionary.Invoke("HeightOfHeadBackTriangle");

            // Two constraints with the same label, one per triangle height; with front 3 and back
            // 5 the effective minimum is 5.
            yield return new Constraint(EComparer.GreaterThanOrEqualTo, heightOfFrontTriangle,
                                           Resources.HeightOfHeadTriangle, parameter);
            yield return new Constraint(EComparer.GreaterThanOrEqualTo, heightOfBackTriangle,
                                          Resources.HeightOfHeadTriangle, parameter);


        }

        /// <summary>
        /// The huge-value check comes before the head width lookup; functional width must be
        /// positive and at most the head width.
        /// </summary>
        public override IEnumerable<IConstraint> Visit(FunctionalWidth parameter)
        {

            yield return LessThanHugeValue(parameter);

            var headWidth =
                Parameters.Get<HeadWidth>();

            yield return GreaterZero(parameter);
            yield return new Constraint(EComparer.LessThanOrEqualTo, headWidth, Resources.HeadWidth, parameter);
        }

        public override IEnumerable<IConstraint> Visit(ShankWidth parameter)
        {
            yield return LessThanHugeValue(parameter);
            yield return GreaterZero(parameter);

        }

        public override IEnumerable<IConstraint> Visit(ShankLength parameter)
        {
            yield return GreaterZero(parameter);
            yield return LessThanHugeValue(parameter);
        }

        public override IEnumerable<IConstraint> Visit(HeadWidth parameter)
        {
            yield return LessThanHugeValue(parameter);
            yield return GreaterZero(parameter);

            var shankWidth =
                Parameters.Get<ShankWidth>();

            yield return new Constraint(EComparer.GreaterThanOrEqualTo, shankWidth, Resources.ShankWidth, parameter);

        }
    }


    /// <summary>
    /// Z-holder rules, like the X holder except that head length uses twice the front triangle
    /// height and functional width is bounded below by head width.
    /// </summary>
    class ConstraintProviderExternalTurningZHolder : ConstraintProviderBase
    {
        public ConstraintProviderExternalTurningZHolder(Component component)
            : base(component)
        { }

        public override IEnumerable<IConstraint> Visit(HeadLength parameter)
        {
            yield return LessThanHugeValue(parameter);
            yield return GreaterZero(parameter);

            var heightOfFrontTriangle = ComputationDictionary.Invoke("HeightOfHeadFrontTriangle");

            // A front triangle height of 4 requires a head length of at least 8.
            yield return new Constraint(EComparer.GreaterThanOrEqualTo, 2 * heightOfFrontTriangle,
                                           Resources.HeightOfHeadTriangle, parameter);

        }

        public override IEnumerable<IConstraint> Visit(FunctionalWidth parameter)
        {

            yield return LessThanHugeValue(parameter);
            yield return GreaterZero(parameter);

            var headWidth =
                Parameters.Get<HeadWidth>();

            // Here functional width must be at least the head width, the opposite direction of the
            // X holder's comparison.
            yield return new Constraint(EComparer.GreaterThanOrEqualTo, headWidth, Resources.HeadWidth, parameter);

        }

        public override IEnumerable<IConstraint> Visit(ShankWidth parameter)
        {
            yield return LessThanHugeValue(parameter);
            yield return GreaterZero(parameter);

        }

        public override IEnumerable<IConstraint> Visit(ShankLength parameter)
        {
            yield return GreaterZero(parameter);
            yield return LessThanHugeValue(parameter);
        }

        /// <summary>
        /// Head width must be positive, bounded, and at least the shank width.
        /// </summary>
        public override IEnumerable<IConstraint> Visit(HeadWidth parameter)
        {

            yield return LessThanHugeValue(parameter);
            yield return GreaterZero(parameter);

            var shankWidth =
               Parameters.Get<ShankWidth>();

            yield return new Constraint(EComparer.GreaterThanOrEqualTo, shankWidth, Resources.ShankWidth, parameter);
        }
    }
}
