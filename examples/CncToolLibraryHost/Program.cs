using System;
using System.IO;
using System.Linq;
using System.Xml;
using ToolManager.Helpers;
using ToolManager.Model.Enums;
using ToolManager.Model.Enums.ParameterEnums;

// Does what the native CAM host does with the tool library's integer-handle API: hands it a
// library's XML, lists the items, reads and changes a parameter, puts a holder and a cutter into an
// assembly, takes the XML back and saves it. Every call that fails gives the host an error code.
// With --dialog (Windows) it then opens the tool-library dialog on the library.
class Program
{
    static int Main(string[] args)
    {
        bool dialog = args.Contains("--dialog");
        var files = args.Where(a => a != "--dialog").ToArray();
        if (files.Length == 0)
        {
            string dir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Libraries");
            files = new[] { "Milling.tmlib", "Turning.tmlib", "OutOfRange.tmlib" }.Select(f => Path.Combine(dir, f)).ToArray();
        }
        int failures = 0;
        foreach (var file in files)
        {
            try
            {
                Run(file, dialog);
            }
            catch (CppHelper.ErrorCodeException e)
            {
                Console.WriteLine($"  error {(int)e.ErrorCode} {e.ErrorCode}: {e.Message}");
                failures++;
            }
        }
        return failures;
    }

    static void Run(string file, bool dialog)
    {
        Console.WriteLine($"{Path.GetFileName(file)}");
        string xml = File.ReadAllText(file);
        int library = CppHelper.XMLToLibrary(xml);
        Console.WriteLine($"  library handle {library}");

        // The host keeps the XML it handed over; the items are the elements carrying an ItemGuid.
        var doc = new XmlDocument();
        doc.LoadXml(xml);
        var guids = doc.SelectNodes("/Library/*/Parameter[@Type='ItemGuid']").Cast<XmlNode>().Select(n => n.InnerText.Trim()).ToList();
        string holder = null, cutter = null;
        foreach (var guid in guids)
        {
            string type = CppHelper.GetItemType(library, guid);
            Console.WriteLine($"  item {CppHelper.GetParameterValueInt(library, "ItemNumber", guid)}: {type} \"{CppHelper.GetParameterValueString(library, "Description", guid)}\" {guid}");
            if (holder == null && CppHelper.SupportedHolders.Contains(type)) holder = guid;
            if (cutter == null && CppHelper.SupportedCutters.Contains(type)) cutter = guid;
        }

        // Read and change the cutter's first diameter.
        string parameter = Enumerable.Range(0, CppHelper.GetItemActiveParametersCount(library, cutter))
            .Select(i => CppHelper.GetItemActiveParametersAt(library, cutter, i))
            .First(p => p.EndsWith("Diameter") && CppHelper.GetParameterValueType(p) == EParameterValueType.Double);
        double value = CppHelper.GetParameterValueDouble(library, parameter, cutter);
        CppHelper.SetParameterValueDouble(library, parameter, cutter, value + 2);
        Console.WriteLine($"  {parameter}: {value} -> {CppHelper.GetParameterValueDouble(library, parameter, cutter)}");

        // The holder becomes the root of a new assembly, the cutter goes under its "Cutter" key.
        string assembly = CppHelper.CreateAssemblyWithRoot(library, holder);
        CppHelper.AttachItemToAssembly(library, assembly, cutter, "Cutter");
        Console.WriteLine($"  assembly {CppHelper.GetParameterValueInt(library, "ItemNumber", assembly)} ({CppHelper.GetAssemblyMetaType(library, assembly)}): root {CppHelper.GetAssemblyComponentFromKey(library, assembly, "Root")}, cutter {CppHelper.GetAssemblyComponentFromKey(library, assembly, "Cutter")}");
        int errors = CppHelper.GetAssemblyErrorsCount(library, assembly);
        for (int i = 0; i < errors; i++)
            Console.WriteLine($"  assembly error: {CppHelper.GetAssemblyErrorsAt(library, assembly, i)}");

        string output = Path.Combine(Path.GetDirectoryName(Path.GetFullPath(file)), Path.GetFileNameWithoutExtension(file) + ".out.tmlib");
        File.WriteAllText(output, CppHelper.GetStateXML(library));
        Console.WriteLine($"  written {output} ({CppHelper.GetStateXMLLength(library) - 1} characters)");

        if (dialog && Environment.OSVersion.Platform == PlatformID.Win32NT)
        {
            // The library is the current document; the libraries of its folder are listed below it.
            var folders = new[] { Path.GetDirectoryName(Path.GetFullPath(file)) };
            CppHelper.ShowManager(library, EMode.Mixed, folders, System.Globalization.CultureInfo.CurrentUICulture.Name,
                EUnitSystem.Metric, CppHelper.GetLibrariesOrderString(folders));
        }
        CppHelper.Destroy(library);
    }
}
