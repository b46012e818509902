/*
 * Component is the abstract base for library components. Each new component is given an
 * ItemUnitSystem parameter, set from the user's default settings, and an empty AssemblyNumber
 * list. Two components are equivalent when their runtime types match exactly and their parameters
 * are equivalent. Depth and child transform default to zero until a subclass overrides them.
 */
using System.Collections.Generic;
using ToolManager.Model.Geometry;
using ToolManager.Model.Parameters;
using ToolManager.Properties;
using ToolManager.Serialization;

namespace ToolManager.Model.LibraryItems;

public abstract class Component : LibraryItem
{
	public override string Name => Resources.Component;

	public abstract string Keyword { get;  }
	public abstract IDictionary<string, Connection> Connections { get; }

	public Component()
	{
		ValidParameters.Add<ItemUnitSystem>();
		ValidParameters.Add<AssemblyNumber>();

		Parameters.Create<ItemUnitSystem>(Properties.Settings.Default.ItemUnitSystem);
		Parameters.Create<AssemblyNumber>(new List<string>());
	}

	/// <summary>
	/// Requires a non-null other. A subclass instance never matches its base or sibling type, even
	/// when the parameters are identical.
	/// </summary>
	public override bool IsEquivalentTo(LibraryItem other)
	{
		if (other.GetType() != GetType())
		{
			return false;
		}

		if (!Parameters.IsEquivalentTo(other.Parameters))
		{
			return false;
		}

		return true;
	}

	public virtual double GetDepth() => 0;

	public virtual (Point, double) GetChildConnectionTransform(Component parent) => (new Point(0, 0, 0), 0);

	public override bool IsSupported => base.IsSupported;
	public override bool TypeHasBeenReplaced => base.TypeHasBeenReplaced;
}
