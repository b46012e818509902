/*
 * Defines the K-type external turning holder. Beyond the shared turning parameters, it adds
 * ExpectedInsertWidth, which shifts both the bottom width and the cutter position. The constructor
 * sets defaults and seeds a Cutter connection. The Connections getter rebuilds that connection on
 * each read, with its angle derived from HeadTopAngle. Clone and AbsorbAsBase work only with this
 * type.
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
	public class ExternalTurningKHolder : ExternalTurningHolder, ICloneable<ExternalTurningKHolder>
	{
		public override string Name => Resources.ExternalTurningKHolder;

		public override string Keyword => "TURNING HOLDER K";

		public override string ShapeCode => "K";

        public override Type DefaultCutter => typeof(TurningInsertC);

        public ExternalTurningKHolder()
		{
			ValidParameters.Add<HeadTopAngle>();
			ValidParameters.Add<FunctionalWidth>();
			ValidParameters.Add<UpperHeadWidth>();
			ValidParameters.Add<Orientation>();
			ValidParameters.Add<ExpectedInsertWidth>();
			Parameters.Create<HeadLength>(40.0);
			Parameters.Create<FunctionalWidth>(35.0);
			Parameters.Create<UpperHeadWidth>(14.0);
			Parameters.Create<ExpectedInsertWidth>(10.0);
			Parameters.Create<HeadTopAngle>(90.0);
			Parameters.Create<Orientation>(ParameterEnums.EOrientation.Left);
			// Seeds the Cutter entry so Connections can copy its ChildConnectionTransforms on the
			// first read; that read replaces this -10 transform.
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

		public override ConstraintProviderBase ConstraintProvider
		{
			get
			{
				return new ConstraintProviderExternalTurningKHolder(this);
			}
		}

		public override ParameterValidatorBase ParameterValidator
		{
			get
			{
				return new ParameterValidatorBase(this, ConstraintProvider);
			}
		}

		public override double GetBottomWidth()
		{
			// The expected insert width is also subtracted here. With the defaults, 35 - 10 - 12.5
			// = 12.5.
			return Parameters.Get<FunctionalWidth>() - Parameters.Get<ExpectedInsertWidth>() - Parameters.Get<ShankWidth>() / 2.0;
		}

		public override void AbsorbAsBase(LibraryItem other)
		{
			if (!(other is ExternalTurningKHolder))
			{
				// Null fails the is check as well, so it throws too.
				throw new ArgumentException("Argument must be ExternalTurningKHolder");
			}
			Absorb(other as ExternalTurningKHolder);
		}

		public override LibraryItem CloneAsBase()
		{
			return Clone();
		}

		public ExternalTurningKHolder Clone()
		{
			ExternalTurningKHolder externalTurningKHolder = new ExternalTurningKHolder();
			externalTurningKHolder.Absorb(this);
			return externalTurningKHolder;
		}

		public override IDictionary<string, Connection> Connections
		{
			get
			{
				// With the defaults, x = 35 - 12.5 = 22.5 and y = TotalLength (40 + 100 = 140)
				// minus 10 · tan(15°) ≈ 140 - 2.68 = 137.32. The degree value is passed through
				// ToRad because Math.Tan takes radians. The angle is 90 - 105 = -15. The earlier
				// ChildConnectionTransforms are copied into the new map, which replaces the field.
				IDictionary<string, Connection> dictionary = new Dictionary<string, Connection>
				{
					{
						"Cutter",
						new Connection(this)
						{
							Direction = new Vector(0.0, -1.0, 0.0),
							Transform = (new Point(Parameters.Get<FunctionalWidth>() - Parameters.Get<ShankWidth>() / 2.0, Parameters.Get<TotalLength>() - Parameters.Get<ExpectedInsertWidth>() * Math.Tan(15.0.ToRad()), Parameters.Get<ShankWidth>() / 2.0), Parameters.Get<HeadTopAngle>() - 105.0),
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
