/*
 * Lets dialogs ask which unit a measurement uses and how many digits and trailing zeros to show.
 */
namespace ToolManager.Helpers
{
    using Model.Enums;

    public interface DialogBindingContext
    {
        EUnit GetInterfaceUnit(EMeasurement measure);

        int NumberOfDigits(EUnit unit);

        bool TrailingZero(EUnit unit);
    }
}
