/*
 * Defines the standard H-type external turning holder. Its constructor adds HeadTopAngle, sets
 * default head and width values and seeds a Cutter connection. The Connections getter rebuilds
 * that connection from the current parameters on every read. Cloning creates a default instance
 * and absorbs this one into it, so the clone's values come from Absorb rather than from the
 * constructor.
 */
using System;
using System.Collections.Generic;
using ToolManager.Extensions;
using ToolManager.Model.Geometry;
using ToolManager.Model.LibraryItems.Cutters.TurningInsert;
using ToolManager.Model.Parameters;
using ToolManager.Model.Shapes;
using ToolManager.Model.Validation.Holder;
using ToolManager.ViewModel.Data;

namespace ToolManager.Model.LibraryItems.Holders.ExternalTurningHolders
{
	public class ExternalTurningHHolderStandard : ExternalTurningHHolder, ICloneable<ExternalTurningHHolderStandard>
	{
		public override string Name => Resources.ExternalTurningHHolderStandard;

		public override string Keyword => "TURNING HOLDER H STANDARD";

		public override string ShapeCode => "H";

        public override Type DefaultCutter => typeof(TurningInsertC);

        public ExternalTurningHHolderStandard()
		{
			ValidParameters.Add<HeadTopAngle>();
			Parameters.Create<HeadLength>(25.0);
			Parameters.Create<HeadWidth>(25.0);
			Parameters.Create<FunctionalWidth>(12.5);
			Parameters.Create<HeadTopAngle>(100.0);
			// Seeds the Cutter entry so the first read of Connections finds
			// ChildConnectionTransforms to copy; that read replaces the zero transform.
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
				return new ConstraintProviderExternalTurningHHolderStandard(this);
			}
		}

		public override ParameterValidatorBase ParameterValidator
		{
			get
			{
				// A new validator and a new constraint provider are built on every read.
				return new ParameterValidatorBase(this, ConstraintProvider);
			}
		}

		public override void AbsorbAsBase(LibraryItem other)
		{
			if (!(other is ExternalTurningHHolderStandard))
			{
				// Null also fails the is check, so it throws the same ArgumentException.
				throw new ArgumentException("Argument must be ExternalTurningHHolderStandard");
			}
			Absorb(other as ExternalTurningHHolderStandard);
		}

		public override LibraryItem CloneAsBase()
		{
			return Clone();
		}

		public ExternalTurningHHolderStandard Clone()
		{
			// The new instance holds only constructor defaults until Absorb copies this holder's
			// values into it.
			ExternalTurningHHolderStandard externalTurningHHolderStandard = new ExternalTurningHHolderStandard();
			externalTurningHHolderStandard.Absorb(this);
			return externalTurningHHolderStandard;
		}

		public override double GetBottomWidth()
		{
			// With the default FunctionalWidth of 12.5 and a ShankWidth of 25, this is 12.5 - 12.5
			// = 0.
			return Parameters.Get<FunctionalWidth>() - Parameters.Get<ShankWidth>() / 2.0;
		}

		public override IDictionary<string, Connection> Connections
		{
			get
			{
				// Rebuilt on every read. The cutter sits at x = FunctionalWidth - ShankWidth/2, y
				// = TotalLength, z = ShankWidth/2 with a 50 angle. The stored
				// ChildConnectionTransforms are kept, and the new map replaces the field.
				IDictionary<string, Connection> dictionary = new Dictionary<string, Connection>
				{
					{
						"Cutter",
						new Connection(this)
						{
							Direction = new Vector(0.0, -1.0, 0.0),
							Transform = (new Point(Parameters.Get<FunctionalWidth>() - Parameters.Get<ShankWidth>() / 2.0, Parameters.Get<TotalLength>(), Parameters.Get<ShankWidth>() / 2.0), 50.0),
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
