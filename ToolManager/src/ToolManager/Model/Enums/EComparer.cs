/*
 * Lists the six relational operators, from greater-than through not-equal.
 */
namespace ToolManager.Model.Enums
{
    public enum EComparer 
    {
        GreaterThan,
        GreaterThanOrEqualTo,
        LessThan,
        LessThanOrEqualTo,
        Equal,
        NotEqual
    }
}
