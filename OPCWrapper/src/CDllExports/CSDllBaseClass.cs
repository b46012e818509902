using System;
using System.IO;
using System.Runtime.InteropServices;

namespace CDllExports
{
	public class CSDllBaseClass
	{
		/// <summary>
		/// The IPC module finds this library by the prefix, so changing the value breaks that
		/// lookup.
		/// </summary>
		public const string FunctionPrefix = "CIMCOOPC"; //function prefix is needed to dynamically identify the exported Library in the IPC Module

		protected static object lockForInitialized = new object();
		protected static bool isInitialized = false;

		public static int DalrivoCSDll_Init()
		{
			lock (lockForInitialized)
			{
				// Only the first call attaches the resolver, which prevents duplicate handlers.
				// The flag is set under the lock before attaching.
				if (isInitialized)
				{
					return 0; //Skip Initialization
				}

				isInitialized = true;
			}

			//Add resolver for assemblies
			AppDomain.CurrentDomain.AssemblyResolve += MyResolveEventHandler;
			return 0;
		}

		public static string AssemblyDirectory
		{
			get
			{
				// CodeBase is a URI. Unescaping turns "%20" back into a space before the path is
				// split.
				Uri uri = new Uri(System.Reflection.Assembly.GetExecutingAssembly().CodeBase);
				string path = Uri.UnescapeDataString(uri.LocalPath);
				return Path.GetDirectoryName(path);
			}
		}

		private static System.Reflection.Assembly MyResolveEventHandler(object sender, ResolveEventArgs args)
		{
			//Check if we already have the requested assembly
			foreach (System.Reflection.Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
			{
				// An assembly that is already loaded with the exact full name is returned as it
				// is.
				if (assembly.FullName == args.Name)
				{
					return assembly;
				}
			}

			//Get the name of the requested assembly
			string assemblyName = "";
			System.Reflection.Assembly.GetExecutingAssembly().GetReferencedAssemblies();

			if (assemblyName.Equals(""))
			{
				//Try to find the assemlby in this library folder
				int assemblyNameStringIndex = args.Name.IndexOf(",");
				string assemblyNameWithoutDll = "";
				if (assemblyNameStringIndex > 0)
				{
					assemblyNameWithoutDll = args.Name.Substring(0, assemblyNameStringIndex);
				}
				else
				{
					assemblyNameWithoutDll = args.Name;
				}

				assemblyName = AssemblyDirectory + "\\" + assemblyNameWithoutDll + ".dll";
			}

			try
			{
				//Try to load the requested assembly
				System.Reflection.Assembly assembly =
					System.Reflection.Assembly.Load(File.ReadAllBytes(assemblyName));
				return assembly;
			}
			catch
			{
				return null;
			}
		}

		public unsafe static int GetDalrivoDllPrefix(char* TargetBuf, int BufSize)
		{
			System.Collections.Generic.List<byte> ReturnValue =
				new System.Collections.Generic.List<byte>(System.Text.Encoding.ASCII.GetBytes(FunctionPrefix));
			// Adds a NUL terminator. "CIMCOOPC" plus NUL is 9 bytes.
			ReturnValue.Add(0);

			// The copy is cut to BufSize. With BufSize 8, the NUL is left out and 8 is returned.
			Marshal.Copy(ReturnValue.ToArray(), 0, (IntPtr)TargetBuf, Math.Min(BufSize, ReturnValue.Count));
			return Math.Min(BufSize, ReturnValue.Count);
		}
	}
}
