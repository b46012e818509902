namespace ToolManager.Model.Parameters
{
    /// <summary>
    /// Marks a parameter whose value is an enum: read and written through the Enum overloads of
    /// ParameterContainer, shown as a choice of ValueName/ValueKeyword.
    /// </summary>
    public interface IEnumParameter
    {
    }

    /// <summary>
    /// Marks a parameter whose value is a list (holder segments, cutter strokes): read and written
    /// through the object overloads of ParameterContainer.
    /// </summary>
    public interface IListParameter
    {
    }

    /// <summary>
    /// Marks a derived parameter: computed by its item from the others, never serialized, and its
    /// own change does not start another computation.
    /// </summary>
    public interface IMetaParameter
    {
    }
}
