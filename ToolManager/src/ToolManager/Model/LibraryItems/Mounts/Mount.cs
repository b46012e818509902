/*
 * Defines a mount item whose data is a model file path and a 3D position. It has no connections
 * and an empty, transparent profile. A new mount starts with an empty file name and a position of
 * (0, 0, 0). Validation uses the plain base constraint provider, copying goes through Absorb, and
 * IsSupported limits mounts to Mixed or Milling mode.
 */
using System;
using System.Collections.Generic;
using ToolManager.Model.Enums;
using ToolManager.Model.Geometry;
using ToolManager.Model.Parameters;
using ToolManager.Model.Shapes;
using ToolManager.Model.Shapes.Enums;

namespace ToolManager.Model.LibraryItems.Mounts
{
    /// <summary>
    /// A machine mount given by a 3D model file (MountFile) and the point where the holder sits on
    /// it (MountPositionX/Y/Z). It has no 2D profile and takes no children.
    /// </summary>
    public class Mount : Component, ICloneable<Mount>
    {
        public override string Name => Resources.Mount;
        public override string Keyword => "MOUNT";
        public override string ShapeCode => "N/A";

        public Mount()
        {
            ValidParameters.Add<MountFile>();
            ValidParameters.Add<MountPositionX>();
            ValidParameters.Add<MountPositionY>();
            ValidParameters.Add<MountPositionZ>();

            // The file name starts empty and the position at the origin.
            Parameters.Create<MountFile>("");
            Parameters.Create<MountPositionX>(0.0);
            Parameters.Create<MountPositionY>(0.0);
            Parameters.Create<MountPositionZ>(0.0);
        }

        /// <summary>
        /// A new empty dictionary on each read, so no Cutter connection is offered and nothing
        /// attaches below a mount.
        /// </summary>
        public override IDictionary<string, Connection> Connections => new Dictionary<string, Connection>();

        /// <summary>
        /// The plain base provider, so constraints come only from what the base class defines.
        /// </summary>
        public override ConstraintProviderBase ConstraintProvider => new ConstraintProviderBase(this);
        public override ParameterValidatorBase ParameterValidator => new ParameterValidatorBase(this, ConstraintProvider);

        /// <summary>A mount is drawn in 3D only: its profile is an empty, transparent shape.</summary>
        public override IShape GenerateShape()
        {
            // Cleared so no values from earlier drawings remain; this drawing reports none.
            ComputationDictionary.Clear();
            // Starts at (0,0) with no strokes, revolved with a default Revolve, drawn as
            // Transparent and tied to MountFile.
            var shape = new Shape(new Point(0, 0), EShapeType.Transparent, new List<IStroke>(), new Revolve(), typeof(MountFile));
            shape.Component = this;
            return shape;
        }

        public override bool IsSupported => base.IsSupported && (Settings.Default.Mode == EMode.Mixed || Settings.Default.Mode == EMode.Milling);

        public override ViewModel.Data.LibraryItemVM AsViewModel() => new ViewModel.Data.MountVM(this) { LibraryVM = ViewModel.Main.Instance.GetLibraryVM(Library) };

        public override LibraryItem CloneAsBase() => Clone();

        /// <summary>
        /// A default mount whose parameters and library are then taken from this one by Absorb.
        /// </summary>
        public Mount Clone()
        {
            var clone = new Mount();
            clone.Absorb(this);
            return clone;
        }

        public override void AbsorbAsBase(LibraryItem other)
        {
            // Null or any non-Mount item throws before Absorb is reached.
            if (other is not Mount)
                throw new ArgumentException("Argument must be Mount");
            Absorb(other);
        }
    }
}
