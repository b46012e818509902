/*
 * Defines the M-type external turning holder. Its constructor adds head angle, width, orientation
 * and head width parameters with defaults, and seeds a Cutter connection. The Connections getter
 * rebuilds that connection on each read from FunctionalWidth, ShankWidth and TotalLength. Clone
 * and AbsorbAsBase copy values only between M holders, and constraint checks use the M-specific
 * provider.
 */
using System;
using System.Collections.Generic;
using ToolManager.Extensions;
using ToolManager.Model.Enums;
using ToolManager.Model.Geometry;
using ToolManager.Model.LibraryItems.Cutters.TurningInsert;
using ToolManager.Model.Parameters;
using ToolManager.Model.Shapes;
using ToolManager.Model.Validation.Holder;
using ToolManager.ViewModel.Data;

namespace ToolManager.Model.LibraryItems.Holders.ExternalTurningHolders
{
	public class ExternalTurningMHolder : ExternalTurningHolder, ICloneable<ExternalTurningMHolder>
	{
		public override string Name => Resources.ExternalTurningMHolder;

		public override string Keyword => "TURNING HOLDER M";

		public override string ShapeCode => "M";

        public override Type DefaultCutter => typeof(TurningInsertC);

        public ExternalTurningMHolder()
		{
			ValidParameters.Add<HeadTopAngle>();
			ValidParameters.Add<FunctionalWidth>();
			ValidParameters.Add<Orientation>();
			ValidParameters.Add<HeadWidth>();
			Parameters.Create<HeadLength>(25.0);
			Parameters.Create<HeadWidth>(25.0);
			Parameters.Create<FunctionalWidth>(12.5);
			Parameters.Create<HeadTopAngle>(80.0);
			Parameters.Create<Orientation>(ParameterEnums.EOrientation.Left);
			// Seeds the Cutter entry so Connections can copy its ChildConnectionTransforms on the
			// first read; that read replaces the zero transform.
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

		public override ConstraintProviderBase ConstraintProvider
		{
			get
			{
				return new ConstraintProviderExternalTurningMHolder(this);
			}
		}

		public override ParameterValidatorBase ParameterValidator
		{
			get
			{
				return new ParameterValidatorBase(this, ConstraintProvider);
			}
		}

		public override void AbsorbAsBase(LibraryItem other)
		{
			if (!(other is ExternalTurningMHolder))
			{
				// Null fails the is check too and throws the same exception.
				throw new ArgumentException("Argument must be ExternalTurningMHolder");
			}
			Absorb(other as ExternalTurningMHolder);
		}

		public override LibraryItem CloneAsBase()
		{
			return Clone();
		}

		public ExternalTurningMHolder Clone()
		{
			// Starts from constructor defaults; Absorb then takes over this holder's parameter
			// values.
			ExternalTurningMHolder externalTurningMHolder = new ExternalTurningMHolder();
			externalTurningMHolder.Absorb(this);
			return externalTurningMHolder;
		}

		public override double GetBottomWidth()
		{
			// With the defaults FunctionalWidth 12.5 and ShankWidth 25, this is 12.5 - 12.5 = 0.
			return Parameters.Get<FunctionalWidth>() - Parameters.Get<ShankWidth>() / 2.0;
		}

		public override IDictionary<string, Connection> Connections
		{
			get
			{
				// With the defaults, the cutter sits at x = 0, y = TotalLength = 25 + 100 = 125, z
				// = 12.5, with a fixed 40 angle. The earlier ChildConnectionTransforms are copied
				// into the new map, which replaces the field.
				IDictionary<string, Connection> dictionary = new Dictionary<string, Connection>
				{
					{
						"Cutter",
						new Connection(this)
						{
							Direction = new Vector(0.0, -1.0, 0.0),
							Transform = (new Point(Parameters.Get<FunctionalWidth>() - Parameters.Get<ShankWidth>() / 2.0, Parameters.Get<TotalLength>(), Parameters.Get<ShankWidth>() / 2.0), 40.0),
							ChildConnectionTransforms = connections["Cutter"].ChildConnectionTransforms
						}
					}
				};
				connections = dictionary;
				return dictionary;
			}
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
