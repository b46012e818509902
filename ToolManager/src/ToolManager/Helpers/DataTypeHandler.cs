/*
 * Classifies library items by their CLR type and runs caller-supplied delegates chosen by that
 * classification. During type initialization it scans the assembly that defines LibraryItem and
 * instantiates each LibraryItem-derived type through LibraryItem.GenerateFromType. It keeps the
 * supported instances in SupportedAssemblyTypes, which the GetSupported...Types methods read,
 * filter and sort by name. BaseTypeBasedInvoke walks from specific families to broad bases by
 * inheritance, while SubTypeBasedInvoke matches one exact concrete type, and both fall back to a
 * default delegate. The remaining members map items to base types, display names and ordering
 * keys, resolve type names through a lazily built index, and move view-model selections between
 * the library tabs 0 (assemblies), 1 (cutters) and 2 (holders) and a panel.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using ToolManager.Helpers;
using ToolManager.Model;
using ToolManager.Model.LibraryItems;
using ToolManager.Model.LibraryItems.Cutters;
using ToolManager.Model.LibraryItems.Cutters.Drill;
using ToolManager.Model.LibraryItems.Cutters.Mill;
using ToolManager.Model.LibraryItems.Cutters.Probe;
using ToolManager.Model.LibraryItems.Cutters.ThreadingInserts;
using ToolManager.Model.LibraryItems.Holders;
using ToolManager.Model.LibraryItems.Holders.BoringBars;
using ToolManager.Model.LibraryItems.Holders.DrillLatheHolders;
using ToolManager.Model.LibraryItems.Holders.ExternalTurningHolders;
using ToolManager.Model.LibraryItems.Holders.GroovingHolders;
using ToolManager.Model.LibraryItems.Holders.PartingHolders;
using ToolManager.Model.LibraryItems.Holders.ThreadingHolders;
using ToolManager.Model.Parameters;
using ToolManager.Properties;
using ToolManager.ViewModel.Data;
using ToolManager.ViewModel.Panel;
using GroovingInserts = ToolManager.Model.LibraryItems.Cutters.GroovingInserts;
using PartingInserts = ToolManager.Model.LibraryItems.Cutters.PartingInserts;
using TurningInsert = ToolManager.Model.LibraryItems.Cutters.TurningInsert;

namespace ToolManager.Helpers
{
    /// <summary>
    /// Static helper whose two public static fields are filled once, before either is first read.
    /// An exception thrown during that initialization surfaces as TypeInitializationException and
    /// leaves the whole class unusable for the rest of the process.
    /// </summary>
    public static class DataTypeHandler
    {
        /// <summary>
        /// Lazily built by EnsureTypeIndex and keyed by simple type name, without namespace. It
        /// stays null until GetLibraryItemType is first called.
        /// </summary>
        private static Dictionary<string, Type> ItemTypesIndex = null;

        /// <summary>
        /// Every type in the assembly that declares LibraryItem, read once. It must stay declared
        /// above SupportedAssemblyTypes: static field initializers run in textual order and
        /// GetSupportedAssemblyTypes reads this field, so swapping the two declarations would make
        /// that call see null and throw.
        /// </summary>
        public static readonly Type[] AssemblyTypes = typeof(LibraryItem).Assembly.GetTypes();

        /// <summary>
        /// Holds one sample instance per supported LibraryItem type, not Type objects, and the
        /// GetSupported...Types methods read t.GetType().Name from these instances. The field is
        /// readonly, so the array reference is fixed, but its elements could still be overwritten
        /// through it.
        /// </summary>
        public static readonly LibraryItem[] SupportedAssemblyTypes = GetSupportedAssemblyTypes();

        /// <summary>
        /// Over-allocates to the number of candidate types, fills a dense prefix with the instances
        /// that pass both checks, then shrinks the array to exactly that prefix.
        /// </summary>
        private static LibraryItem[] GetSupportedAssemblyTypes()
        {
            // IsAssignableFrom also keeps LibraryItem itself and any intermediate or abstract
            // subclasses. Such types are not excluded here; only the null and IsSupported checks
            // below decide whether they end up in the result.
            var types = AssemblyTypes.Where(t => typeof(LibraryItem).IsAssignableFrom(t)).ToArray();

            // Worst-case size, with one slot per candidate type, so the loop never needs to grow
            // the array.
            var items = new LibraryItem[types.Count()];

            // Write cursor: it counts kept items and is also the index of the next free slot, so
            // kept items stay contiguous even when rejected candidates lie between them.
            int importInc = 0;
            for (int i = 0; i < types.Count(); i++)
            {
                // A null return from GenerateFromType is skipped rather than stored, so a type it
                // cannot build simply drops out of the supported list.
                var element = LibraryItem.GenerateFromType(types[i]);
                if (element != null && element.IsSupported)
                    items[importInc++] = element;
            }
            // Trims the unused tail. Example: 30 candidate types of which 22 yield a supported
            // instance leave importInc at 22, so the array shrinks from length 30 to 22 with no
            // null gaps. With no supported type at all the result is an empty array, not null.
            Array.Resize(ref items, importInc);

            return items;
        }


        /// <summary>
        /// Builds a new holder suited to the given cutter by dispatching on its family through
        /// BaseTypeBasedInvoke, with true as an input that no handler reads. Mill, drill and probe
        /// cutters get a preset milling holder. Turning, threading, parting and grooving inserts
        /// get an instance of the first type key returned by Connection.GetParentCompatibleTypes
        /// for the cutter. Any other cutter reaches the default and yields null. A null cutter
        /// throws NullReferenceException at GetType in the forwarding overload.
        /// </summary>
        public static Holder CreateCompatibleHolder(Cutter selectedCutter)
        {
            // Shared by the mill, drill and probe branches, and its bool argument is ignored. Each
            // call constructs a fresh MillingHolder, so callers never share one holder or its
            // segment list.
            Func<bool, Holder> millingHolder = arg =>
            {
                MillingHolder holder = new MillingHolder();

                // The segment parameter is fetched from the new holder's own parameter set and
                // mutated in place, so the additions below become part of the returned holder
                // without any further assignment.
                var holderSegments = holder.Parameters.GetParameter<HolderSegments>();

                // Three segments are appended in this order, with the first two arguments stepping
                // down 14, 12, 10 and the third fixed at 5. Add appends, so any segments already
                // in the list stay ahead of these three.
                holderSegments.Value.Add(new HolderSegment(14, 14, 5));
                holderSegments.Value.Add(new HolderSegment(12, 12, 5));
                holderSegments.Value.Add(new HolderSegment(10, 10, 5));
                return holder;
            };

            // No cutterInvoke is passed, so a cutter outside the eight listed families drops
            // straight to the __ => null default. Each insert lambda ignores its argument, which
            // is the bool true despite the name cutter, and uses the captured selectedCutter
            // instead. First throws InvalidOperationException if no compatible parent type is
            // returned, and the as cast gives null when the generated item is not a Holder. The
            // holder-family handlers are explicitly null, so they never fire.
            return BaseTypeBasedInvoke(selectedCutter, true

                , __ => null, 

                millInvoke: millingHolder, drillInvoke: millingHolder, probeInvoke: millingHolder, 

                turningInsertInvoke: cutter => (LibraryItem.GenerateFromType(Connection.GetParentCompatibleTypes(selectedCutter).Keys.First()) as Holder),

                threadingInsertInvoke: cutter => (LibraryItem.GenerateFromType(Connection.GetParentCompatibleTypes(selectedCutter).Keys.First()) as Holder),

                partingInsertInvoke: cutter => (LibraryItem.GenerateFromType(Connection.GetParentCompatibleTypes(selectedCutter).Keys.First()) as Holder),

                groovingInsertInvoke: cutter => (LibraryItem.GenerateFromType(Connection.GetParentCompatibleTypes(selectedCutter).Keys.First()) as Holder),

                millingHolderInvoke: null, externalTurningHolderInvoke: null, boringBarInvoke: null, threadingHolderInvoke: null, groovingHolderInvoke: null, partingHolderInvoke: null, drillLatheHolderInvoke: null);
        }

        /// <summary>
        /// Maps the exact, case-sensitive names Assembly, Cutter and Holder to their base types.
        /// Any other string, including null, gives null, because string equality with null is
        /// simply false.
        /// </summary>
        private static Type ConvertStringToBaseType(string s)
        {
            if (s == "Assembly")
                return typeof(Model.LibraryItems.Assembly);
            if (s == "Cutter")
                return typeof(Cutter);
            if (s == "Holder")
                return typeof(Holder);
            // A null result is not an error downstream. IsType then returns false for every check,
            // so the dispatcher falls straight through to defaultInvoke.
            return null;
        }

        /// <summary>
        /// Returns a localized display name from the Resources table for a fixed set of families
        /// and shapes. A null item, or any type matched by none of the cases, gets an empty string,
        /// because type patterns never match null.
        /// </summary>
        public static string GetAbstractTypeName(LibraryItem item)
        {
            // The first matching case wins. The compiler rejects a case already covered by an
            // earlier base-type case, so a new base-type case has to be placed after all of its
            // subclass cases.
            switch (item)
            {
                case Tap _:
                    return Resources.Tap;

                case ExternalTurningAHolder _:
                    return Resources.ExternalTurningAHolder;

                case ExternalTurningCHolder _:
                    return Resources.ExternalTurningCHolder;

                case ExternalTurningDHolder _:
                    return Resources.ExternalTurningDHolder;

                case ExternalTurningEHolder _:
                    return Resources.ExternalTurningEHolder;

                case ExternalTurningGHolder _:
                    return Resources.ExternalTurningGHolder;

                case ExternalTurningHHolder _:
                    return Resources.ExternalTurningHHolder;

                case ExternalTurningNHolder _:
                    return Resources.ExternalTurningNHolder;

                case ExternalTurningPHolder _:
                    return Resources.ExternalTurningPHolder;
                case ExternalTurningSHolder _:
                    return Resources.ExternalTurningSHolder;
                case ExternalTurningTHolder _:
                    return Resources.ExternalTurningTHolder;
                case ExternalTurningOHolder _:
                    return Resources.ExternalTurningOHolder;
                case TriangleThreadingInsert _:
                    return Resources.TriangleThreadingInsert;
                case SquareThreadingInsert _:
                    return Resources.SquareThreadingInsert;
                case ThreadMillingInsert _:
                    return Resources.ThreadMillingInsert;
                case ExternalGroovingHolder _:
                    return Resources.ExternalGroovingHolder;
                case InternalGroovingHolder _:
                    return Resources.InternalGroovingHolder;
                case DeepPartingHolder _:
                    return Resources.DeepPartingHolder;
                case MediumPartingHolder _:
                    return Resources.MediumPartingHolder;
                case BoringBarL _:
                    return Resources.BoringBarL;

                case BoringBarP _:
                    return Resources.BoringBarP;

                case CircleSegmentEndMill _:
                    return Resources.CircleSegmentEndMill;

                default:
                    return "";
            }
        }


        /// <summary>
        /// Convenience overload that dispatches on the item's runtime type and forwards every
        /// delegate positionally. Here millingHolderInvoke is declared before
        /// drillLatheHolderInvoke, while the Type overload declares them the other way round, and
        /// the call below passes them in the Type overload's order. Named arguments avoid mixing
        /// the two up. A null item throws NullReferenceException at GetType.
        /// </summary>
        public static G BaseTypeBasedInvoke<T, G>(LibraryItem item, T input, Func<T, G> defaultInvoke, Func<T, G> assemblyInvoke = null, Func<T, G> cutterInvoke = null, Func<T, G> holderInvoke = null, Func<T, G> millInvoke = null, Func<T, G> drillInvoke = null, Func<T, G> probeInvoke = null, Func<T, G> turningInsertInvoke = null, Func<T, G> threadingInsertInvoke = null, Func<T, G> partingInsertInvoke = null, Func<T, G> groovingInsertInvoke = null, Func<T, G> millingHolderInvoke = null, Func<T, G> drillLatheHolderInvoke = null, Func<T, G> externalTurningHolderInvoke = null, Func<T, G> boringBarInvoke = null, Func<T, G> threadingHolderInvoke = null, Func<T, G> groovingHolderInvoke = null, Func<T, G> partingHolderInvoke = null)
        {
            return BaseTypeBasedInvoke(item.GetType(), input, defaultInvoke, assemblyInvoke, cutterInvoke, holderInvoke, millInvoke, drillInvoke, probeInvoke, turningInsertInvoke, threadingInsertInvoke, partingInsertInvoke, groovingInsertInvoke, drillLatheHolderInvoke, millingHolderInvoke, externalTurningHolderInvoke, boringBarInvoke, threadingHolderInvoke, groovingHolderInvoke, partingHolderInvoke);
        }

        /// <summary>
        /// Dispatches on a base-type name instead of a type. ConvertStringToBaseType yields only
        /// Assembly, Cutter, Holder or null, so the type tested is the base class itself, never a
        /// concrete subclass, and an unknown name reaches defaultInvoke.
        /// </summary>
        public static G BaseTypeBasedInvoke<T, G>(string type, T input, Func<T, G> defaultInvoke, Func<T, G> assemblyInvoke = null, Func<T, G> cutterInvoke = null, Func<T, G> holderInvoke = null, Func<T, G> millInvoke = null, Func<T, G> drillInvoke = null, Func<T, G> probeInvoke = null, Func<T, G> turningInsertInvoke = null, Func<T, G> threadingInsertInvoke = null, Func<T, G> partingInsertInvoke = null, Func<T, G> groovingInsertInvoke = null, Func<T, G> millingHolderInvoke = null, Func<T, G> drillLatheHolderInvoke = null, Func<T, G> externalTurningHolderInvoke = null, Func<T, G> boringBarInvoke = null, Func<T, G> threadingHolderInvoke = null, Func<T, G> groovingHolderInvoke = null, Func<T, G> partingHolderInvoke = null)
        {
            var convertedType = ConvertStringToBaseType(type);
            // Forwards in the Type overload's parameter order, with drillLatheHolderInvoke passed
            // before millingHolderInvoke.
            return BaseTypeBasedInvoke(convertedType, input, defaultInvoke, assemblyInvoke, cutterInvoke, holderInvoke, millInvoke, drillInvoke, probeInvoke, turningInsertInvoke, threadingInsertInvoke, partingInsertInvoke, groovingInsertInvoke, drillLatheHolderInvoke, millingHolderInvoke, externalTurningHolderInvoke, boringBarInvoke, threadingHolderInvoke, groovingHolderInvoke, partingHolderInvoke);
        }


        /// <summary>
        /// Core dispatcher. It tests the type against an ordered list of targets with
        /// IsAssignableFrom, so a subclass matches any of its ancestors: Assembly first, then the
        /// cutter families, then Cutter, then the holder families, then Holder. The first test that
        /// matches and has a non-null delegate runs and returns its result. A matching test whose
        /// delegate is null is passed over, so a later, more general test can still catch the type.
        /// If none fires, defaultInvoke runs, and invoking it while null throws
        /// NullReferenceException.
        /// </summary>
        public static G BaseTypeBasedInvoke<T, G>(Type type, T input, Func<T, G> defaultInvoke, Func<T, G> assemblyInvoke = null, Func<T, G> cutterInvoke = null, Func<T, G> holderInvoke = null, Func<T, G> millInvoke = null, Func<T, G> drillInvoke = null, Func<T, G> probeInvoke = null, Func<T, G> turningInsertInvoke = null, Func<T, G> threadingInsertInvoke = null, Func<T, G> partingInsertInvoke = null, Func<T, G> groovingInsertInvoke = null, Func<T, G> drillLatheHolderInvoke = null, Func<T, G> millingHolderInvoke = null, Func<T, G> externalTurningHolderInvoke = null, Func<T, G> boringBarInvoke = null, Func<T, G> threadingHolderInvoke = null, Func<T, G> groovingHolderInvoke = null, Func<T, G> partingHolderInvoke = null)
        {
            var _type = type;

            // Checked first, so an assembly type reaches the cutter or holder tests only when
            // assemblyInvoke is null.
            if (IsType(_type, typeof(Model.LibraryItems.Assembly)) && assemblyInvoke != null)
                return assemblyInvoke(input);

            // Specific cutter families come before the general Cutter test. Example: a type
            // deriving from both Drill and Cutter, with drillInvoke null but cutterInvoke set,
            // falls past the Drill test and is handled by cutterInvoke.
            if (IsType(_type, typeof(Mill)) && millInvoke != null)
                return millInvoke(input);

            if (IsType(_type, typeof(Drill)) && drillInvoke != null)
                return drillInvoke(input);

            if (IsType(_type, typeof(Probe)) && probeInvoke != null)
                return probeInvoke(input);

            // TurningInsert here is the namespace alias from the using directives, so
            // TurningInsert.TurningInsert names the class inside that namespace.
            if (IsType(_type, typeof(TurningInsert.TurningInsert)) && turningInsertInvoke != null)
                return turningInsertInvoke(input);

            if (IsType(_type, typeof(ThreadingInsert)) && threadingInsertInvoke != null)
                return threadingInsertInvoke(input);

            // PartingInserts and GroovingInserts are namespace aliases as well, so each of these
            // names the base insert class inside its namespace.
            if (IsType(_type, typeof(PartingInserts.PartingInsert)) && partingInsertInvoke != null)
                return partingInsertInvoke(input);

            if (IsType(_type, typeof(GroovingInserts.GroovingInsert)) && groovingInsertInvoke != null)
                return groovingInsertInvoke(input);

            // Catch-all for cutter types outside the seven families above, and for family members
            // whose family delegate was null.
            if (IsType(_type, typeof(Cutter)) && cutterInvoke != null)
                return cutterInvoke(input);

            // Holder families follow the same pattern as cutters, with each specific family tested
            // before the general Holder test below.
            if (IsType(_type, typeof(MillingHolder)) && millingHolderInvoke != null)
                return millingHolderInvoke(input);

            if (IsType(_type, typeof(DrillLatheHolder)) && drillLatheHolderInvoke != null)
                return drillLatheHolderInvoke(input);

            if (IsType(_type, typeof(ExternalTurningHolder)) && externalTurningHolderInvoke != null)
                return externalTurningHolderInvoke(input);

            if (IsType(_type, typeof(BoringBar)) && boringBarInvoke != null)
                return boringBarInvoke(input);

            if (IsType(_type, typeof(ThreadingHolder)) && threadingHolderInvoke != null)
                return threadingHolderInvoke(input);

            if (IsType(_type, typeof(GroovingHolder)) && groovingHolderInvoke != null)
                return groovingHolderInvoke(input);

            if (IsType(_type, typeof(PartingHolder)) && partingHolderInvoke != null)
                return partingHolderInvoke(input);

            // Catch-all for holder types not handled by any of the family delegates above.
            if (IsType(_type, typeof(Holder)) && holderInvoke != null)
                return holderInvoke(input);


            // Also reached when the type is null, since IsType returns false for a null type.
            return defaultInvoke(input);
        }


        /// <summary>
        /// Extension on Type that dispatches on an exact concrete type using == rather than
        /// inheritance. A subclass of, say, EndMill does not match the EndMill branch and goes to
        /// defaultInvoke instead. Only the branch for the equal type is considered: if its delegate
        /// is null, the else-if chain ends and defaultInvoke runs, with no broader handler tried. A
        /// null type matches nothing and also reaches defaultInvoke.
        /// </summary>
        public static G SubTypeBasedInvoke<T, G>(this Type type, T input, Func<T, G> defaultInvoke, Func<T, G> commonProbeInvoke = null, Func<T, G> ballMillInvoke = null, Func<T, G> bullNoseMillInvoke = null, Func<T, G> chamferMillInvoke = null, Func<T, G> doveMillInvoke = null, Func<T, G> endMillInvoke = null, Func<T, G> faceMillInvoke = null, Func<T, G> flatMillInvoke = null, Func<T, G> formMillInvoke = null, Func<T, G> highFeedMillInvoke = null, Func<T, G> lollipopMillInvoke = null, Func<T, G> radiusMillInvoke = null, Func<T, G> reamerInvoke = null, Func<T, G> slotMillInvoke = null, Func<T, G> taperMillInvoke = null, Func<T, G> threadMillInvoke = null, Func<T, G> barrelFormInvoke = null, Func<T, G> customToolInvoke = null, Func<T, G> lensFormInvoke = null, Func<T, G> ovalFormInvoke = null, Func<T, G> turningInsertBInvoke = null, Func<T, G> turningInsertCInvoke = null, Func<T, G> turningInsertDInvoke = null, Func<T, G> turningInsertKInvoke = null, Func<T, G> turningInsertLInvoke = null, Func<T, G> turningInsertRInvoke = null, Func<T, G> turningInsertSInvoke = null, Func<T, G> turningInsertTInvoke = null, Func<T, G> turningInsertVInvoke = null, Func<T, G> turningInsertWInvoke = null, Func<T, G> externalTriangleThreadingInsertInvoke = null, Func<T, G> internalTriangleThreadingInsertInvoke = null, Func<T, G> externalSquareThreadingInsertInvoke = null, Func<T, G> externalThreadingHolderInvoke = null, Func<T, G> internalThreadingHolderInvoke = null, Func<T, G> multiPointExternalThreadMillingInsertInvoke = null, Func<T, G> multiPointInternalThreadMillingInsertInvoke = null, Func<T, G> squareShankGroovingHolderInvoke = null, Func<T, G> cylindricalShankGroovingHolderInvoke = null, Func<T, G> squareShankDeepPartingHolderInvoke = null, Func<T, G> squareShankMediumPartingHolderInvoke = null, Func<T, G> partingInsertStandardInvoke = null, Func<T, G> singleEndedGroovingInsertInvoke = null, Func<T, G> doubleEndedGroovingInsertInvoke = null, Func<T, G> centerDrillInvoke = null, Func<T, G> commonDrillInvoke = null, Func<T, G> counterBoreInvoke = null, Func<T, G> counterSinkInvoke = null, Func<T, G> spotDrillInvoke = null, Func<T, G> tapLeftHandInvoke = null, Func<T, G> tapRightHandInvoke = null, Func<T, G> assemblyInvoke = null, Func<T, G> millingHolderInvoke = null, Func<T, G> cylindricalShankDrillLatheHolderInvoke = null, Func<T, G> squareShankDrillLatheHolderInvoke = null, Func<T, G> externalTurningAHolderRInvoke = null, Func<T, G> externalTurningAHolderStandardInvoke = null, Func<T, G> externalTurningAHolderWInvoke = null, Func<T, G> externalTurningBHolderInvoke = null, Func<T, G> externalTurningCHolderStandardInvoke = null, Func<T, G> externalTurningCHolderRInvoke = null, Func<T, G> externalTurningDHolderRInvoke = null, Func<T, G> externalTurningDHolderStandardInvoke = null, Func<T, G> externalTurningDHolderWInvoke = null, Func<T, G> externalTurningEHolderStandardInvoke = null, Func<T, G> externalTurningEHolderWInvoke = null, Func<T, G> externalTurningFHolderInvoke = null, Func<T, G> externalTurningGHolderStandardInvoke = null, Func<T, G> externalTurningGHolderRInvoke = null, Func<T, G> externalTurningGHolderRNeckInvoke = null, Func<T, G> externalTurningHHolderStandardInvoke = null, Func<T, G> externalTurningHHolderSlantedInvoke = null, Func<T, G> externalTurningJHolderInvoke = null, Func<T, G> externalTurningKHolderInvoke = null, Func<T, G> externalTurningLHolderInvoke = null, Func<T, G> externalTurningNHolderStandardInvoke = null, Func<T, G> externalTurningNHolderSInvoke = null, Func<T, G> externalTurningMHolderInvoke = null, Func<T, G> externalTurningOHolderStandardInvoke = null, Func<T, G> externalTurningOHolderSlantedInvoke = null, Func<T, G> externalTurningPHolderSlantedInvoke = null, Func<T, G> externalTurningPHolderStandardInvoke = null, Func<T, G> externalTurningRHolderInvoke = null, Func<T, G> externalTurningSHolderRInvoke = null, Func<T, G> externalTurningSHolderStandardInvoke = null, Func<T, G> externalTurningVHolderInvoke = null, Func<T, G> externalTurningTHolderStandardInvoke = null, Func<T, G> externalTurningTHolderSlantedInvoke = null, Func<T, G> externalTurningQHolderInvoke = null, Func<T, G> externalTurningXHolderInvoke = null, Func<T, G> externalTurningZHolderInvoke = null, Func<T, G> boringBarFInvoke = null, Func<T, G> boringBarLStandardInvoke = null, Func<T, G> boringBarLAngledInvoke = null, Func<T, G> boringBarUInvoke = null, Func<T, G> boringBarKInvoke = null, Func<T, G> boringBarMInvoke = null, Func<T, G> boringBarXInvoke = null, Func<T, G> boringBarYInvoke = null, Func<T, G> boringBarPSlantedInvoke = null, Func<T, G> boringBarPAngledInvoke = null, Func<T, G> boringBarSInvoke = null, Func<T, G> boringBarQInvoke = null)
        {
            var _type = type;

            // This test stands apart from the chain below. If the type is Assembly but
            // assemblyInvoke is null, execution still runs through the chain, matches nothing
            // there and ends at defaultInvoke.
            if (_type == typeof(Model.LibraryItems.Assembly))
            {
                if (assemblyInvoke != null)
                    return assemblyInvoke(input);
            }

            // Start of a single else-if chain over concrete types, so at most one branch body
            // executes.
            if (_type == typeof(CommonProbe))
            {
                if (commonProbeInvoke != null)
                    return commonProbeInvoke(input);
            }
            else if (_type == typeof(BallMill))
            {
                if (ballMillInvoke != null)
                    return ballMillInvoke(input);
            }
            else if (_type == typeof(BullNoseMill))
            {
                if (bullNoseMillInvoke != null)
                    return bullNoseMillInvoke(input);
            }
            else if (_type == typeof(ChamferMill))
            {
                if (chamferMillInvoke != null)
                    return chamferMillInvoke(input);
            }
            else if (_type == typeof(DoveMill))
            {
                if (doveMillInvoke != null)
                    return doveMillInvoke(input);
            }
            else if (_type == typeof(EndMill))
            {
                if (endMillInvoke != null)
                    return endMillInvoke(input);
            }
            else if (_type == typeof(FaceMill))
            {
                if (faceMillInvoke != null)
                    return faceMillInvoke(input);
            }
            else if (_type == typeof(FlatMill))
            {
                if (flatMillInvoke != null)
                    return flatMillInvoke(input);
            }
            else if (_type == typeof(FormMill))
            {
                if (formMillInvoke != null)
                    return formMillInvoke(input);
            }
            else if (_type == typeof(HighFeedMill))
            {
                if (highFeedMillInvoke != null)
                    return highFeedMillInvoke(input);
            }
            else if (_type == typeof(LollipopMill))
            {
                if (lollipopMillInvoke != null)
                    return lollipopMillInvoke(input);
            }
            else if (_type == typeof(RadiusMill))
            {
                if (radiusMillInvoke != null)
                    return radiusMillInvoke(input);
            }
            else if (_type == typeof(Reamer))
            {
                if (reamerInvoke != null)
                    return reamerInvoke(input);
            }
            else if (_type == typeof(SlotMill))
            {
                if (slotMillInvoke != null)
                    return slotMillInvoke(input);
            }
            else if (_type == typeof(TaperMill))
            {
                if (taperMillInvoke != null)
                    return taperMillInvoke(input);
            }
            else if (_type == typeof(ThreadMill))
            {
                if (threadMillInvoke != null)
                    return threadMillInvoke(input);
            }
            else if (_type == typeof(BarrelForm))
            {
                if (barrelFormInvoke != null)
                    return barrelFormInvoke(input);
            }
            else if (_type == typeof(CustomTool))
            {
                if (customToolInvoke != null)
                    return customToolInvoke(input);
            }
            else if (_type == typeof(LensForm))
            {
                if (lensFormInvoke != null)
                    return lensFormInvoke(input);
            }
            else if (_type == typeof(OvalForm))
            {
                if (ovalFormInvoke != null)
                    return ovalFormInvoke(input);
            }
            else if (_type == typeof(TurningInsert.TurningInsertB))
            {
                if (turningInsertBInvoke != null)
                    return turningInsertBInvoke(input);
            }
            else if (_type == typeof(TurningInsert.TurningInsertC))
            {
                if (turningInsertCInvoke != null)
                    return turningInsertCInvoke(input);
            }
            else if (_type == typeof(TurningInsert.TurningInsertD))
            {
                if (turningInsertDInvoke != null)
                    return turningInsertDInvoke(input);
            }
            else if (_type == typeof(TurningInsert.TurningInsertK))
            {
                if (turningInsertKInvoke != null)
                    return turningInsertKInvoke(input);
            }
            else if (_type == typeof(TurningInsert.TurningInsertL))
            {
                if (turningInsertLInvoke != null)
                    return turningInsertLInvoke(input);
            }
            else if (_type == typeof(TurningInsert.TurningInsertR))
            {
                if (turningInsertRInvoke != null)
                    return turningInsertRInvoke(input);
            }
            else if (_type == typeof(TurningInsert.TurningInsertS))
            {
                if (turningInsertSInvoke != null)
                    return turningInsertSInvoke(input);
            }
            else if (_type == typeof(TurningInsert.TurningInsertT))
            {
                if (turningInsertTInvoke != null)
                    return turningInsertTInvoke(input);
            }
            else if (_type == typeof(TurningInsert.TurningInsertV))
            {
                if (turningInsertVInvoke != null)
                    return turningInsertVInvoke(input);
            }
            else if (_type == typeof(TurningInsert.TurningInsertW))
            {
                if (turningInsertWInvoke != null)
                    return turningInsertWInvoke(input);
            }
            else if (_type == typeof(ExternalTriangleThreadingInsert))
            {
                if (externalTriangleThreadingInsertInvoke != null)
                    return externalTriangleThreadingInsertInvoke(input);
            }
            else if (_type == typeof(InternalTriangleThreadingInsert))
            {
                if (internalTriangleThreadingInsertInvoke != null)
                    return internalTriangleThreadingInsertInvoke(input);
            }
            else if (_type == typeof(ExternalSquareThreadingInsert))
            {
                if (externalSquareThreadingInsertInvoke != null)
                    return externalSquareThreadingInsertInvoke(input);
            }
            else if (_type == typeof(ExternalThreadingHolder))
            {
                if (externalThreadingHolderInvoke != null)
                    return externalThreadingHolderInvoke(input);
            }
            else if (_type == typeof(InternalThreadingHolder))
            {
                if (internalThreadingHolderInvoke != null)
                    return internalThreadingHolderInvoke(input);
            }
            else if (_type == typeof(MultiPointExternalThreadMillingInsert))
            {
                if (multiPointExternalThreadMillingInsertInvoke != null)
                    return multiPointExternalThreadMillingInsertInvoke(input);
            }
            else if (_type == typeof(MultiPointInternalThreadMillingInsert))
            {
                if (multiPointInternalThreadMillingInsertInvoke != null)
                    return multiPointInternalThreadMillingInsertInvoke(input);
            }
            else if (_type == typeof(SquareShankGroovingHolder))
            {
                if (squareShankGroovingHolderInvoke != null)
                    return squareShankGroovingHolderInvoke(input);
            }
            else if (_type == typeof(CylindricalShankGroovingHolder))
            {
                if (cylindricalShankGroovingHolderInvoke != null)
                    return cylindricalShankGroovingHolderInvoke(input);
            }
            else if (_type == typeof(SquareShankDeepPartingHolder))
            {
                if (squareShankDeepPartingHolderInvoke != null)
                    return squareShankDeepPartingHolderInvoke(input);
            }
            else if (_type == typeof(SquareShankMediumPartingHolder))
            {
                if (squareShankMediumPartingHolderInvoke != null)
                    return squareShankMediumPartingHolderInvoke(input);
            }
            else if (_type == typeof(PartingInserts.PartingInsertStandard))
            {
                if (partingInsertStandardInvoke != null)
                    return partingInsertStandardInvoke(input);
            }
            else if (_type == typeof(GroovingInserts.SingleEndedGroovingInsert))
            {
                if (singleEndedGroovingInsertInvoke != null)
                    return singleEndedGroovingInsertInvoke(input);
            }
            else if (_type == typeof(GroovingInserts.DoubleEndedGroovingInsert))
            {
                if (doubleEndedGroovingInsertInvoke != null)
                    return doubleEndedGroovingInsertInvoke(input);
            }
            else if (_type == typeof(CenterDrill))
            {
                if (centerDrillInvoke != null)
                    return centerDrillInvoke(input);
            }
            else if (_type == typeof(CommonDrill))
            {
                if (commonDrillInvoke != null)
                    return commonDrillInvoke(input);
            }
            else if (_type == typeof(Counterbore))
            {
                if (counterBoreInvoke != null)
                    return counterBoreInvoke(input);
            }
            else if (_type == typeof(Countersink))
            {
                if (counterSinkInvoke != null)
                    return counterSinkInvoke(input);
            }
            else if (_type == typeof(SpotDrill))
            {
                if (spotDrillInvoke != null)
                    return spotDrillInvoke(input);
            }
            else if (_type == typeof(TapLeftHand))
            {
                if (tapLeftHandInvoke != null)
                    return tapLeftHandInvoke(input);
            }
            else if (_type == typeof(TapRightHand))
            {
                if (tapRightHandInvoke != null)
                    return tapRightHandInvoke(input);
            }
            else if (_type == typeof(MillingHolder))
            {
                if (millingHolderInvoke != null)
                    return millingHolderInvoke(input);
            }
            else if (_type == typeof(CylindricalShankDrillLatheHolder))
            {
                if (cylindricalShankDrillLatheHolderInvoke != null)
                    return cylindricalShankDrillLatheHolderInvoke(input);
            }
            else if (_type == typeof(SquareShankDrillLatheHolder))
            {
                if (squareShankDrillLatheHolderInvoke != null)
                    return squareShankDrillLatheHolderInvoke(input);
            }
            else if (_type == typeof(ExternalTurningAHolderR))
            {
                if (externalTurningAHolderRInvoke != null)
                    return externalTurningAHolderRInvoke(input);
            }
            else if (_type == typeof(ExternalTurningAHolderStandard))
            {
                if (externalTurningAHolderStandardInvoke != null)
                    return externalTurningAHolderStandardInvoke(input);
            }
            else if (_type == typeof(ExternalTurningAHolderW))
            {
                if (externalTurningAHolderWInvoke != null)
                    return externalTurningAHolderWInvoke(input);
            }
            else if (_type == typeof(ExternalTurningBHolder))
            {
                if (externalTurningBHolderInvoke != null)
                    return externalTurningBHolderInvoke(input);
            }
            else if (_type == typeof(ExternalTurningCHolderStandard))
            {
                if (externalTurningCHolderStandardInvoke != null)
                    return externalTurningCHolderStandardInvoke(input);
            }
            else if (_type == typeof(ExternalTurningCHolderR))
            {
                if (externalTurningCHolderRInvoke != null)
                    return externalTurningCHolderRInvoke(input);
            }
            else if (_type == typeof(ExternalTurningDHolderR))
            {
                if (externalTurningDHolderRInvoke != null)
                    return externalTurningDHolderRInvoke(input);
            }
            else if (_type == typeof(ExternalTurningDHolderStandard))
            {
                if (externalTurningDHolderStandardInvoke != null)
                    return externalTurningDHolderStandardInvoke(input);
            }
            else if (_type == typeof(ExternalTurningDHolderW))
            {
                if (externalTurningDHolderWInvoke != null)
                    return externalTurningDHolderWInvoke(input);
            }
            else if (_type == typeof(ExternalTurningEHolderStandard))
            {
                if (externalTurningEHolderStandardInvoke != null)
                    return externalTurningEHolderStandardInvoke(input);
            }
            else if (_type == typeof(ExternalTurningEHolderW))
            {
                if (externalTurningEHolderWInvoke != null)
                    return externalTurningEHolderWInvoke(input);
            }
            else if (_type == typeof(ExternalTurningFHolder))
            {
                if (externalTurningFHolderInvoke != null)
                    return externalTurningFHolderInvoke(input);
            }
            else if (_type == typeof(ExternalTurningGHolderStandard))
            {
                if (externalTurningGHolderStandardInvoke != null)
                    return externalTurningGHolderStandardInvoke(input);
            }
            else if (_type == typeof(ExternalTurningGHolderR))
            {
                if (externalTurningGHolderRInvoke != null)
                    return externalTurningGHolderRInvoke(input);
            }
            else if (_type == typeof(ExternalTurningGHolderRNeck))
            {
                if (externalTurningGHolderRNeckInvoke != null)
                    return externalTurningGHolderRNeckInvoke(input);
            }
            else if (_type == typeof(ExternalTurningHHolderStandard))
            {
                if (externalTurningHHolderStandardInvoke != null)
                    return externalTurningHHolderStandardInvoke(input);
            }
            else if (_type == typeof(ExternalTurningHHolderSlanted))
            {
                if (externalTurningHHolderSlantedInvoke != null)
                    return externalTurningHHolderSlantedInvoke(input);
            }
            else if (_type == typeof(ExternalTurningJHolder))
            {
                if (externalTurningJHolderInvoke != null)
                    return externalTurningJHolderInvoke(input);
            }
            else if (_type == typeof(ExternalTurningKHolder))
            {
                if (externalTurningKHolderInvoke != null)
                    return externalTurningKHolderInvoke(input);
            }
            else if (_type == typeof(ExternalTurningLHolder))
            {
                if (externalTurningLHolderInvoke != null)
                    return externalTurningLHolderInvoke(input);
            }
            else if (_type == typeof(ExternalTurningNHolderStandard))
            {
                if (externalTurningNHolderStandardInvoke != null)
                    return externalTurningNHolderStandardInvoke(input);
            }
            else if (_type == typeof(ExternalTurningNHolderS))
            {
                if (externalTurningNHolderSInvoke != null)
                    return externalTurningNHolderSInvoke(input);
            }
            else if (_type == typeof(ExternalTurningMHolder))
            {
                if (externalTurningMHolderInvoke != null)
                    return externalTurningMHolderInvoke(input);
            }
            else if (_type == typeof(ExternalTurningOHolderStandard))
            {
                if (externalTurningOHolderStandardInvoke != null)
                    return externalTurningOHolderStandardInvoke(input);
            }
            else if (_type == typeof(ExternalTurningOHolderSlanted))
            {
                if (externalTurningOHolderSlantedInvoke != null)
                    return externalTurningOHolderSlantedInvoke(input);
            }
            else if (_type == typeof(ExternalTurningPHolderSlanted))
            {
                if (externalTurningPHolderSlantedInvoke != null)
                    return externalTurningPHolderSlantedInvoke(input);
            }
            else if (_type == typeof(ExternalTurningPHolderStandard))
            {
                if (externalTurningPHolderStandardInvoke != null)
                    return externalTurningPHolderStandardInvoke(input);
            }
            else if (_type == typeof(ExternalTurningRHolder))
            {
                if (externalTurningRHolderInvoke != null)
                    return externalTurningRHolderInvoke(input);
            }
            else if (_type == typeof(ExternalTurningSHolderR))
            {
                if (externalTurningSHolderRInvoke != null)
                    return externalTurningSHolderRInvoke(input);
            }
            else if (_type == typeof(ExternalTurningSHolderStandard))
            {
                if (externalTurningSHolderStandardInvoke != null)
                    return externalTurningSHolderStandardInvoke(input);
            }
            else if (_type == typeof(ExternalTurningTHolderStandard))
            {
                if (externalTurningTHolderStandardInvoke != null)
                    return externalTurningTHolderStandardInvoke(input);
            }
            else if (_type == typeof(ExternalTurningTHolderSlanted))
            {
                if (externalTurningTHolderSlantedInvoke != null)
                    return externalTurningTHolderSlantedInvoke(input);
            }
            else if (_type == typeof(ExternalTurningVHolder))
            {
                if (externalTurningVHolderInvoke != null)
                    return externalTurningVHolderInvoke(input);
            }
            else if (_type == typeof(ExternalTurningQHolder))
            {
                if (externalTurningQHolderInvoke != null)
                    return externalTurningQHolderInvoke(input);
            }
            else if (_type == typeof(ExternalTurningXHolder))
            {
                if (externalTurningXHolderInvoke != null)
                    return externalTurningXHolderInvoke(input);
            }
            else if (_type == typeof(ExternalTurningZHolder))
            {
                if (externalTurningZHolderInvoke != null)
                    return externalTurningZHolderInvoke(input);
            }

            else if (_type == typeof(BoringBarF))
            {
                if (boringBarFInvoke != null)
                    return boringBarFInvoke(input);
            }
            else if (_type == typeof(BoringBarLStandard))
            {
                if (boringBarLStandardInvoke != null)
                    return boringBarLStandardInvoke(input);
            }
            else if (_type == typeof(BoringBarLAngled))
            {
                if (boringBarLAngledInvoke != null)
                    return boringBarLAngledInvoke(input);
            }
            else if (_type == typeof(BoringBarU))
            {
                if (boringBarUInvoke != null)
                    return boringBarUInvoke(input);
            }
            else if (_type == typeof(BoringBarK))
            {
                if (boringBarKInvoke != null)
                    return boringBarKInvoke(input);
            }
            else if (_type == typeof(BoringBarM))
            {
                if (boringBarMInvoke != null)
                    return boringBarMInvoke(input);
            }
            else if (_type == typeof(BoringBarX))
            {
                if (boringBarXInvoke != null)
                    return boringBarXInvoke(input);
            }
            else if (_type == typeof(BoringBarY))
            {
                if (boringBarYInvoke != null)
                    return boringBarYInvoke(input);
            }
            else if (_type == typeof(BoringBarPSlanted))
            {
                if (boringBarPSlantedInvoke != null)
                    return boringBarPSlantedInvoke(input);
            }
            else if (_type == typeof(BoringBarPAngled))
            {
                if (boringBarPAngledInvoke != null)
                    return boringBarPAngledInvoke(input);
            }
            else if (_type == typeof(BoringBarS))
            {
                if (boringBarSInvoke != null)
                    return boringBarSInvoke(input);
            }
            else if (_type == typeof(BoringBarQ))
            {
                if (boringBarQInvoke != null)
                    return boringBarQInvoke(input);
            }

            // Reached for types that match no branch, and for matched branches whose delegate was
            // null.
            return defaultInvoke(input);
        }

        /// <summary>
        /// True when type is baseType itself or inherits from or implements it. It is false when
        /// type is null, which lets the dispatchers treat a null type as matching nothing.
        /// </summary>
        private static bool IsType(Type type, Type baseType)
        {
           return baseType.IsAssignableFrom(type);
        }

        /// <summary>
        /// Groups items by broad category only, because applyDepth is left false. The keys are
        /// Assembly, Cutter or Holder, and items belonging to none of them, including null items,
        /// share a null key. GroupBy is deferred, so items is enumerated only when the result is,
        /// and groups come out in the order their keys first occur.
        /// </summary>
        public static IEnumerable<IGrouping<Type, LibraryItem>> GroupLibraryItemsByBaseType(IEnumerable<LibraryItem> items)
        {
            return items.GroupBy(t => GetBaseType(t));
        }

        /// <summary>
        /// A null item gives a null type, which makes the Type overload return null.
        /// </summary>
        public static Type GetBaseType(LibraryItem item, bool applyDepth = false)
        {
            return GetBaseType(item?.GetType(), applyDepth);
        }

        /// <summary>
        /// Classifies a type as Assembly, Cutter or Holder. With applyDepth, a cutter or holder is
        /// narrowed to the first listed family it belongs to, and otherwise the broad base is
        /// returned. Types under none of the three, and null, give null. Example: for a type
        /// deriving from Cutter through Drill, applyDepth false returns typeof(Cutter) and true
        /// returns typeof(Drill).
        /// </summary>
        public static Type GetBaseType(Type type, bool applyDepth = false)
        {
            var _type = type;

            // Tested before Cutter and Holder, so any type assignable to Assembly is reported as
            // Assembly even if it also matches one of the later tests.
            if (IsType(_type, typeof(Model.LibraryItems.Assembly)))
            {
                return typeof(Model.LibraryItems.Assembly);
            }

            _type = type;
            if (IsType(_type, typeof(Cutter)))
            {
                // Family tests run in this order and the first match wins. The order differs from
                // BaseTypeBasedInvoke, which tests Mill, Drill, Probe, and that matters only for a
                // type matching more than one family.
                if (applyDepth)
                {
                    if (IsType(_type, typeof(Drill)))
                        return typeof(Drill);
                    if (IsType(_type, typeof(Probe)))
                        return typeof(Probe);
                    if (IsType(_type, typeof(Mill)))
                        return typeof(Mill);
                    if (IsType(_type, typeof(TurningInsert.TurningInsert)))
                        return typeof(TurningInsert.TurningInsert);
                    if (IsType(_type, typeof(ThreadingInsert)))
                        return typeof(ThreadingInsert);
                    if (IsType(_type, typeof(PartingInserts.PartingInsert)))
                        return typeof(PartingInserts.PartingInsert);
                    if (IsType(_type, typeof(GroovingInserts.GroovingInsert)))
                        return typeof(GroovingInserts.GroovingInsert);
                }
                // Without applyDepth, or when no family matches, the broad Cutter type is
                // returned.
                return typeof(Cutter);
            }

            _type = type;
            if (IsType(_type, typeof(Holder)))
            {
                if (applyDepth)
                {
                    if (IsType(_type, typeof(ExternalTurningHolder)))
                        return typeof(ExternalTurningHolder);
                    if (IsType(_type, typeof(BoringBar)))
                        return typeof(BoringBar);
                    if (IsType(_type, typeof(MillingHolder)))
                        return typeof(MillingHolder);
                    if (IsType(_type, typeof(ThreadingHolder)))
                        return typeof(ThreadingHolder);
                    if (IsType(_type, typeof(GroovingHolder)))
                        return typeof(GroovingHolder);
                    if (IsType(_type, typeof(PartingHolder)))
                        return typeof(PartingHolder);
                    if (IsType(_type, typeof(DrillLatheHolder)))
                        return typeof(DrillLatheHolder);
                }

                // A holder outside the listed families, or any holder when applyDepth is false,
                // maps to Holder.
                return typeof(Holder);
            }

            // Reached for a null type and for any type that is neither an assembly, a cutter nor a
            // holder.
            return null;
        }

        /// <summary>
        /// Selects the view models for a library tab by index: 0 for assemblies, 1 for cutters and
        /// 2 for holders. OfType is deferred, so the sequence reflects libraryVM's contents when it
        /// is enumerated, not when this method returns.
        /// </summary>
        public static IEnumerable<LibraryItemVM> GetPanelViewModels(int selectedTab, LibraryVM libraryVM)
        {
            switch (selectedTab)
            {
                case 0:
                    return libraryVM.OfType<AssemblyVM>();
                case 1:
                    return libraryVM.OfType<CutterVM>();
                case 2:
                    return libraryVM.OfType<HolderVM>();
            }

            // Any other tab index fails with UnknownDataTypeException rather than returning an
            // empty sequence.
            throw new UnknownDataTypeException();
        }

        /// <summary>
        /// Copies the grid's current selection into the panel property for the panel's active tab,
        /// keeping only view models of that tab's kind. ToList takes a snapshot, so later selection
        /// changes are not seen until this runs again. If SelectedItems does not implement
        /// IEnumerable&lt;object&gt;, the as cast gives null and the property is set to null rather
        /// than an empty list. A tab index other than 0, 1 or 2 leaves all three properties
        /// untouched.
        /// </summary>
        public static void SetPanelViewModels(ViewModel.Panel.Panel panelVm, DataGrid grid)
        {
            switch (panelVm.SelectedTab)
            {
                case 0:
                    // OfType drops selected rows of any other type, so the list holds only view
                    // models of this tab's kind.
                    panelVm.SelectedAssemblies = (grid.SelectedItems as IEnumerable<object>)?.OfType<AssemblyVM>().ToList();
                    break;
                case 1:
                    panelVm.SelectedCutters = (grid.SelectedItems as IEnumerable<object>)?.OfType<CutterVM>().ToList();
                    break;
                case 2:
                    panelVm.SelectedHolders = (grid.SelectedItems as IEnumerable<object>)?.OfType<HolderVM>().ToList();
                    break;
            }
        }


        /// <summary>
        /// Returns a one-letter ordering key for mill and drill kinds. Several kinds tie: EndMill,
        /// BallMill, BullNoseMill and FlatMill all return "a". The mill and drill cases reuse the
        /// same letters, e.g. ChamferMill and Countersink both give "d", so a list mixing both
        /// families and sorted on this key interleaves them. A null item, or a type matched by no
        /// case, gives an empty string.
        /// </summary>
        public static string GetMillDrillCreateComponentOrdering(LibraryItem item)
        {
            // As in GetAbstractTypeName, the first matching case wins and the compiler rejects any
            // case already covered by an earlier one.
            switch (item)
            {
                case EndMill _:
                    return "a";

                case BallMill _:
                    return "a";

                case BullNoseMill _:
                    return "a";

                case FlatMill _:
                    return "a";

                case ChamferMill _:
                    return "d";

                case TaperMill _:
                    return "e";

                case FaceMill _:
                    return "f";

                case SlotMill _:
                    return "g";

                case DoveMill _:
                    return "h";

                case RadiusMill _:
                    return "i";

                case LollipopMill _:
                    return "j";

                case ThreadMill _:
                    return "k";

                case CircleSegmentEndMill _:
                    return "l";

                case HighFeedMill _:
                    return "m";

                case CustomTool _:
                    return "n";

                // The drill keys start again at "a", independently of the mill keys above.
                case CommonDrill _:
                    return "a";

                case SpotDrill _:
                    return "b";

                case Tap _:
                    return "c";

                case Countersink _:
                    return "d";

                case Reamer _:
                    return "e";

                case CenterDrill _:
                    return "f";

                case Counterbore _:
                    return "g";

                default:
                    return "";
            }
        }

        /// <summary>
        /// Resolves a simple type name, without namespace and case-sensitive, to a
        /// LibraryItem-derived type in the model assembly. That includes types that are not
        /// supported or cannot be instantiated, so it can resolve names absent from
        /// GetSupportedTypes. An unknown name returns null. A null name throws
        /// ArgumentNullException from the dictionary lookup.
        /// </summary>
        public static Type GetLibraryItemType(string type)
        {
            // Builds the index on the first call; every later call reuses the stored dictionary.
            EnsureTypeIndex();

            if (!ItemTypesIndex.ContainsKey(type))
                return null;

            return ItemTypesIndex[type];
        }

        /// <summary>
        /// Builds the name index once from every type in the LibraryItem assembly that is
        /// assignable to LibraryItem, keyed by Type.Name. ToDictionary throws ArgumentException if
        /// two such types in different namespaces share a name. The field then stays null, so each
        /// later call rebuilds and throws again.
        /// </summary>
        private static void EnsureTypeIndex()
        {
            if (ItemTypesIndex != null)
                return;
            ItemTypesIndex = typeof(LibraryItem).Assembly.GetTypes().Where(typeof(LibraryItem).IsAssignableFrom).ToDictionary(e => e.Name);
        }

        /// <summary>
        /// Names of all supported types, sorted with OrderBy's default string comparer. They come
        /// from the runtime type of each sample instance, and each call allocates a new array.
        /// </summary>
        public static string[] GetSupportedTypes()
        {
            return SupportedAssemblyTypes.Select(t => t.GetType().Name).OrderBy(t => t).ToArray();
        }

        /// <summary>
        /// Supported names for the Mill, Drill and Probe families, including their subclasses
        /// because is matches inheritance. Items whose TypeHasBeenReplaced flag is true are
        /// dropped; the != true test keeps every item whose flag is not true.
        /// </summary>
        public static string[] GetSupportedMillingCutterTypes()
        {
            return SupportedAssemblyTypes.Where(t => t is Mill || t is Drill || t is Probe).Where(t => t?.TypeHasBeenReplaced != true).Select(t => t.GetType().Name).OrderBy(t => t).ToArray();
        }


        /// <summary>
        /// Each of the following list methods filters SupportedAssemblyTypes with an is test, which
        /// includes subclasses of the named type, then returns the sorted simple names. Unlike
        /// GetSupportedMillingCutterTypes, none of them excludes items whose TypeHasBeenReplaced
        /// flag is set.
        /// </summary>
        public static string[] GetSupportedCutterTypes()
        {
            return SupportedAssemblyTypes.Where(t => t is Cutter).Select(t => t.GetType().Name).OrderBy(t => t).ToArray();
        }

        /// <summary>
        /// Returns every supported holder type name, across all holder families.
        /// </summary>
        public static string[] GetSupportedHolderTypes()
        {
            return SupportedAssemblyTypes.Where(t => t is Holder).Select(t => t.GetType().Name).OrderBy(t => t).ToArray();
        }

        /// <summary>
        /// Returns only the supported types assignable to MillingHolder.
        /// </summary>
        public static string[] GetSupportedMillingHolderTypes()
        {
            return SupportedAssemblyTypes.Where(t => t is MillingHolder).Select(t => t.GetType().Name).OrderBy(t => t).ToArray();
        }
        /// <summary>
        /// Filters on ExternalTurningHolder only; boring bar names come from
        /// GetSupportedBoringHolderTypes instead.
        /// </summary>
        public static string[] GetSupportedTurningHolderTypes()
        {
            return SupportedAssemblyTypes.Where(t => t is ExternalTurningHolder).Select(t => t.GetType().Name).OrderBy(t => t).ToArray();
        }


        /// <summary>
        /// Returns the supported types assignable to BoringBar.
        /// </summary>
        public static string[] GetSupportedBoringHolderTypes()
        {
            return SupportedAssemblyTypes.Where(t => t is BoringBar).Select(t => t.GetType().Name).OrderBy(t => t).ToArray();
        }

        /// <summary>
        /// Returns the supported types assignable to ThreadingHolder.
        /// </summary>
        public static string[] GetSupportedThreadingHolderTypes()
        {
            return SupportedAssemblyTypes.Where(t => t is ThreadingHolder).Select(t => t.GetType().Name).OrderBy(t => t).ToArray();
        }


        /// <summary>
        /// Returns the supported types assignable to PartingHolder.
        /// </summary>
        public static string[] GetSupportedPartingHolderTypes()
        {
            return SupportedAssemblyTypes.Where(t => t is PartingHolder).Select(t => t.GetType().Name).OrderBy(t => t).ToArray();
        }

        /// <summary>
        /// Returns the supported types assignable to GroovingHolder.
        /// </summary>
        public static string[] GetSupportedGroovingHolderTypes()
        {
            return SupportedAssemblyTypes.Where(t => t is GroovingHolder).Select(t => t.GetType().Name).OrderBy(t => t).ToArray();
        }

        /// <summary>
        /// Filters on DrillLatheHolder, returning the names of its supported subclasses in sorted
        /// order.
        /// </summary>
        public static string[] GetSupportedLatheDrillingHolderTypes()
        {
            return SupportedAssemblyTypes.Where(t => t is DrillLatheHolder).Select(t => t.GetType().Name).OrderBy(t => t).ToArray();
        }

    }

}
