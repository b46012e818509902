/*
 * Typed clone contract returning T, avoiding the object cast of System.ICloneable.
 */
namespace ToolManager.Model
{
    public interface ICloneable<T>
    {
        T Clone();
    }
}
