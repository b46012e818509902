using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ToolManager.Model;
using ToolManager.Serialization;

namespace ToolManager.Helpers
{
    /// <summary>
    /// Reads and writes library files (*.tmlib, one library each, XML). A folder of such files is a
    /// group of libraries; libraries that could not be read are listed in LibraryErrors.
    /// </summary>
    public class PersistentDataManager
    {
        public const string LibraryExtension = ".tmlib";

        /// <summary>The libraries the last load could not read (their paths).</summary>
        public List<DeserializeErrorInformation> LibraryErrors { get; } = new List<DeserializeErrorInformation>();

        /// <summary>
        /// The libraries of each folder, ordered by their ListOrderChar (taken from librariesOrder,
        /// keyed by library name, where given). Without contents only names and paths are read.
        /// </summary>
        public Dictionary<string, List<Library>> LoadDirectories(string[] paths, bool loadContents = true, Dictionary<string, char> librariesOrder = null)
        {
            var result = new Dictionary<string, List<Library>>();
            foreach (var folder in paths)
            {
                var libraries = new List<Library>();
                foreach (var file in LibraryFiles(folder))
                {
                    var library = loadContents ? LoadLibrary(file) : new Library(new DeserializeErrorInformation(file)) { ContentsLoaded = false };
                    if (library == null)
                        continue;

                    library.Name = Path.GetFileNameWithoutExtension(file);
                    library.Path = file;
                    if (librariesOrder != null && librariesOrder.TryGetValue(library.Name, out var order))
                        library.ListOrderChar = order;
                    libraries.Add(library);
                }
                result[folder] = libraries.OrderBy(l => l.ListOrderChar).ToList();
            }
            return result;
        }

        /// <summary>The library files of each folder.</summary>
        public List<string> LoadDirectoriesLists(string[] paths) => paths.SelectMany(LibraryFiles).ToList();

        /// <summary>The library read from the file, or null (listed in LibraryErrors) when it cannot be read.</summary>
        public Library LoadLibrary(string path)
        {
            try
            {
                var library = new Deserializer().DeserializeLibrary(File.ReadAllText(path), path);
                library.Path = path;
                library.Name = Path.GetFileNameWithoutExtension(path);
                return library;
            }
            catch (Exception)
            {
                var error = new DeserializeErrorInformation(path);
                LibraryErrors.Add(error);
                return null;
            }
        }

        /// <summary>
        /// Writes a new library file named after the library into the folder. False when such a file
        /// exists already or cannot be written.
        /// </summary>
        public bool SaveLibrary(Library library, string folder)
        {
            var path = Path.Combine(folder, library.Name + LibraryExtension);
            if (File.Exists(path))
                return false;
            try
            {
                SaveLibraryWithFullPath(library, path);
                return true;
            }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException)
            {
                return false;
            }
        }

        /// <summary>Writes the library to the file (replacing it) and remembers the path.</summary>
        public void SaveLibraryWithFullPath(Library library, string path)
        {
            var serializer = new Serializer();
            serializer.SerializeLibrary(library);
            File.WriteAllText(path, serializer.Xml);
            library.Path = path;
        }

        private static IEnumerable<string> LibraryFiles(string folder) =>
            Directory.Exists(folder)
                ? Directory.GetFiles(folder, "*" + LibraryExtension).OrderBy(f => f, StringComparer.OrdinalIgnoreCase)
                : Enumerable.Empty<string>();
    }
}
