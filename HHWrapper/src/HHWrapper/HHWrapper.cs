using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using CDllExports;
using Newtonsoft.Json;
using System.Reflection;
namespace HHWrapper
{
    /// <summary>
    /// Native-callable front end that keeps HHClient instances in a static dictionary keyed by uint
    /// and forwards each exported call to the instance named by instanceRef. Every export writes
    /// its text result or error into *OutputPointer as a buffer from Marshal.StringToHGlobalAnsi,
    /// so that memory must be freed with FreeHGlobal.
    /// </summary>
    class HHWrapper : CSDllBaseClass
    {
        #region Identifier stuff
        //Here lies the identifier system.
        //identifierLock allows only a single operation at a time to take place on _identifier.
        //nextIdentifier gives @_identifier incremented to an identifier value that is yet free. It is possible _identifier itself is also free.
        protected static object identifierLock = new object();
        /// <summary>
        /// Starts at 1 so a valid identifier is never 0, which RegistrClient returns to signal
        /// failure.
        /// </summary>
        protected static uint _identifier = 1;

        /// <summary>
        /// Returns the lowest free identifier at or above _identifier without reserving it, so two
        /// callers can get the same value until one of them adds it to the dictionary.
        /// </summary>
        public static uint nextIdentifier
        {           
            get {
                lock (identifierLock)
                {
                    // Lock order is identifierLock then dictionaryLock; RegistrClient takes them
                    // in the same order, and a new path that takes them in the opposite order
                    // could deadlock.
                    lock (dictionaryLock)
                    {
                        // Example: with keys 1, 2 and 4 in use and _identifier at 1, the loop
                        // stops at 3. Key 4 is only skipped later, once _identifier reaches it.
                        while (instanceDictionary.ContainsKey(_identifier))
                        {
                            // Wraps to 0 after uint.MaxValue without an exception, since the
                            // project uses the default unchecked arithmetic.
                            _identifier ++;
                        }
                        return _identifier;
                    }
                }
            }
            // The setter has an empty body, so assigning nextIdentifier changes nothing.
            protected set { }
        }
        #endregion

        #region HHClient dictionary
        /// <summary>
        /// An object for locking into the dictionary functions.
        /// </summary>
        protected static object dictionaryLock = new object();
        /// <summary>
        /// The main instance dictionary.
        /// Will be filled with pairs of the (uint) instance reference and the HHClient.
        /// </summary>
        protected static Dictionary<uint, HHClient> instanceDictionary = new Dictionary<uint, HHClient>();

        /// <summary>
        /// Returns the current instance in the dictionary.
        /// </summary>
        /// <param name="instanceRef"></param>
        /// <returns>The HHClient being referenced.</returns>
        public static HHClient GetInstance(uint instanceRef)
        {
            // Check and read happen under one lock, so a concurrent RemoveInstance cannot remove
            // the key between them.
            lock (dictionaryLock)
                if (instanceDictionary.ContainsKey(instanceRef))
                {
                    // The instance is returned after the lock is released, so the caller can still
                    // use a client that another thread is removing or disposing.
                    return instanceDictionary[instanceRef];
                }
                else
                {
                    // Each export turns null into the "Cannot find client instance" message and a
                    // false result.
                    return null;
                }
        }

        /// <summary>
        /// Self explanatory -> Removes an HHClient from the dictionary.
        /// </summary>
        /// <param name="instanceRef"></param>
        public static void RemoveInstance(uint instanceRef)
        {
            // Removing a key that is not present does nothing, so a second destroy gets no
            // exception from here.
            lock (dictionaryLock)
                if (instanceDictionary.ContainsKey(instanceRef))
                {
                    instanceDictionary.Remove(instanceRef);
                }
        }
        #endregion

        #region Minors
        /// <summary>
        /// A method that releases a given void pointer.
        /// </summary>
        /// <param name="ToBeReleased">What to release</param>
        /// <returns>Sucess</returns>
        unsafe static bool ReleaseBuffer(void* ToBeReleased)
        {
            // Only for buffers made with StringToHGlobalAnsi or AllocHGlobal. FreeHGlobal on null
            // does nothing and returns true.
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
        #endregion

        #region Constructor / Destructor of the class as presented to the wrapper
#pragma warning disable 0628 //"Remove protected from ...; it is member of sealed class."
        /// <summary>
        /// A method that constructs the HHClient as presented by the wrapper.
        /// Namely: It returns an unsigned integer instead of a (proper) HHClient. 
        /// This could be the Constructor.
        /// </summary>
        /// <returns>An identifier to the HHClient</returns>
        [DllExport(FunctionPrefix + "SpawnHHClient", CallingConvention = CallingConvention.Cdecl)]
        unsafe static uint SpawnHHClient()
        {
            // Returns only an identifier. Nothing is added to the dictionary, so later calls with
            // it fail until RegistrClient takes that slot.
            return nextIdentifier;
        }

        /// <summary>
        /// A method that destorys the HHClient as presented by the wrapper.
        /// Namely: It wants a reference to the instance to destroy as a parameter.
        /// This could be the Destructor.
        /// </summary>
        [DllExport(FunctionPrefix + "DestroyHHClient", CallingConvention = CallingConvention.Cdecl)]
        unsafe static bool DestroyHHClient(
            Byte** OutputPointer,
            UInt32 instanceRef
            )
        {
            // If the identifier is unknown, the caller gets an error message and false.
            HHClient hh = GetInstance(instanceRef);
            if (hh == null)
            {
                string e = "Cannot find client instance in the wrapper."; *OutputPointer = (byte*)Marshal.StringToHGlobalAnsi(e);
                return false;
            }
            try
            {
                // The client leaves the dictionary before Dispose, so other calls cannot look it
                // up while it is torn down. If Dispose throws, the instance stays removed and
                // false is returned.
                RemoveInstance(instanceRef);
                hh.Dispose();
            }
            catch (Exception e)
            {
                // On success *OutputPointer is not written, so the caller must not free it after a
                // true result.
                string msg = e.Message; *OutputPointer = (byte*)Marshal.StringToHGlobalAnsi(msg);
                return false;
            }
            return true;
        }
#pragma warning restore 0628  
        #endregion

        #region IO Methods
        /// <summary>
        /// A method that registers the HHClient in the dictionary.
        /// </summary>
        /// <returns>An identifier to the HHClient</returns>
        [DllExport(FunctionPrefix + "RegistrClient", CallingConvention = CallingConvention.Cdecl)]
        unsafe static uint RegistrClient(
            Byte** OutputPointer)
        {
            // Creates a new HHClient under the lowest free identifier and returns it. 0 means
            // failure and *OutputPointer holds the error.
            uint result = 1;
            lock (identifierLock)
            lock (dictionaryLock)
            {
                result = 1;
                // Resetting to 1 makes the search reuse the lowest identifier freed by
                // DestroyHHClient. Example: with keys 1 and 3 in use, the new client gets 2.
                _identifier = 1;
                // identifierLock is already held here, so this keeps the same lock order as the
                // nextIdentifier getter.
                result = nextIdentifier;
                // Always true for a uint, so the else branch does not run.
                if (result >= 0)
                {
                    try
                    {
                        // Done under the same dictionaryLock as the search, so no other
                        // registration can claim this identifier in between.
                        instanceDictionary.Add(result, new HHClient());
                    }
                    catch (Exception e)
                    {
                        string msg = e.ToString(); *OutputPointer = (byte*)Marshal.StringToHGlobalAnsi(msg);
                        return 0;
                    }
                }
                else
                {
                    string msg = "Could not add client."; *OutputPointer = (byte*)Marshal.StringToHGlobalAnsi(msg);
                    return (0);
                }
            }
            // A successful registration also allocates a buffer for "No Error.", so the caller
            // frees *OutputPointer on both success and failure.
            string msgb = "No Error."; *OutputPointer = (byte*)Marshal.StringToHGlobalAnsi(msgb);
            return result;
        }

        /// <summary>
        /// A method that connects to the HHClient as specified in the passed configurations.
        /// </summary>
        /// <param name="OutputPointer">Pointer to a buffer for the outputs</param>
        /// <param name="cstrConfigAsJson">Pointer to a JSON string containing the connect parameters.</param>
        /// <param name="instanceRef">The identifier to the HHClient</param>
        /// <returns>Success</returns>
        [DllExport(FunctionPrefix + "Connect", CallingConvention = CallingConvention.Cdecl)]
        unsafe static bool Connect(
            Byte** OutputPointer,
            [MarshalAs(UnmanagedType.LPStr)] char* cstrConfigAsJson,
            UInt32 instanceRef)
        {

            // Deserializing runs before the lookup; malformed JSON fills OutputPointer with the
            // error and returns false. A null pointer becomes a null string, which can make
            // hhConfiguration null.
            HHClient.HHConnectParams hhConfiguration;
            try
            {
                hhConfiguration = JsonConvert
                              .DeserializeObject<HHClient.HHConnectParams>
                              (Marshal.PtrToStringAnsi((System.IntPtr)cstrConfigAsJson));
            }
            catch (Exception e)
            {
                string msg = e.Message; *OutputPointer = (byte*)Marshal.StringToHGlobalAnsi(msg);
                return false;
            }


            HHClient hh = GetInstance(instanceRef);
            if (hh == null)
            {
                string e = "Cannot find client instance in the wrapper."; *OutputPointer = (byte*)Marshal.StringToHGlobalAnsi(e);
                return false;
            }
            bool success = false;
            try
            {
                string msg = "";
                // Whatever text the client puts in msg goes back to the caller even when Connect
                // returns false.
                success = hh.Connect(ref msg, hhConfiguration);
                *OutputPointer = (byte*)Marshal.StringToHGlobalAnsi(msg);
            }
            catch (Exception e)
            {
                // This path returns only e.Message, while most other exports return e.ToString()
                // with the stack trace.
                string msg = e.Message; *OutputPointer = (byte*)Marshal.StringToHGlobalAnsi(msg);
                return false;
            }
            return success;
        }


        /// <summary>
        /// A method that disconnects the HHClient as specified in the passed configurations.
        /// </summary>
        /// <param name="OutputPointer">Pointer to a buffer for the outputs</param>
        /// <param name="instanceRef">The identifier to the HHClient</param>
        /// <returns>Success</returns>
        [DllExport(FunctionPrefix + "Disconnect", CallingConvention = CallingConvention.Cdecl)]
        unsafe static bool Disconnect(
            Byte** OutputPointer,
            UInt32 instanceRef)
        {
            // Every wrapper below uses the same contract: look up the instance, call the client
            // method, copy msg into a new HGlobal buffer, and return the client's bool. Exceptions
            // become the message text and a false result.
            bool ret = true;

            HHClient hh = GetInstance(instanceRef);
            if (hh == null)
            {
                string e = "Cannot find client instance in the wrapper."; *OutputPointer = (byte*)Marshal.StringToHGlobalAnsi(e);
                return false;
            }
            try
            {
                string msg = "";
                ret = hh.Disconnect(ref msg);
                *OutputPointer = (byte*)Marshal.StringToHGlobalAnsi(msg);
            }
            catch (Exception e)
            {
                // ToString includes the exception type and stack trace, so this text can be long.
                string msg = e.ToString(); *OutputPointer = (byte*)Marshal.StringToHGlobalAnsi(msg);
                return false;
            }
            return ret;
        }
        #endregion

        #region Actual Wrapper Methods

        /// <summary>
        /// A method that returns the CNCS overall status.
        /// </summary>
        /// <param name="OutputPointer">A string buffer containing the return value.</param>
        /// <param name="instanceRef">The identifier of the HHClient to return the value from.</param>
        /// <returns></returns>
        [DllExport(FunctionPrefix + "GetProgramStatus", CallingConvention = CallingConvention.Cdecl)]
        unsafe static bool GetProgramStatus(
            Byte** OutputPointer,
            UInt32 instanceRef)
        {
            bool ret = true;

            HHClient hh = GetInstance(instanceRef);
            if (hh == null)
            {
                string e = "Cannot find client instance in the wrapper."; *OutputPointer = (byte*)Marshal.StringToHGlobalAnsi(e);
                return false;
            }
            try
            {
                string msg = "";
                ret = hh.GetProgramStatus(ref msg);
                *OutputPointer = (byte*)Marshal.StringToHGlobalAnsi(msg);
            }
            catch (Exception e)
            {
                string msg = e.ToString(); *OutputPointer = (byte*)Marshal.StringToHGlobalAnsi(msg);
                return false;
            }
            return ret;
        }

        /// <summary>
        /// A method that returns the current execution point.
        /// </summary>
        /// <param name="OutputPointer">A string buffer containing the return value.</param>
        /// <param name="instanceRef">The identifier of the HHClient to return the value from.</param>
        /// <returns></returns>
        [DllExport(FunctionPrefix + "GetExecutionPoint", CallingConvention = CallingConvention.Cdecl)]
        unsafe static bool GetExecutionPoint(
            Byte** OutputPointer,
            UInt32 instanceRef)
        {

            bool ret = true;

            HHClient hh = GetInstance(instanceRef);
            if (hh == null)
            {
                string e = "Cannot find client instance in the wrapper."; *OutputPointer = (byte*)Marshal.StringToHGlobalAnsi(e);
                return false;
            }
            try
            {
                string msg = "";
                ret = hh.GetExecutionPoint(ref msg);
                *OutputPointer = (byte*)Marshal.StringToHGlobalAnsi(msg);
            }
            catch (Exception e)
            {
                string msg = e.ToString(); *OutputPointer = (byte*)Marshal.StringToHGlobalAnsi(msg);
                return false;
            }
            return ret;
        }

        /// <summary>
        /// A method that returns the current execution mode.
        /// </summary>
        /// <param name="OutputPointer">A string buffer containing the return value.</param>
        /// <param name="instanceRef">The identifier of the HHClient to return the value from.</param>
        /// <returns></returns>
        [DllExport(FunctionPrefix + "GetExecutionMode", CallingConvention = CallingConvention.Cdecl)]
        unsafe static bool GetExecutionMode(
            Byte** OutputPointer,
            UInt32 instanceRef)
        {

            bool ret = true;

            HHClient hh = GetInstance(instanceRef);
            if (hh == null)
            {
                string e = "Cannot find client instance in the wrapper."; *OutputPointer = (byte*)Marshal.StringToHGlobalAnsi(e);
                return false;
            }
            try
            {
                string msg = "";
                ret = hh.GetExecutionMode(ref msg);
                *OutputPointer = (byte*)Marshal.StringToHGlobalAnsi(msg);
            }
            catch (Exception e)
            {
                string msg = e.ToString(); *OutputPointer = (byte*)Marshal.StringToHGlobalAnsi(msg);
                return false;
            }
            return ret;
        }

        /// <summary>
        /// A method that returns the current inch or metric override.
        /// </summary>
        /// <param name="OutputPointer">A string buffer containing the return value.</param>
        /// <param name="instanceRef">The identifier of the HHClient to return the value from.</param>
        /// <returns></returns>
        [DllExport(FunctionPrefix + "GetOverrideInfo", CallingConvention = CallingConvention.Cdecl)]
        unsafe static bool GetOverrideInfo(
            Byte** OutputPointer,
            UInt32 instanceRef)
        {

            bool ret = true;

            HHClient hh = GetInstance(instanceRef);
            if (hh == null)
            {
                string e = "Cannot find client instance in the wrapper."; *OutputPointer = (byte*)Marshal.StringToHGlobalAnsi(e);
                return false;
            }
            try
            {
                string msg = "";
                ret = hh.GetOverrideInfo(ref msg);
                *OutputPointer = (byte*)Marshal.StringToHGlobalAnsi(msg);
            }
            catch (Exception e)
            {
                string msg = e.ToString(); *OutputPointer = (byte*)Marshal.StringToHGlobalAnsi(msg);
                return false;
            }
            return ret;
        }

        /// <summary>
        /// A method that returns the CNC software version.
        /// </summary>
        /// <param name="OutputPointer">A string buffer containing the return value.</param>
        /// <param name="instanceRef">The identifier of the HHClient to return the value from.</param>
        /// <returns></returns>
        [DllExport(FunctionPrefix + "GetVersionNcSoftware", CallingConvention = CallingConvention.Cdecl)]
        unsafe static bool GetVersionNcSoftware(
            Byte** OutputPointer,
            UInt32 instanceRef)
        {

            bool ret = true;

            HHClient hh = GetInstance(instanceRef);
            if (hh == null)
            {
                string e = "Cannot find client instance in the wrapper."; *OutputPointer = (byte*)Marshal.StringToHGlobalAnsi(e);
                return false;
            }
            try
            {
                string msg = "";
                ret = hh.GetVersionNcSoftware(ref msg);
                *OutputPointer = (byte*)Marshal.StringToHGlobalAnsi(msg);
            }
            catch (Exception e)
            {
                string msg = e.ToString(); *OutputPointer = (byte*)Marshal.StringToHGlobalAnsi(msg);
                return false;
            }
            return ret;
        }

        /// <summary>
        /// A method that returns the COM interface version.
        /// </summary>
        /// <param name="OutputPointer">A string buffer containing the return value.</param>
        /// <param name="instanceRef">The identifier of the HHClient to return the value from.</param>
        /// <returns></returns>
        [DllExport(FunctionPrefix + "GetVersionComInterface", CallingConvention = CallingConvention.Cdecl)]
        unsafe static bool GetVersionComInterface(
            Byte** OutputPointer,
                        UInt32 instanceRef
            )
        {

            bool ret = true;

            HHClient hh = GetInstance(instanceRef);
            if (hh == null)
            {
                string e = "Cannot find client instance in the wrapper."; *OutputPointer = (byte*)Marshal.StringToHGlobalAnsi(e);
                return false;
            }
            try
            {
                string msg = "";
                ret = hh.GetVersionComInterface(ref msg);
                *OutputPointer = (byte*)Marshal.StringToHGlobalAnsi(msg);
            }
            catch (Exception e)
            {
                string msg = e.ToString(); *OutputPointer = (byte*)Marshal.StringToHGlobalAnsi(msg);
                return false;
            }
            return ret;
        }

        /// <summary>
        /// A method that returns the first error of the queue.
        /// </summary>
        /// <param name="OutputPointer">A string buffer containing the return value.</param>
        /// <param name="instanceRef">The identifier of the HHClient to return the value from.</param>
        /// <returns></returns>
        [DllExport(FunctionPrefix + "GetFirstError", CallingConvention = CallingConvention.Cdecl)]
        unsafe static bool GetFirstError(
            Byte** OutputPointer,
                        UInt32 instanceRef
            )
        {

            bool ret = true;

            HHClient hh = GetInstance(instanceRef);
            if (hh == null)
            {
                string e = "Cannot find client instance in the wrapper."; *OutputPointer = (byte*)Marshal.StringToHGlobalAnsi(e);
                return false;
            }
            try
            {
                string msg = "";
                ret = hh.GetFirstError(ref msg);
                *OutputPointer = (byte*)Marshal.StringToHGlobalAnsi(msg);
            }
            catch (Exception e)
            {
                string msg = e.ToString(); *OutputPointer = (byte*)Marshal.StringToHGlobalAnsi(msg);
                return false;
            }
            return ret;
        }

        /// <summary>
        /// A method that returns the next error of the queue.
        /// </summary>
        /// <param name="OutputPointer">A string buffer containing the return value.</param>
        /// <param name="instanceRef">The identifier of the HHClient to return the value from.</param>
        /// <returns></returns>
        [DllExport(FunctionPrefix + "GetNextError", CallingConvention = CallingConvention.Cdecl)]
        unsafe static bool GetNextError(
            Byte** OutputPointer,
                        UInt32 instanceRef
            )
        {

            bool ret = true;

            HHClient hh = GetInstance(instanceRef);
            if (hh == null)
            {
                string e = "Cannot find client instance in the wrapper."; *OutputPointer = (byte*)Marshal.StringToHGlobalAnsi(e);
                return false;
            }
            try
            {
                string msg = "";
                ret = hh.GetNextError(ref msg);
                *OutputPointer = (byte*)Marshal.StringToHGlobalAnsi(msg);
            }
            catch (Exception e)
            {
                string msg = e.ToString(); *OutputPointer = (byte*)Marshal.StringToHGlobalAnsi(msg);
                return false;
            }
            return ret;
        }

        /// <summary>
        /// A method that SETs a given data access path.
        /// </summary>
        /// <param name="OutputPointer">A string buffer containing the return value, or the 
        /// error string in case the method did not succeed.</param>
        /// <param name="cstrConfigAsJson">Pointer to a JSON string containing the required data 
        /// access path</param>
        /// <param name="instanceRef">The identifier of the HHClient to return the value from.</param>
        /// <returns>Sucess of the read operation</returns>
        [DllExport(FunctionPrefix + "SetDataAccessPath", CallingConvention = CallingConvention.Cdecl)]
        unsafe static bool SetDataAccessPath(
            Byte** OutputPointer,
            [MarshalAs(UnmanagedType.LPStr)] char* cstrConfigAsJson,
            UInt32 instanceRef
            )
        {
            // Takes a JSON array of paths. Like Connect, a parse error is reported before the
            // lookup. A JSON null gives a null list.
            List<HHClient.DataAceesPath> pathParam;
            try
            {
                pathParam = JsonConvert
                              .DeserializeObject<List<HHClient.DataAceesPath>>
                              (Marshal.PtrToStringAnsi((System.IntPtr)cstrConfigAsJson));
            }
            catch (Exception e)
            {
                string msg = e.Message; *OutputPointer = (byte*)Marshal.StringToHGlobalAnsi(msg);
                return false;
            }


            HHClient hh = GetInstance(instanceRef);
            if (hh == null)
            {
                string e = "Cannot find client instance in the wrapper."; *OutputPointer = (byte*)Marshal.StringToHGlobalAnsi(e);
                return false;
            }
            bool success = false;
            try
            {
                string msg = "";
                success = hh.SetDataAccessPath(ref msg, pathParam);
                *OutputPointer = (byte*)Marshal.StringToHGlobalAnsi(msg);
            }
            catch (Exception e)
            {
                string msg = e.Message; *OutputPointer = (byte*)Marshal.StringToHGlobalAnsi(msg);
                return false;
            }
            return success;

        }

        /// <summary>
        /// A method that reads a given data access value.
        /// </summary>
        /// <param name="OutputPointer">A string buffer containing the return value, or the 
        /// error string in case the method did not succeed.</param>
        /// <param name="cstrConfigAsJson">Pointer to a JSON string containing the required data 
        /// access path</param>
        /// <param name="instanceRef">The identifier of the HHClient to return the value from.</param>
        /// <returns>Sucess of the read operation</returns>
        [DllExport(FunctionPrefix + "GetDataAccessValue", CallingConvention = CallingConvention.Cdecl)]
        unsafe static bool GetDataAccessValue(
            Byte** OutputPointer,
            [MarshalAs(UnmanagedType.LPStr)] char* cstrConfigAsJson,
            UInt32 instanceRef
            )
        {

            // Takes a single path object, not the array that SetDataAccessPath takes.
            HHClient.DataAceesPath pathParam;
            try
            {
                pathParam = JsonConvert
                              .DeserializeObject<HHClient.DataAceesPath>
                              (Marshal.PtrToStringAnsi((System.IntPtr)cstrConfigAsJson));
            }
            catch (Exception e)
            {
                string msg = e.Message; *OutputPointer = (byte*)Marshal.StringToHGlobalAnsi(msg);
                return false;
            }

            HHClient hh = GetInstance(instanceRef);
            if (hh == null)
            {
                string e = "Cannot find client instance in the wrapper."; *OutputPointer = (byte*)Marshal.StringToHGlobalAnsi(e);
                return false;
            }
            bool success = false;
            try
            {
                string msg = "";
                success = hh.GetDataAccessValue(ref msg, pathParam);
                *OutputPointer = (byte*)Marshal.StringToHGlobalAnsi(msg);
            }
            catch (Exception e)
            {
                string msg = e.Message; *OutputPointer = (byte*)Marshal.StringToHGlobalAnsi(msg);
                return false;
            }
            return success;

        }
        /// <summary>
        /// A method that reads the execution message.
        /// </summary>
        /// <param name="OutputPointer">A string buffer containing the return value, or the 
        /// error string in case the method did not succeed.</param>
        /// <param name="instanceRef">The identifier of the HHClient to return the value from.</param>
        /// <returns>Sucess of the read operation</returns>
        [DllExport(FunctionPrefix + "GetExecutionMessage", CallingConvention = CallingConvention.Cdecl)]
        unsafe static bool GetExecutionMessage(
            Byte** OutputPointer,
            UInt32 instanceRef
            )
        {
            HHClient hh = GetInstance(instanceRef);
            if (hh == null)
            {
                string e = "Cannot find client instance in the wrapper."; *OutputPointer = (byte*)Marshal.StringToHGlobalAnsi(e);
                return false;
            }
            bool success = false;
            try
            {
                string msg = "";
                success = hh.GetExecutionMessage(ref msg);
                *OutputPointer = (byte*)Marshal.StringToHGlobalAnsi(msg);
            }
            catch (Exception e)
            {
                string msg = e.Message; *OutputPointer = (byte*)Marshal.StringToHGlobalAnsi(msg);
                return false;
            }
            return success;
        }

        #endregion
    }
}
