/*
 * Static entry points that take an integer library handle and an item GUID string, and either add
 * default generic turning tools or answer questions about assemblies. The questions cover
 * orientation, radius compensation, tooltip points, profiles, validation messages, type names, and
 * parameter metadata for an editor. Nearly every call resolves the library with GetLibrary, finds
 * the item with GetItemWithGuid and casts it with GetAsAssembly, keeping nothing between calls.
 * Lists and strings are exposed as Count/At and Length/At pairs, and each call rebuilds its
 * sequence from the current library.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ToolManager.Model;
using ToolManager.Model.Enums;
using ToolManager.Model.Enums.ParameterEnums;
using ToolManager.Model.Geometry;
using ToolManager.Model.LibraryItems;
using ToolManager.Model.LibraryItems.Cutters;
using ToolManager.Model.LibraryItems.Cutters.Drill;
using ToolManager.Model.LibraryItems.Holders.BoringBars;
using ToolManager.Model.Parameters;

namespace ToolManager.Helpers
{
	public static partial class CppHelper
	{
		/// <summary>
		/// The number-based overloads pass an empty id, and the id-based ones pass number 0. Each
		/// returns the GUID text of the assembly that AddDefaultAssemblyToState created.
		/// </summary>
		public static string AddDefaultGenericGroovingTool(int libraryPtr, int number)
		{
			return AddDefaultAssemblyToState(libraryPtr, EAssemblyType.Grooving, number, "").Parameters.Get<ItemGuid>(Guid.Empty).ToString();
		}

		public static string AddDefaultGenericLatheDrillingTool(int libraryPtr, string id)
        {
            return AddDefaultAssemblyToState(libraryPtr, EAssemblyType.LatheDrilling, 0, id).Parameters.Get<ItemGuid>(Guid.Empty).ToString();
        }

		public static string AddDefaultGenericLatheDrillingTool(int libraryPtr, int number)
		{
			return AddDefaultAssemblyToState(libraryPtr, EAssemblyType.LatheDrilling, number, "").Parameters.Get<ItemGuid>(Guid.Empty).ToString();
		}

		public static string AddDefaultGenericPartingTool(int libraryPtr, int number)
		{
			return AddDefaultAssemblyToState(libraryPtr, EAssemblyType.Parting, number, "").Parameters.Get<ItemGuid>(Guid.Empty).ToString();
		}

		public static string AddDefaultGenericPartingTool(int libraryPtr, string id)
		{
			return AddDefaultAssemblyToState(libraryPtr, EAssemblyType.Parting, 0, id).Parameters.Get<ItemGuid>(Guid.Empty).ToString();
		}

		public static double GetGenericAssemblyOrientation(int libraryPtr, string guid)
		{
			var a = GetAsAssembly(GetItemWithGuid(GetLibrary(libraryPtr), guid));

		    // An assembly without a root is passed to NullCheck with a BadGuid error code before
		    // GetOrientation is read.
		    NullCheck(a.Root, new ErrorCodeException(APIErrorCode.BadGuid, $"Assembly with GUID: {guid} has null root!"));

            return a.GetOrientation;
		}

		public static double GetGenericRadiusCompensation(int libraryPtr, string guid)
		{
			var a = GetAsAssembly(GetItemWithGuid(GetLibrary(libraryPtr), guid)).Root;

		    NullCheck(a,new ErrorCodeException(APIErrorCode.BadGuid, $"Assembly with GUID: {guid} has null root!"));

            // The cutter is taken from the root's "Cutter" slot and checked the same way as the
            // root before its radius compensation is asked for.
            var cutter = GetAsCutter(a["Cutter"].Component);
		    NullCheck(cutter, new ErrorCodeException(APIErrorCode.BadGuid, $"Assembly with GUID: {guid} has null cutter!"));

            return cutter.GetRadiusCompensation();
		}

		public static Point GetGenericTooltipPoint(int libraryPtr, string guid)
		{
			var a = GetAsAssembly(GetItemWithGuid(GetLibrary(libraryPtr), guid));

			// Milling assemblies go through MapMillingToolPoint and every other type through
			// MapTurningToolPoint, both starting from the same oriented cutter point.
			return a.Parameters.Get<AssemblyType>(EUnitSystem.Metric) != EAssemblyType.Milling ? MapTurningToolPoint(AssemblyHelper.ComputeOrientedCutterPoint(a)) : MapMillingToolPoint(AssemblyHelper.ComputeOrientedCutterPoint(a));
		}

		public static Point GetGenericToolTipCenterPoint(int libraryPtr, string guid)
		{
			var a = GetAsAssembly(GetItemWithGuid(GetLibrary(libraryPtr), guid));

			// Only turning and boring assemblies have a turning center, so every other type yields
			// the origin.
			if (a.Parameters.Get<AssemblyType>(EUnitSystem.Metric) != EAssemblyType.Turning && a.Parameters.Get<AssemblyType>(EUnitSystem.Metric) != EAssemblyType.Boring)
			{
				return new Point(0, 0);
			}

			// A clone is used so that switching the cutter point index to TurningCenter leaves the
			// stored assembly unchanged. The result is center minus tip: a tip at (10,5) and a
			// center at (9,4) give (-1,-1) before mapping.
			var b = a.Clone();
			b.Parameters.Set<ToolManager.Model.Parameters.CutterPointIndex>(ECutterPointIndex.TurningCenter);

			var c = AssemblyHelper.ComputeOrientedCutterPoint(b);
			var d = AssemblyHelper.ComputeOrientedCutterPoint(a);
			return MapTurningToolPoint(c - d);
		}

		public static Point GetGenericTooltipOffset(int libraryPtr, string guid) 
		{
			// Returns exactly the tooltip point, so the offset and the point always agree.
			return GetGenericTooltipPoint(libraryPtr, guid);
		}

		public static ECutterPointIndex GetGenericTooltipIndex(int libraryPtr, string guid)
		{
			var tool = GetAsAssembly(GetItemWithGuid(GetLibrary(libraryPtr), guid));
			return MapInternalCutterPointIndexToExternal(tool.Parameters.Get<ToolManager.Model.Parameters.CutterPointIndex>(EUnitSystem.Metric));
		}

		public static int GetGenericToolProfile(int state, string guid)
		{
			var asm = GetAsAssembly(GetItemWithGuid(GetLibrary(state), guid));

			// The profile is handed to Alloc, and the integer handle it returns goes back to the
			// caller.
			return Alloc(GetProfile(asm));
		}

		#region Popup list GUI

		/// <summary>
		/// Lazy sequence of error texts, in this order: a duplicate number, a duplicate id,
		/// assembly parameter errors, root component errors, then cutter errors. Messages of any
		/// type other than Error are skipped. Because it is re-run on every call, counts and
		/// indexes match only while the library stays unchanged between calls.
		/// </summary>
		private static IEnumerable<string> GetAssemblyErrors(int state, string guid)
		{
			var lib = GetLibrary(state);
			var assembly = GetAsAssembly(GetItemWithGuid(lib, guid));

			// The number clashes when any other assembly (one with a different GUID) has the same
			// ItemNumber.
			if (lib.OfType<Assembly>().Where(a => a.Parameters.Get<ItemGuid>() != assembly.Parameters.Get<ItemGuid>()).Where(a => a.Parameters.Get<ItemNumber>() == assembly.Parameters.Get<ItemNumber>()).Any())
			{
				yield return Resources.NumberIsNotUnique;
			}

			// The id of a fresh CommonDrill serves as a reference value. Other assemblies carrying
			// that id are ignored, so two assemblies that both have it are not reported as
			// duplicates.
			var reference = new CommonDrill();
			if (lib.OfType<Assembly>().Where(a => a.Parameters.Get<ItemGuid>() != assembly.Parameters.Get<ItemGuid>()).Where(a => a.Parameters.Get<ItemId>() != reference.Parameters.Get<ItemId>()).Where(a => a.Parameters.Get<ItemId>() == assembly.Parameters.Get<ItemId>()).Any())
			{
				yield return Resources.IdIsNotUnique;
			}

			#region Assembly-level parameter validation

			var errs = assembly.ParameterValidator.ValidateAll();
			foreach (var err in errs.Values)
			{
				foreach (var msg in err.Messages.Where(m => m.Type == Model.Enums.EMessageType.Error))
				{
					yield return msg.Message;
				}
			}

			#endregion

			#region Toml-level parameter validation

			var errs1 = assembly.Root.Component.ParameterValidator.ValidateAll();
			foreach (var err in errs1.Values)
			{
				foreach (var msg in err.Messages.Where(m => m.Type == Model.Enums.EMessageType.Error))
				{
					yield return msg.Message;
				}
			}

			// The cutter slot may be empty; the empty dictionary then contributes no messages.
			var errs2 = assembly.Root["Cutter"].Component?.ParameterValidator.ValidateAll() ?? new Dictionary<Parameter, ParameterError>();
			foreach (var err in errs2.Values)
			{
				foreach (var msg in err.Messages.Where(m => m.Type == Model.Enums.EMessageType.Error))
				{
					yield return msg.Message;
				}
			}

			#endregion
		}

		public static int GetAssemblyErrorsCount(int state, string guid)
		{
			return GetAssemblyErrors(state, guid).Count();
		}

		public static int GetAssemblyErrorsAtLength(int state, string guid, int position)
		{
			// Returns one more than the message length, e.g. 15 for a 14-character message.
			return GetElementAt(GetAssemblyErrors(state, guid), position).Length + 1;
		}

		public static string GetAssemblyErrorsAt(int state, string guid, int position)
		{
			return GetElementAt(GetAssemblyErrors(state, guid), position);
		}

		public static int GetAssemblyGuidCount(int state)
		{
			return GetLibrary(state).OfType<Assembly>().Count();
		}

		public static string GetAssemblyGuidAt(int state, int position)
		{
			// The position indexes the library's assemblies in enumeration order, the same
			// sequence GetAssemblyGuidCount counts.
			var a = GetElementAt(GetLibrary(state).OfType<Assembly>(), position);
			return a.Parameters.Get<ItemGuid>().ToString();
		}

		public static string GetAssemblyMetaType(int state, string guid)
		{
			var asm = GetAsAssembly(GetItemWithGuid(GetLibrary(state), guid));
			// Turning, Milling and None are reported by name. Any other computed type, e.g.
			// Boring, is reported as "Turning".
			switch (asm.ComputeAssemblyType())
            {
                case EAssemblyType.Turning:
				    return EAssemblyType.Turning.ToString();
                case EAssemblyType.Milling:
                    return EAssemblyType.Milling.ToString();
                case EAssemblyType.None:
                    return EAssemblyType.None.ToString();
			    default: { return "Turning"; }
			}
		}

		/// <summary>
		/// Mirrors GetItemType and returns the length of that same string.
		/// </summary>
		public static int GetItemTypeLength(int state, string guid)
		{
			var item = GetItemWithGuid(GetLibrary(state), guid);
			// The exact type name is compared, so a subclass of Assembly falls to the else branch
			// and reports its own class name.
			if (item.GetType().Name == nameof(Assembly))
			{
				var asm = GetAsAssembly(item);

				var asmtype = asm.ComputeAssemblyType();
				// An assembly with no computed type is reported as "Assembly". A boring bar root
				// then overrides either result with "Boring".
				string result = asmtype == EAssemblyType.None ? nameof(Assembly) : asmtype.ToString();

				if (asm.Root.Component is BoringBar)
				{
					result = EAssemblyType.Boring.ToString();
				}

				return result.Length;
			}
			else
			{
				return item.GetType().Name.Length;
			}
		}

		public static string GetItemType(int state, string guid)
        {
            var item = GetItemWithGuid(GetLibrary(state), guid);
            if (item.GetType().Name == nameof(Assembly))
            {
                var asm = GetAsAssembly(item);

                var asmtype = asm.ComputeAssemblyType();
                string result = asmtype == EAssemblyType.None ? nameof(Assembly) : asmtype.ToString();

                if (asm.Root.Component is BoringBar)
                {
                    result = EAssemblyType.Boring.ToString();
                }

                return result;
            }
            else
            {
                return item.GetType().Name;
            }
        }

        #endregion
        #region Editor GUI

        public static EParameterValueType GetParameterValueType(string typeStr)
		{
			var p = GetParameter(typeStr);

			// The runtime value picks Integer, Double or String. Other values are String or Enum
			// by the helper checks, and anything else throws BadParameterType.
			switch (p.ObjectValue)
			{
				case int _: return EParameterValueType.Integer;
				case double _: return EParameterValueType.Double;
				case string _: return EParameterValueType.String;
				default:
					{
						if (IsStringParameter(p))
						{
							return EParameterValueType.String;
						}
						if (IsEnumParameter(p))
						{
							return EParameterValueType.Enum;
						}

						throw new ErrorCodeException(APIErrorCode.BadParameterType, $"Parameter: {typeStr} has unexpected value type.");
					}
			}
		}

	    private static int GetParameterEnumElementCount(Parameter parameter)
		{
			if (!IsEnumParameter(parameter))
			{
				throw new ErrorCodeException(APIErrorCode.BadParameterType, $"Parameter: {parameter.Name} has unexpected value type.");
			}

			// For CutterPointIndex, two fewer values are counted than the enum defines; an enum
			// with 6 values gives 4. A caller walking positions 0 to count-1 therefore never
			// reaches the last two names from Enum.GetNames.
			return parameter is Model.Parameters.CutterPointIndex ? Enum.GetValues(parameter.ObjectValue.GetType()).Length - 2 : Enum.GetValues(parameter.ObjectValue.GetType()).Length;
		}
		public static int GetParameterEnumElementCount(string typeStr)
		{
			return GetParameterEnumElementCount(GetParameter(typeStr));
		}
		/// <summary>
		/// Unlike GetAssemblyErrorsAtLength, no extra character is added to the length.
		/// </summary>
		public static int GetParameterEnumElementAtLength(string typeStr, int position)
		{
			return GetParameterEnumElementAt(typeStr, position).Length;
		}
		public static string GetParameterEnumElementAt(string typeStr, int position)
		{
			if (!IsEnumParameter(GetParameter(typeStr)))
			{
				throw new ErrorCodeException(APIErrorCode.BadParameterType, $"Parameter: {typeStr} has unexpected value type.");
			}

			// The position indexes Enum.GetNames, which is ordered by underlying value. A position
			// outside the array throws IndexOutOfRangeException.
			return Enum.GetNames(GetParameter(typeStr).ObjectValue.GetType())[position];
		}
        #endregion

    }
}
