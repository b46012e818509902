namespace toolmanager.Frontend
{
    /// <summary>
    /// The program pages of the tool kinds (Frontend, IXLELIN, RENRILOR): the unscrew-program
    /// converters need the number of the program the page edits.
    /// </summary>
    public interface IProgramPage
    {
        ushort programNumber { get; }
    }

    public partial class ProgramPage : IProgramPage
    {
    }
}

namespace toolmanager.Frontend.IXLELIN
{
    public partial class ProgramPage : IProgramPage
    {
    }
}

namespace toolmanager.Frontend.RENRILOR
{
    public partial class ProgramPage : IProgramPage
    {
    }
}
