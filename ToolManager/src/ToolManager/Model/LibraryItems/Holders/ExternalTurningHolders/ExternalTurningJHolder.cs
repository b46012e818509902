/*
 * Defines the J-type external turning holder. Its constructor adds head angle, width, upper head
 * width and orientation parameters with defaults, and seeds a Cutter connection. Each read of
 * Connections rebuilds that connection from FunctionalWidth, ShankWidth and TotalLength and keeps
 * its child transforms. Clone and AbsorbAsBase accept only this type, and the constraint provider
 * is specific to the J holder.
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
	public class ExternalTurningJHolder : ExternalTurningHolder, ICloneable<ExternalTurningJHolder>
	{
		public override string Name => Resources.ExternalTurningJHolder;

		public override string Keyword => "TURNING HOLDER J";

		public override string ShapeCode => "J";

        public override Type DefaultCutter => typeof(TurningInsertD);

        public ExternalTurningJHolder()
		{
			ValidParameters.Add<HeadTopAngle>();
			ValidParameters.Add<FunctionalWidth>();
			ValidParameters.Add<UpperHeadWidth>();
			ValidParameters.Add<Orientation>();
			Parameters.Create<HeadLength>(45.0);
			Parameters.Create<FunctionalWidth>(32.0);
			Parameters.Create<UpperHeadWidth>(32.0);
			Parameters.Create<HeadTopAngle>(35.0);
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

		public override double GetBottomWidth()
		{
			// With the defaults FunctionalWidth 32 and ShankWidth 25, this gives 32 - 12.5 = 19.5.
			return Parameters.Get<FunctionalWidth>() - Parameters.Get<ShankWidth>() / 2.0;
		}

		public override ConstraintProviderBase ConstraintProvider
		{
			get
			{
				return new ConstraintProviderExternalTurningJHolder(this);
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
			if (!(other is ExternalTurningJHolder))
			{
				// Null and other holder types both fail the is check and throw.
				throw new ArgumentException("Argument must be ExternalTurningJHolder");
			}
			Absorb(other as ExternalTurningJHolder);
		}

		public override LibraryItem CloneAsBase()
		{
			return Clone();
		}

		public ExternalTurningJHolder Clone()
		{
			// Starts from constructor defaults, which Absorb then overwrites with this holder's
			// values.
			ExternalTurningJHolder externalTurningJHolder = new ExternalTurningJHolder();
			externalTurningJHolder.Absorb(this);
			return externalTurningJHolder;
		}

		public override IDictionary<string, Connection> Connections
		{
			get
			{
				// With the defaults, the cutter point is x = 32 - 12.5 = 19.5, y = TotalLength =
				// 45 + 100 = 145, z = 12.5, with a -3 angle. The earlier ChildConnectionTransforms
				// are carried into the new map, which replaces the field.
				IDictionary<string, Connection> dictionary = new Dictionary<string, Connection>
				{
					{
						"Cutter",
						new Connection(this)
						{
							Direction = new Vector(0.0, -1.0, 0.0),
							Transform = (new Point(Parameters.Get<FunctionalWidth>() - Parameters.Get<ShankWidth>() / 2.0, Parameters.Get<TotalLength>(), Parameters.Get<ShankWidth>() / 2.0), -3.0),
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
