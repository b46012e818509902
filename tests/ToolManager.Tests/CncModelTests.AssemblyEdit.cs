using ToolManager.Model.Enums.ParameterEnums;
using ToolManager.Model.LibraryItems;
using ToolManager.Model.LibraryItems.Cutters.Mill;
using ToolManager.ViewModel;
using ToolManager.ViewModel.Data;
using ToolManager.ViewModel.Edit;
using Xunit;

namespace ToolManager.Tests
{
    public partial class CncModelTests
    {
        // Job: a component opened from an assembly's tree and saved takes its place in the
        // assembly being edited, which keeps the cutter under it and notes the change.
        [Fact]
        public void ComponentEditedInsideAssemblyIsInAssemblyAfterSave()
        {
            Base.ResetInstance();
            Main.ResetInstance();
            var assemblyEdit = new AssemblyEdit((AssemblyVM)new Assembly(EAssemblyType.Milling).AsViewModel());
            Base.Instance.Push(assemblyEdit, _ => { });

            assemblyEdit.Root[0].DoubleClickCommand.Execute(null);
            var holderEdit = (ComponentEdit)Base.Instance.SubWindow;
            holderEdit.CloneVM.Description = "edited holder";
            holderEdit.SaveCommand.Execute(null);

            Assert.Same(assemblyEdit, Base.Instance.SubWindow);
            Assert.Same(holderEdit.CloneVM.Item, assemblyEdit.Assembly.Root.Component);
            Assert.Equal("edited holder", assemblyEdit.Root[0].Component.Parameters.Get<Model.Parameters.Description>(""));
            Assert.IsAssignableFrom<Mill>(assemblyEdit.Assembly.Root["Cutter"].Component);
            Assert.True(assemblyEdit.ChangesDetected);
        }
    }
}
