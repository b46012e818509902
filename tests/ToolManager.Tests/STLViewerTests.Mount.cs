/*
 * Builds a Mount's parameters and then repeats by hand how the viewer turns its STL file and X/Y/Z
 * position into a mount mesh and a position marker. It checks the marker's offset, and whether the
 * marker's minimum corner lies inside the mount mesh, both before and after X changes.
 */
using ToolManager.Model.LibraryItems.Mounts;
using ToolManager.Model.Parameters;
using ToolManager.STLViewer.STL_Tools;
using ToolManager.STLViewer.STL_Viewer.STL_Tools;
using Xunit;

namespace ToolManager.Tests
{
    /// <summary>STLViewer with a Mount: its file and X/Y/Z position, as MountEdit hands them to the viewer.</summary>
    public partial class STLViewerTests
    {
        [Fact]
        public void MountPositionPlacesTheOrigoMarkerOnItsModel()
        {
            // The position is chosen so that the marker's minimum corner falls inside the box
            // fixture at X 1.5 and outside it at X 30, as the two PointInsideSTL checks require.
            var mount = new Mount();
            mount.Parameters.Set<MountFile>(Data("box_ascii.stl"));
            mount.Parameters.Set<MountPositionX>(1.5);
            mount.Parameters.Set<MountPositionY>(10);
            mount.Parameters.Set<MountPositionZ>(20);

            // InitializeMount(file, x, y, z), then LoadModels.
            float[] model = STLExport.Get_Mesh_Vertices(new STLReader(mount.Parameters.Get<MountFile>("")).ReadFile());
            // Get takes a default and returns a double, and Vector3 holds floats, hence the casts.
            PositionMarker origo = LoadMarker(MarkerMesh(), new Vector3((float)mount.Parameters.Get<MountPositionX>(0d),
                (float)mount.Parameters.Get<MountPositionY>(0d), (float)mount.Parameters.Get<MountPositionZ>(0d)));
            AssertVector(1.5f, 10, 20, origo.Offset);
            Assert.True(STLManipulator.PointInsideSTL(origo.MinPos, model));

            // A changed X reaches the marker through SetMountPositionMarker.
            mount.Parameters.Set<MountPositionX>(30);
            // Y and Z are passed again because SetSTLOrigin takes the whole position, not a change
            // to it.
            origo.SetSTLOrigin(mount.Parameters.Get<MountPositionX>(0d), mount.Parameters.Get<MountPositionY>(0d), mount.Parameters.Get<MountPositionZ>(0d));
            AssertVector(30, 10, 20, origo.Offset);
            Assert.False(STLManipulator.PointInsideSTL(origo.MinPos, model));
        }
    }
}
