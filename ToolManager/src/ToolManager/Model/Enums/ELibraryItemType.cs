/*
 * Distinguishes the three kinds of library item: assemblies, cutters and holders.
 */
namespace ToolManager.Model.Enums
{
    public enum ELibraryItemType
    {
        Assembly,
        Cutter,
        Holder
    }
}
