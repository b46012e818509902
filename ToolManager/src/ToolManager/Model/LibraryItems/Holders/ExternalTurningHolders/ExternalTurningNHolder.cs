/*
 * Abstract base for N-type external turning holders. It registers the width, orientation and head
 * width parameters, sets the orientation default to Left and seeds a Cutter connection for derived
 * holders.
 */
using System.Collections.Generic;
using ToolManager.Model.Enums;
using ToolManager.Model.Geometry;
using ToolManager.Model.Parameters;

namespace ToolManager.Model.LibraryItems.Holders.ExternalTurningHolders
{
	public abstract class ExternalTurningNHolder : ExternalTurningHolder
	{
		public override string Name => Resources.ExternalTurningNHolder;

		public ExternalTurningNHolder()
		{
			ValidParameters.Add<FunctionalWidth>();
			ValidParameters.Add<Orientation>();
			ValidParameters.Add<HeadWidth>();
			Parameters.Create<Orientation>(ParameterEnums.EOrientation.Left);
			// The Cutter entry exists from construction, so derived Connections getters can copy
			// its ChildConnectionTransforms.
			connections = new Dictionary<string, Connection>
			{
				{
					"Cutter",
					new Connection(this)
					{
						Direction = new Vector(0.0, -1.0, 0.0),
						Transform = (new Point(0.0, 0.0, 0.0), 0.0)
					}
				}
			};
		}

		public override bool IsSupported
		{
			get
			{
				return base.IsSupported;
			}
		}
	}
}
