namespace ToolManager.Model.Enums.ParameterEnums;

/// <summary>
/// What side of the cutting insert the reference position is on.
/// </summary>
public enum EInsertSide
{
	/// <summary>
	/// Back and Front.
	/// </summary>
	Back,
	Front,
}

/// <summary>
/// How a calculation (e.g. absolute shank length) should be computed
/// </summary>
public enum EHolderOrigin
{
	/// <summary>
	/// Absolute or Relative.
	/// </summary>
	Absolute,
	Relative,
}
