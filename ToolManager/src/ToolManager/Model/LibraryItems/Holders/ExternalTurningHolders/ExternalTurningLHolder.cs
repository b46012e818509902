/*
 * Defines the L-type external turning holder. Its constructor adds head angle, width, upper head
 * width and orientation parameters with defaults, and seeds a Cutter connection. Each read of
 * Connections rebuilds that connection from FunctionalWidth, ShankWidth and TotalLength and
 * carries the child transforms forward. Clone builds a default instance and absorbs this one, and
 * AbsorbAsBase rejects other types.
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
	public class ExternalTurningLHolder : ExternalTurningHolder, ICloneable<ExternalTurningLHolder>
	{
		public override string Name => Resources.ExternalTurningLHolder;

		public override string Keyword => "TURNING HOLDER L";

		public override string ShapeCode => "L";

        public override Type DefaultCutter => typeof(TurningInsertC);

        public ExternalTurningLHolder()
		{
			ValidParameters.Add<HeadTopAngle>();
			ValidParameters.Add<FunctionalWidth>();
			ValidParameters.Add<UpperHeadWidth>();
			ValidParameters.Add<Orientation>();
			Parameters.Create<HeadLength>(35.0);
			Parameters.Create<FunctionalWidth>(32.0);
			Parameters.Create<UpperHeadWidth>(8.66);
			Parameters.Create<HeadTopAngle>(80.0);
			Parameters.Create<Orientation>(ParameterEnums.EOrientation.Left);
			// Seeds the Cutter entry so the first read of Connections has
			// ChildConnectionTransforms to copy; that read replaces this -10 transform.
			connections = new Dictionary<string, Connection>
			{
				{
					"Cutter",
					new Connection(this)
					{
						Direction = new Vector(0.0, -1.0, 0.0),
						Transform = (new Point(0.0, 0.0, 0.0), -10.0)
					}
				}
			};
		}

		public override double GetBottomWidth()
		{
			// With the defaults FunctionalWidth 32 and ShankWidth 25, this is 32 - 12.5 = 19.5.
			return Parameters.Get<FunctionalWidth>() - Parameters.Get<ShankWidth>() / 2.0;
		}

		public override ConstraintProviderBase ConstraintProvider
		{
			get
			{
				return new ConstraintProviderExternalTurningLHolder(this);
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
			if (!(other is ExternalTurningLHolder))
			{
				// Null and other holder types both fail the is check and throw.
				throw new ArgumentException("Argument must be ExternalTurningLHolder");
			}
			Absorb(other as ExternalTurningLHolder);
		}

		public override LibraryItem CloneAsBase()
		{
			return Clone();
		}

		public ExternalTurningLHolder Clone()
		{
			// The new holder holds only constructor defaults until Absorb copies this one's values
			// into it.
			ExternalTurningLHolder externalTurningLHolder = new ExternalTurningLHolder();
			externalTurningLHolder.Absorb(this);
			return externalTurningLHolder;
		}

		public override IDictionary<string, Connection> Connections
		{
			get
			{
				// With the defaults, the cutter is at x = 19.5, y = TotalLength = 35 + 100 = 135,
				// z = 12.5, with a fixed -5 angle. The new map keeps the earlier
				// ChildConnectionTransforms and replaces the field for the next read.
				IDictionary<string, Connection> dictionary = new Dictionary<string, Connection>
				{
					{
						"Cutter",
						new Connection(this)
						{
							Direction = new Vector(0.0, -1.0, 0.0),
							Transform = (new Point(Parameters.Get<FunctionalWidth>() - Parameters.Get<ShankWidth>() / 2.0, Parameters.Get<TotalLength>(), Parameters.Get<ShankWidth>() / 2.0), -5.0),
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
