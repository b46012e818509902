using System;
using System.Collections.Generic;
using CDllExports;
using System.Runtime.InteropServices;

namespace ToolsWrapper
{
    class ToolsWrapper : CSDllBaseClass
    {
        #region DALRIVOTools APIS

        #region Identifiers

        // A member we use to generate an ever increasing series of instance identifiers.
        protected static Object identifierLock = new Object();
        protected static UInt32 _identifier = 1;

        /// <summary>
        /// Skips identifiers already in use, so it returns a free key but does not reserve or
        /// advance it; two callers that read it before either stores an instance can get the same
        /// value.
        /// </summary>
        public static UInt32 nextIdentifier
        {
            get
            {
                lock (identifierLock)
                {
                    // Always taken after identifierLock; any other code that holds both must take
                    // them in this order or it can deadlock.
                    lock (dictionaryLock)
                    {
                        while (instanceDictionary.ContainsKey(_identifier)) _identifier++;
                        return _identifier;
                    }
                }
            }
            protected set
            {
            }
        }
        #endregion

        #region Class and dictionary methods
        /// <summary>
        /// Guards every read and write of instanceDictionary, which Dictionary does not make
        /// thread-safe by itself.
        /// </summary>
        protected static Object dictionaryLock = new Object();

        // We need a place to store all of the instances as we create them with the DLL EXPORT TO CS methods below.  A 
        // hashtable works nicely for this.
        protected static Dictionary<UInt32, ToolsClient> instanceDictionary = new Dictionary<UInt32, ToolsClient>();

        /**
         * Use this method to find the instance object that the various subroutines act on.
         * Since the DALRIVOTools prefix identifies class functions we name the methods that are specific to the instances of the class
         * this way as well.
         */
        /// <summary>
        /// Static class method that allows us to find the instance of the Tools class and assigns it to a return variable.
        /// </summary>
        /// <param name="instanceRef">A unique Tools instance identifier.</param>
        /// <returns>Returns a valid ToolsClient or null.</returns>
        public static ToolsClient GetInstance(UInt32 instanceRef)
        {
            // Returns null for an unknown key instead of throwing, so callers must check the
            // result.
            lock (dictionaryLock)
            {
                if (instanceDictionary.ContainsKey(instanceRef) == false) return null;
                else return instanceDictionary[instanceRef];
            }
        }
        /// <summary>
        /// Releases the Tools instance referenced by the given numeric instance key. The associated interface is disposed.
        /// </summary>
        public static void RemoveInstance(UInt32 instanceRef)
        {
            lock (dictionaryLock)
            {
                // An unknown or already removed key is ignored, so releasing twice does nothing.
                if (instanceDictionary.ContainsKey(instanceRef) == false) return;
                // The instance is disposed before its entry is removed, while the lock is still
                // held.
                instanceDictionary[instanceRef].Dispose();
                instanceDictionary.Remove(instanceRef);
            }
        }
        #endregion

        #region Exports

        //-----------------------------------------------------------------------------
        //  Buffer management
        //-----------------------------------------------------------------------------
        unsafe private static bool ReleaseBuffer(void* ToBeReleased)
        {
            // Only memory from Marshal.AllocHGlobal, such as buffers from StringToHGlobalAnsi, may
            // be passed here.
            try
            {
                Marshal.FreeHGlobal((IntPtr)ToBeReleased);
            }
            catch
            {
                return false;
            }
            return true;
        }


        /// <summary>
        /// Returns the field as an ANSI HGlobal string in *OutputPointer, which the host must free
        /// through ReleaseBuffer. The pointer is written on success and on failure, where it holds
        /// an error message.
        /// </summary>
        unsafe private static bool GetFileMetadata(char* fileName, int infoType, byte** OutputPointer, UInt32 instanceRef)
        {
            // A fresh instance is created for each call; instanceRef is not used to look one up.
            ToolsClient inst = new ToolsClient();
            bool retval = false;
            try
            {
                string output = "";
                // The host's name is read as a null-terminated ANSI byte string, even though the
                // parameter is declared as char*.
                string sFilename = Marshal.PtrToStringAnsi((IntPtr)fileName);
                retval = inst.GetFileVersionInfo(sFilename, (ToolsClient.FILEVERSIONINFO)infoType, ref output);
                *OutputPointer = (byte*)Marshal.StringToHGlobalAnsi(output);
            }
            catch (Exception ex)
            {
                string errString = ex.Message;
                *OutputPointer = (byte*)Marshal.StringToHGlobalAnsi(errString);
                return false;
            }
            return retval;
        }
        #endregion
        #endregion
    }
}
