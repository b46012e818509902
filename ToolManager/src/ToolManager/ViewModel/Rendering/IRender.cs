/*
 * Anything with a parameterless Render method; IUpDown extends it.
 */
namespace ToolManager.ViewModel.Rendering
{
    public interface IRender
    {
        void Render();
    }
}
