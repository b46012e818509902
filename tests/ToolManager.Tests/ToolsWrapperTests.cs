/*
 * Tests the ToolsWrapper exports GetFileMetadata and ReleaseBuffer by calling them through
 * delegates bound by reflection, as a native host would. Call passes an ANSI file name, reads the
 * ANSI text the export writes into an output buffer, and then hands that buffer back to
 * ReleaseBuffer. One test checks a real file's version and product, and the other checks a missing
 * file.
 */
using System;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using Xunit;

namespace ToolManager.Tests
{
    /// <summary>001: GetFileMetadata called as the native host calls it, found by name.</summary>
    public unsafe class ToolsWrapperTests
    {
        delegate bool GetFileMetadataFn(char* fileName, int infoType, byte** output, uint instanceRef);
        delegate bool ReleaseBufferFn(void* buffer);

        /// <summary>
        /// The static delegates below depend on this type being resolved first, so field order
        /// matters.
        /// </summary>
        static readonly Type Wrapper = Assembly.Load("ToolsWrapper").GetType("ToolsWrapper.ToolsWrapper");
        static readonly GetFileMetadataFn GetFileMetadata = Export<GetFileMetadataFn>("GetFileMetadata");
        static readonly ReleaseBufferFn ReleaseBuffer = Export<ReleaseBufferFn>("ReleaseBuffer");

        static T Export<T>(string name) where T : Delegate =>
            (T)Delegate.CreateDelegate(typeof(T), Wrapper.GetMethod(name, BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Public | BindingFlags.FlattenHierarchy));

        static (bool ok, string text) Call(string file, ToolsClient.FILEVERSIONINFO info)
        {
            IntPtr name = Marshal.StringToHGlobalAnsi(file);
            byte* output = null;
            try
            {
                // The export sets output to a buffer it allocates, and the name bytes are ANSI
                // despite the char* type.
                bool ok = GetFileMetadata((char*)name, (int)info, &output, 0);
                // The text must be copied before ReleaseBuffer, because the buffer is no longer
                // valid after that call.
                string text = Marshal.PtrToStringAnsi((IntPtr)output);
                Assert.True(ReleaseBuffer(output));
                return (ok, text);
            }
            finally { Marshal.FreeHGlobal(name); }
        }

        [Fact]
        public void RealFileGivesItsVersionAndProduct()
        {
            Assembly xunit = typeof(FactAttribute).Assembly;
            var version = Call(xunit.Location, ToolsClient.FILEVERSIONINFO.FileVersion);
            var product = Call(xunit.Location, ToolsClient.FILEVERSIONINFO.ProductName);
            Assert.True(version.ok);
            // The expected strings come from xunit's own assembly attributes, so the test follows
            // whichever xunit build is loaded.
            Assert.Equal(xunit.GetCustomAttribute<AssemblyFileVersionAttribute>().Version, version.text);
            Assert.True(product.ok);
            Assert.Equal(xunit.GetCustomAttribute<AssemblyProductAttribute>().Product, product.text);
        }

        [Fact]
        public void MissingFileGivesFalseAndTheErrorText()
        {
            // A fresh Guid file name in the temp folder gives a path that does not exist.
            string missing = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".dll");
            var result = Call(missing, ToolsClient.FILEVERSIONINFO.FileVersion);
            Assert.False(result.ok);
            Assert.Contains(Path.GetFileName(missing), result.text);
        }
    }
}
