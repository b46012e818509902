using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Reflection;
using System.Runtime.InteropServices;
using System.IO;

namespace CDllExports
{
    /// <summary>
    /// Shared base for the exported classes. It holds the exported-name prefix and a one-time
    /// assembly resolver.
    /// </summary>
    public class CSDllBaseClass
    {
        protected static object lockForInitialized = new object();
        protected static bool isInitialized = false;

        /// <summary>
        /// Every export name is this prefix plus the method name. Changing it changes every entry
        /// point the host imports.
        /// </summary>
        public const string FunctionPrefix = "CIMCOHH";

        /// <summary>
        /// The first call sets the flag under the lock and attaches the resolver, so the handler is
        /// never attached twice. Later calls return 0 at once.
        /// </summary>
        public static int DalrivoCSDll_Init()
        {
            lock (lockForInitialized)
            {
                //Finish function after behind initialized once
                if (isInitialized == true)
                {
                    return 0;
                }
                isInitialized = true;
            }

            //Ensure referenced dll will be loaded 
            //We can do this for same folder only
            AppDomain.CurrentDomain.AssemblyResolve += new ResolveEventHandler(MyResolveEventHandler);

            return 0;
        }

        /// <summary>
        /// Diese Methode liefert den Pfad der von dieser DLL Ort, den .dlls diese DLL abhängt.
        /// </summary>
        public static string AssemblyDirectory
        {
            get
            {
                // CodeBase is a file URI, so the path is unescaped to turn escapes such as %20
                // back into characters.
                Uri codeBase = new Uri(Assembly.GetExecutingAssembly().CodeBase);
                return Path.GetDirectoryName(Uri.UnescapeDataString(codeBase.LocalPath));
            }
        }

        private static Assembly MyResolveEventHandler(object sender, ResolveEventArgs args)
        {
            //This handler can be called also for xml serializer too, can try resolve such dlls.
            //So can select arguemnts carefully.

            //Need this condition for "correct" assembly binding when more than one version are avaliable
            foreach (Assembly asm in AppDomain.CurrentDomain.GetAssemblies())
            {
                // An assembly already loaded under the exact full name is returned, so the same
                // assembly is not loaded a second time.
                if (asm.FullName == args.Name)
                {
                    return asm;
                }
            }

            string foldertosearch = "";
            // Find all referenced dll assemblies
            AssemblyName[] assemblies = Assembly.GetExecutingAssembly().GetReferencedAssemblies();

            // Attempt to load from the folder of this dll.
            if (foldertosearch.Equals(""))
            {
                // Keeps only the simple name before the first comma. Example: "Newtonsoft.Json,
                // Version=..." becomes "Newtonsoft.Json.dll" in this DLL's folder.
                int index = args.Name.IndexOf(",");
                String name = "";
                if (index > 0)
                {
                    name = args.Name.Substring(0, index);
                }
                else
                {
                    name = args.Name;
                }
                foldertosearch = AssemblyDirectory + "\\" + name + ".dll"; 
            }


            Assembly assemblyReturn;
            try
            {
                // Loads from bytes, so the file is not kept locked. Returning null on any failure
                // lets normal resolution fail.
                assemblyReturn = Assembly.Load(File.ReadAllBytes(foldertosearch));
            }
            catch
            {
                return null;
            }

            return assemblyReturn;
        }

        [DllExport(CSDllBaseClass.FunctionPrefix + "GetDalrivoDllPrefix", CallingConvention = CallingConvention.Cdecl)]
        public static unsafe int GetDalrivoDllPrefix(char* TargetBuf, int BufSize)
        {
            // Builds the prefix as ASCII with a trailing zero byte.
            List<byte> funcPrefix = new List<byte>(Encoding.ASCII.GetBytes(FunctionPrefix));
            funcPrefix.Add(0);

            // Copies at most BufSize bytes. If the buffer is smaller than the prefix plus one, the
            // trailing zero is cut off and the result is not terminated. A negative BufSize makes
            // Marshal.Copy throw.
            Marshal.Copy(funcPrefix.ToArray(), 0, (IntPtr)TargetBuf, Math.Min(BufSize, funcPrefix.Count));
            return Math.Min(BufSize, funcPrefix.Count);
        }

    }
}
