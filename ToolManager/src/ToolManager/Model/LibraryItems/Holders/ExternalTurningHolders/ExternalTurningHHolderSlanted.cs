/*
 * Defines the slanted H-type external turning holder. Its constructor registers UpperHeadWidth,
 * sets default head and width values and seeds a Cutter connection. The Connections getter later
 * rebuilds that connection from the current parameters. Width queries, cloning and absorbing all
 * read the same Parameters set, so a parameter change shows up in every derived value on the next
 * read.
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
	public class ExternalTurningHHolderSlanted : ExternalTurningHHolder, ICloneable<ExternalTurningHHolderSlanted>
	{
		public override string Name => Resources.ExternalTurningHHolderSlanted;

		public override string Keyword => "TURNING HOLDER H SLANTED";

		public override string ShapeCode => "H1";

        public override Type DefaultCutter => typeof(TurningInsertD);

        public ExternalTurningHHolderSlanted()
		{
			ValidParameters.Add<UpperHeadWidth>();
			Parameters.Create<HeadLength>(35.0);
			Parameters.Create<FunctionalWidth>(32.0);
			Parameters.Create<UpperHeadWidth>(16.0);
			Parameters.Create<HeadWidth>(27.0);
			// Seeds the Cutter entry so the first read of Connections can copy its
			// ChildConnectionTransforms; that read replaces the zero transform.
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
			// With FunctionalWidth 32 and a ShankWidth of 25, this gives 32 - 12.5 = 19.5;
			// GetMaxWidth returns the same value.
			return Parameters.Get<FunctionalWidth>() - Parameters.Get<ShankWidth>() / 2.0;
		}

		public override double GetMaxWidth()
		{
			return Parameters.Get<FunctionalWidth>() - Parameters.Get<ShankWidth>() / 2.0;
		}

		public override ConstraintProviderBase ConstraintProvider
		{
			get
			{
				return new ConstraintProviderExternalTurningHHolderSlanted(this);
			}
		}

		public override ParameterValidatorBase ParameterValidator
		{
			get
			{
				// Each read builds a new validator around a newly created constraint provider.
				return new ParameterValidatorBase(this, ConstraintProvider);
			}
		}

		public override void AbsorbAsBase(LibraryItem other)
		{
			if (!(other is ExternalTurningHHolderSlanted))
			{
				// Any other type, including null, fails the is check and throws here.
				throw new ArgumentException("Argument must be ExternalTurningHHolderSlanted");
			}
			Absorb(other as ExternalTurningHHolderSlanted);
		}

		public override LibraryItem CloneAsBase()
		{
			return Clone();
		}

		public ExternalTurningHHolderSlanted Clone()
		{
			ExternalTurningHHolderSlanted externalTurningHHolderSlanted = new ExternalTurningHHolderSlanted();
			// The copy starts from constructor defaults, and Absorb then takes its values from
			// this instance.
			externalTurningHHolderSlanted.Absorb(this);
			return externalTurningHHolderSlanted;
		}

		public override IDictionary<string, Connection> Connections
		{
			get
			{
				// Each read builds a new dictionary that places the cutter at x = FunctionalWidth
				// - ShankWidth/2, y = TotalLength, z = ShankWidth/2 with a -17.5 angle. It carries
				// the earlier ChildConnectionTransforms forward and stores the result so the next
				// read can do the same.
				IDictionary<string, Connection> dictionary = new Dictionary<string, Connection>
				{
					{
						"Cutter",
						new Connection(this)
						{
							Direction = new Vector(0.0, -1.0, 0.0),
							Transform = (new Point(Parameters.Get<FunctionalWidth>() - Parameters.Get<ShankWidth>() / 2.0, Parameters.Get<TotalLength>(), Parameters.Get<ShankWidth>() / 2.0), -17.5),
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
