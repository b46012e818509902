/*
 * Holds the geometry and settings shared by the external turning holders. The constructor
 * registers shank and head parameters with defaults. GenerateShape records generator values keyed
 * by the item's guid. TotalLength is derived as HeadLength + ShankLength. The width queries
 * measure from the shank centre, and support depends on the application mode.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ToolManager.Model.Enums;
using ToolManager.Model.Parameters;
using ToolManager.Model.Shapes;
using ToolManager.ViewModel.Data;

namespace ToolManager.Model.LibraryItems.Holders.ExternalTurningHolders
{
	public abstract class ExternalTurningHolder : Holder
	{
		/// <summary>
		/// Cutter connection map that the derived holders seed in their constructors and replace on
		/// each read of Connections.
		/// </summary>
		protected IDictionary<string, Connection> connections;

		public ExternalTurningHolder()
		{
			ValidParameters.Add<ShankLength>();
			ValidParameters.Add<ShankWidth>();
			ValidParameters.Add<HeadLength>();
			Parameters.Create<ShankLength>(100.0);
			Parameters.Create<ShankWidth>(25.0);
		}

		public override IShape GenerateShape()
		{
			string guid = Parameters.Get<ItemGuid>().ToString();
			ComputationDictionary.Clear();
			// Earlier results are cleared first. Each value the generator reports under key k is
			// then stored under the guid string followed by k.
			return ShapeGenerator.GenerateExternalTurningHolderShape(this, delegate(string k, double v)
			{
				ComputationDictionary[guid + k] = v;
			});
		}

		public override string Name => Resources.ExternalTurningHolder;

		protected override void ComputeMetaParameter(Parameter param)
		{
			if (!(param is TotalLength totalLengthParam))
			{
				// TotalLength is the only meta parameter handled here; any other parameter throws.
				throw new ArgumentException("Parameter type not recognized");
			}
			totalLengthParam.Value = Parameters.Get<HeadLength>() + Parameters.Get<ShankLength>();
		}

		public override double GetMaxWidth()
		{
			// Takes the larger of ShankWidth and HeadWidth (or FunctionalWidth, or 0 when neither
			// exists), minus half the shank. For example, shank 25 and head 27 give 27 - 12.5 =
			// 14.5.
			return Math.Max(Parameters.Get<ShankWidth>(), Parameters.GetParameter<HeadWidth>()?.Value ?? (Parameters.GetParameter<FunctionalWidth>()?.Value ?? 0.0)) - Parameters.Get<ShankWidth>() / 2.0;
		}

		public override double GetTopWidth()
		{
			return Parameters.Get<ShankWidth>() / 2.0;
		}

		public override double GetBottomWidth()
		{
			return 0.0;
		}

		public override double GetDepth()
		{
			return Parameters.Get<ShankWidth>();
		}

		public override bool IsSupported
		{
			get
			{
				if (base.IsSupported)
				{
					// Turning holders are supported only when the mode is Both or Turning.
					if (global::ToolManager.Properties.Settings.Default.Mode != EMode.Both)
					{
						return global::ToolManager.Properties.Settings.Default.Mode == EMode.Turning;
					}
					return true;
				}
				return false;
			}
		}

		public override LibraryItemVM AsViewModel()
		{
			return new ExternalTurningHolderVM(this)
			{
				LibraryVM = global::ToolManager.ViewModel.Main.Instance.GetLibraryVM(Library)
			};
		}
	}
}
