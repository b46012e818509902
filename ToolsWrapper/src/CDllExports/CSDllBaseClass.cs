using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;

namespace CDllExports
{
    /// <summary>
    /// Base wrapper class used for a C# class to be exposed as a C++ DLL.
    /// Initialization method and utility methods exposed.
    /// </summary>
    public class CSDllBaseClass
    {
        /// <summary>
        /// The prefix attached to exported method names.
        /// Can also designate a DALRIVOTools function applicable only to this Class.
        /// </summary>
        public const string FunctionPrefix = "DALRIVOTools";

        protected static object lockForInitialized = new object();
        protected static bool isInitialized = false;

        /// <summary>
        /// Must be called on DLL load. Set up AssemblyResolve event to point to a local function.
        /// </summary>
        public static int DalrivoCSDll_Init()
        {
            // The flag is set inside the lock, so repeated or concurrent Init calls add only one
            // AssemblyResolve handler.
            lock (lockForInitialized)
            {
                if (isInitialized)
                    return 0;
                isInitialized = true;
            }
            // Added outside the lock; this is safe because only the first caller reaches this
            // line.
            AppDomain.CurrentDomain.AssemblyResolve += new ResolveEventHandler(MyResolveEventHandler);
            return 0;
        }

        /// <summary>
        /// Returns a valid path to the current module's directory.
        /// </summary>
        public static string AssemblyDirectory
        {
            get
            {
                // CodeBase gives a file URI; LocalPath and unescaping turn it into a plain path,
                // so a folder name with spaces stored as %20 is restored.
                Uri uri = new Uri(Assembly.GetExecutingAssembly().CodeBase);
                return Path.GetDirectoryName(Uri.UnescapeDataString(uri.LocalPath));
            }
        }

        /// <summary>
        /// Loads an assembly from the specified location
        /// </summary>
        private static Assembly MyResolveEventHandler(object sender, ResolveEventArgs args)
        {
            //This handler is called only when the common language runtime tries to bind to the assembly and fails.
            //try to load the assembly from our own path location.
            Assembly MyAssembly, objExecutingAssemblies;
            // First, cycle through the loaded assemblies and try to find one with the right name:
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                // Reuses an assembly already loaded under the same full name, so it is not loaded
                // a second time.
                if (assembly.FullName == args.Name)
                    return assembly;
            }
            string strTempAssemblyPath = "";
            objExecutingAssemblies = Assembly.GetExecutingAssembly();
            AssemblyName[] arrReferencedAssmbNames = objExecutingAssemblies.GetReferencedAssemblies();
            // Always true at this point, so the path is always built from the requested name.
            if (strTempAssemblyPath.Equals(""))
            {
                //Use the simple name of the requested assembly.
                int indexOfComma = args.Name.IndexOf(",");
                string ClassName = "";
                if (indexOfComma > 0)
                    ClassName = args.Name.Substring(0, indexOfComma);
                else
                    ClassName = args.Name;
                //try to find in our path.
                strTempAssemblyPath = AssemblyDirectory + "\\" + ClassName + ".dll";
            }
            try
            {
                // Reading the bytes loads the assembly without binding it to the file's location.
                // It also means an assembly loaded twice this way becomes two separate copies.
                MyAssembly = Assembly.Load(File.ReadAllBytes(strTempAssemblyPath));
            }
            catch
            {
                // Returning null lets the runtime report its usual load failure.
                return null;
            }
            return MyAssembly;
        }

        #region Strings and Helpers
        //-----------------------------------------------------------------------------
        //  Strings
        //-----------------------------------------------------------------------------
        /**
         * Use this method to get the DALRIVOTools prefix for the names of all functions and subroutines in the DLL that are
         * NOT instance specific. Note that an instance specific function would item also be prefixed by "DALRIVO & CLASSNAME"
         */
        /// <summary>
        /// Get the DALRIVOTools prefix for the names of all functions and subroutines in the DLL that are
        /// NOT instance specific. Instance specific functions would item also be prefixed by the Class name.
        /// </summary>
        /// <param name="TargetBuf">The target buffer will be filled with the method prefix names.  Note: This string is ASCII, not UTF-8 or Unicode, 
        /// so each character is one byte.  Take care to mind the length.</param>
        /// <param name="BufSize">The integer length of the buffer will be filled with the method prefix name string length.  Note: This string is ASCII, not UTF-8 or Unicode, 
        /// so each character is one byte.  Take care to mind the length.</param>
        /// <returns>Returns the number of characters in the passed output buffer.</returns>
        unsafe static public int GetDalrivoDllPrefix(char* TargetBuf, int BufSize)
        {
            // The prefix plus one zero byte; ASCII gives one byte per character.
            List<byte> bytes = new List<byte>(Encoding.ASCII.GetBytes(FunctionPrefix));
            bytes.Add((byte)0); // Terminate the string    
            // At most BufSize bytes are copied, so a buffer smaller than the prefix plus one
            // receives text without the terminating zero. A BufSize of 0 or less is not checked
            // before the copy.
            System.Runtime.InteropServices.Marshal.Copy(bytes.ToArray(), 0, (IntPtr)TargetBuf, Math.Min(BufSize, bytes.Count));
            return Math.Min(BufSize, bytes.Count);
        }
        #endregion
    }
}
