/*
 * Gives native callers static entry points to OPCClient objects, each one reached by a uint handle
 * that keys a shared dictionary. Text arrives as ANSI pointers, and replies go back as ANSI
 * strings from StringToHGlobalAnsi, written through OutputPointer and freed by ReleaseBuffer.
 * RegistrClient creates a client and returns its handle, and OPCInit then attaches the JSON config
 * that ReadOPCMultipleValue later checks. AddVariable and InitMultipleOPCItems set up items, the
 * file and user-rights calls forward to the client, and DestroyOPCClient unsubscribes, unmaps and
 * disposes it. Every call locates its client through GetInstance, so an unknown handle leads to a
 * null client.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using CDllExports;
using Newtonsoft.Json;

namespace OPCWrapper
{
	internal class OPCWrapper : CSDllBaseClass
	{
		/// <summary>
		///   Return the next free POINTER-Value
		/// </summary>
		/// <value>The next free POINTER-Value</value>
		public static uint nextIdentifier
		{
			// Scans upward from _identifier and returns the first key not yet in the dictionary,
			// without reserving it. For example, with keys {1,2,4} and _identifier at 1, it
			// returns 3. The caller must add the key while still holding dictionaryLock.
			// Registration is retried on each call until RegisterManagedResource returns true.
			get
			{
				lock (identifierLock)
				{
					if (!licensetRegistered)
					{
						licensetRegistered = OPCClient.RegisterManagedResource();
					}

					// Locks are taken as identifierLock then dictionaryLock, the same order
					// RegistrClient uses. Monitor locks are re-entrant, so the nested acquisition
					// from RegistrClient does not block.
					lock (dictionaryLock)
					{
						while (instanceDictionary.ContainsKey(_identifier))
						{
							_identifier++;
						}

						return _identifier;
					}
				}
			}

			// Assignments through this setter are discarded; only _identifier holds the counter.
			protected set { }
		}

		/// <summary>
		///   Takes an identifier (POINTER) and returns the OPCClient object
		/// </summary>
		/// <value>The OPCClient object mapped by the POINTER</value>
		public static OPCClient GetInstance(uint instanceRef)
		{
			// Returns null for an unmapped handle. Wrappers that dereference the result inside
			// their try block turn that into an error return.
			lock (dictionaryLock)
			{
				if (instanceDictionary.ContainsKey(instanceRef))
				{
					return instanceDictionary[instanceRef];
				}
				else
				{
					return null;
				}
			}
		}

		public static void RemoveInstance(uint instanceRef)
		{
			lock (dictionaryLock)
			{
				if (!instanceDictionary.ContainsKey(instanceRef))
				{
					return;
				}

				instanceDictionary.Remove(instanceRef);
			}
		}

		/// <summary>
		/// multipleRead serializes the conversion of values to text, and destroyClient serializes
		/// teardown.
		/// </summary>
		protected static object multipleRead = new object();
		protected static object destroyClient = new object();
		protected static object identifierLock = new object();

		protected static uint _identifier = 1;
		protected static object dictionaryLock = new object();
		protected static Dictionary<uint, OPCClient> instanceDictionary = new Dictionary<uint, OPCClient>();

		private static Boolean licensetRegistered = false;

		/// <summary>
		/// Frees a buffer handed out through OutputPointer. It returns -1 if FreeHGlobal throws and
		/// 0 otherwise.
		/// </summary>
		private unsafe static int ReleaseBuffer(void* ToBeReleased)
		{
			try
			{
				Marshal.FreeHGlobal((IntPtr)ToBeReleased);
			}
			catch (Exception)
			{
				return -1;
			}

			return 0;
		}

		/// <summary>
		/// Only yields a currently free handle; no client is created or stored.
		/// </summary>
		private static uint SpawnOPCClient()
		{
			return nextIdentifier;
		}

		private static void DestroyOPCClient(uint instanceRef)
		{
			OPCClient opcClient = GetInstance(instanceRef);
			lock (destroyClient)
			{
				if (opcClient == null)
				{
					return;
				}

				// The client is removed from the dictionary before Dispose, so later lookups no
				// longer reach a disposed object.
				opcClient.UnsubscribeMultipleItems();
				RemoveInstance(instanceRef);
				opcClient.Dispose();
			}
		}

		/// <summary>
		/// Returns the new handle with "No Error." as text, or 0 with the exception text when
		/// construction fails.
		/// </summary>
		private unsafe static uint RegistrClient(byte** OutputPointer, uint opcType, uint isolated,
																						uint uaKeepAliveInterval, uint uaSessionTimeout, uint uaCloseTimeout,
																						uint uaRetrialDelay, uint SamplingInterval, uint uaPublishingInterval, char* uaTrustedEndpoints)
		{
			uint result = 1;
			// Both locks are held so the free key found below cannot be claimed by another thread
			// before Add.
			lock (identifierLock)
			lock (dictionaryLock)
			{
				string TrustedEndpoints = Marshal.PtrToStringAnsi((IntPtr)uaTrustedEndpoints);
				result = 1;
				// Resetting to 1 makes the scan start over, so the lowest freed handle is reused
				// first.
				_identifier = 1;
				result = nextIdentifier;
				if (result >= 0)
				{
					try
					{
						instanceDictionary.Add(result,
							new OPCClient(opcType, isolated, uaKeepAliveInterval, uaSessionTimeout, uaCloseTimeout,
								uaRetrialDelay, SamplingInterval, uaPublishingInterval, TrustedEndpoints));
					}
					catch (Exception ex)
					{
						string reVal = ex.ToString();
						*OutputPointer = (byte*)Marshal.StringToHGlobalAnsi(reVal);
						return 0;
					}

					// Stores the handle on the client so it knows its own number.
					GetInstance(result).m_clientRef = (int)result;
				}
				else
				{
					string reVal = "Could not add client.";
					*OutputPointer = (byte*)Marshal.StringToHGlobalAnsi(reVal);
					return 0;
				}
			}

			string reVal2 = "No Error.";
			*OutputPointer = (byte*)Marshal.StringToHGlobalAnsi(reVal2);

			return result;
		}

		private unsafe static uint OPCInit(char* cstrConfigAsJson, uint instanceRef)
		{
			try
			{
				OPCClient.OPCClientConfig cfg =
					JsonConvert.DeserializeObject<OPCClient.OPCClientConfig>(Marshal.PtrToStringAnsi((IntPtr)cstrConfigAsJson));
				GetInstance(instanceRef).m_cfg = cfg;
			}
			catch (Exception)
			{
				// Returns 0 on failure. Handles start at 1, so 0 never names a client.
				return 0;
			}


			return instanceRef;
		}

		/// <summary>
		/// Returns the client's result. On an exception it returns 1 and writes the exception text;
		/// on success OutputPointer is not written.
		/// </summary>
		private unsafe static uint AddVariable(byte** OutputPointer, char* opcTag, uint rangeType, uint beginIndex, uint endIndex, uint instanceRef)
		{
			int _res = 0;

			string opcItemId = Marshal.PtrToStringAnsi((IntPtr)opcTag);
			OPCClient CurOpcClient = GetInstance(instanceRef);

			try
			{
				_res = CurOpcClient.AddVariable(opcItemId, rangeType, beginIndex, endIndex);
			}
			catch (Exception ex)
			{
				string reVal = ex.ToString();
				*OutputPointer = (byte*)Marshal.StringToHGlobalAnsi(reVal);
				_res = 1;
			}

			return (uint)_res;
		}

		/// <summary>
		/// Unlike AddVariable, an exception here yields 0 together with the exception text.
		/// </summary>
		private unsafe static uint InitMultipleOPCItems(byte** OutputPointer, uint instanceRef)
		{
			int _res = 0;

			try
			{
				_res = GetInstance(instanceRef).InitMultipleOPCItems();
			}
			catch (Exception ex)
			{
				string reVal = ex.ToString();
				*OutputPointer = (byte*)Marshal.StringToHGlobalAnsi(reVal);
				_res = 0;
			}

			return (uint)_res;
		}

		/// <summary>
		/// _res records how far the call got, so the error text names the stage. For example, an
		/// unknown handle makes the m_cfg access throw with _res at 2, giving "Section: 2". It
		/// returns 0 on success and 1 on failure.
		/// </summary>
		private unsafe static uint ReadOPCMultipleValue(byte** OutputPointer, uint instanceRef)
		{
			int _res = 0;

			try
			{
				_res = 1;
				OPCClient CurOpcClient = GetInstance(instanceRef);

				_res = 2;
				// The client is polled only when Subscribe is false; otherwise the values it
				// already holds are formatted as they are.
				if (!CurOpcClient.m_cfg.Subscribe)
				{
					CurOpcClient.ReadOPCMultipleValue();
				}

				_res = 3;
				lock (multipleRead)
				{
					*OutputPointer = (byte*)Marshal.StringToHGlobalAnsi(CurOpcClient.GetValuesAsString());
				}

				_res = 4;
				return 0;
			}
			catch (Exception)
			{
				*OutputPointer =
					(byte*)Marshal.StringToHGlobalAnsi("ReadOPCMultipleValue() internal error. Section: " +
					                                          _res.ToString());
				return 1;
			}
		}

		/// <summary>
		/// On success the text is the client's m_fileList serialized as JSON, and the return value
		/// is whatever GetDirList reported.
		/// </summary>
		private unsafe static uint GetDirList(byte** OutputPointer, char* dir, uint instanceRef)
		{
			int reVal = 0;
			string path = Marshal.PtrToStringAnsi((IntPtr)dir);
			OPCClient CurOpcClient = GetInstance(instanceRef);

			try
			{
				reVal = CurOpcClient.GetDirList(path);


				String res = JsonConvert.SerializeObject(CurOpcClient.m_fileList);

				*OutputPointer = (byte*)Marshal.StringToHGlobalAnsi(res);
			}
			catch (Exception ex)
			{
				string nx = ex.ToString();
				*OutputPointer = (byte*)Marshal.StringToHGlobalAnsi(nx);
				reVal = 1;
			}

			return (uint)reVal;
		}

		/// <summary>
		/// A positive result means failure, and the client's m_dncError is returned as text.
		/// Otherwise an empty string is written, so OutputPointer is always set.
		/// </summary>
		private unsafe static uint CreateFolder(byte** OutputPointer, char* dir, uint instanceRef)
		{
			int reVal = 0;
			string path = Marshal.PtrToStringAnsi((IntPtr)dir);
			OPCClient CurOpcClient = GetInstance(instanceRef);

			try
			{
				string error = "";
				reVal = CurOpcClient.CreateFolder(path);
				if (reVal > 0)
				{
					error = CurOpcClient.m_dncError;
				}

				*OutputPointer = (byte*)Marshal.StringToHGlobalAnsi(error);
			}
			catch (Exception ex)
			{
				string nx = ex.ToString();
				*OutputPointer = (byte*)Marshal.StringToHGlobalAnsi(nx);
				reVal = 1;
			}

			return (uint)reVal;
		}

		/// <summary>
		/// Follows the CreateFolder pattern: m_dncError text when the result is positive, an empty
		/// string otherwise, and 1 if anything throws.
		/// </summary>
		private unsafe static uint RenameFile(byte** OutputPointer, char* oldName, char* newName, uint instanceRef)
		{
			int reVal = 0;
			string oName = Marshal.PtrToStringAnsi((IntPtr)oldName);
			string nName = Marshal.PtrToStringAnsi((IntPtr)newName);
			OPCClient CurOpcClient = GetInstance(instanceRef);

			try
			{
				string error = "";
				reVal = CurOpcClient.RenameFile(oName, nName);
				if (reVal > 0)
				{
					error = CurOpcClient.m_dncError;
				}

				*OutputPointer = (byte*)Marshal.StringToHGlobalAnsi(error);
			}
			catch (Exception ex)
			{
				string nx = ex.ToString();
				*OutputPointer = (byte*)Marshal.StringToHGlobalAnsi(nx);
				reVal = 1;
			}

			return (uint)reVal;
		}

		/// <summary>
		/// Uses the same pattern as CreateFolder.
		/// </summary>
		private unsafe static uint DeleteFile(byte** OutputPointer, char* path, uint instanceRef)
		{
			int reVal = 0;
			string name = Marshal.PtrToStringAnsi((IntPtr)path);
			OPCClient CurOpcClient = GetInstance(instanceRef);

			try
			{
				string error = "";
				reVal = CurOpcClient.DeleteFile(name);
				if (reVal > 0)
				{
					error = CurOpcClient.m_dncError;
				}

				*OutputPointer = (byte*)Marshal.StringToHGlobalAnsi(error);
			}
			catch (Exception ex)
			{
				string nx = ex.ToString();
				*OutputPointer = (byte*)Marshal.StringToHGlobalAnsi(nx);
				reVal = 1;
			}

			return (uint)reVal;
		}

		/// <summary>
		/// rawData is read as a null-terminated ANSI string and passed to the client unchanged with
		/// the overwrite flag; error handling matches CreateFolder.
		/// </summary>
		private unsafe static uint SendFile(byte** OutputPointer, char* targetFileName, char* rawData, bool overwrite,
			uint instanceRef)
		{
			int reVal = 0;
			string name = Marshal.PtrToStringAnsi((IntPtr)targetFileName);
			string raw = Marshal.PtrToStringAnsi((IntPtr)rawData);
			OPCClient CurOpcClient = GetInstance(instanceRef);

			try
			{
				string error = "";
				reVal = CurOpcClient.SendFile(name, raw, overwrite);
				if (reVal > 0)
				{
					error = CurOpcClient.m_dncError;
				}

				*OutputPointer = (byte*)Marshal.StringToHGlobalAnsi(error);
			}
			catch (Exception ex)
			{
				string nx = ex.ToString();
				*OutputPointer = (byte*)Marshal.StringToHGlobalAnsi(nx);
				reVal = 1;
			}

			return (uint)reVal;
		}

		/// <summary>
		/// On success the text written is the client's m_rawData, the received content, rather than
		/// an empty string.
		/// </summary>
		private unsafe static uint ReceiveFile(byte** OutputPointer, char* targetFileName, uint instanceRef)
		{
			int reVal = 0;
			string name = Marshal.PtrToStringAnsi((IntPtr)targetFileName);
			OPCClient CurOpcClient = GetInstance(instanceRef);

			try
			{
				string val = "";
				reVal = CurOpcClient.ReceiveFile(name);
				if (reVal > 0)
				{
					val = CurOpcClient.m_dncError;
				}
				else
				{
					val = CurOpcClient.m_rawData;
				}

				*OutputPointer = (byte*)Marshal.StringToHGlobalAnsi(val);
			}
			catch (Exception ex)
			{
				string nx = ex.ToString();
				*OutputPointer = (byte*)Marshal.StringToHGlobalAnsi(nx);
				reVal = 1;
			}

			return (uint)reVal;
		}

		/// <summary>
		/// Returns m_rawData on success and m_dncError when the result is positive.
		/// </summary>
		private unsafe static uint GetUserAccessRights(byte** OutputPointer, char* userName, uint instanceRef)
		{
			int reVal = 0;
			string name = Marshal.PtrToStringAnsi((IntPtr)userName);
			OPCClient CurOpcClient = GetInstance(instanceRef);

			try
			{
				string val = "";
				reVal = CurOpcClient.GetUserAccessRights(name);
				if (reVal > 0)
				{
					val = CurOpcClient.m_dncError;
				}
				else
				{
					val = CurOpcClient.m_rawData;
				}

				*OutputPointer = (byte*)Marshal.StringToHGlobalAnsi(val);
			}
			catch (Exception ex)
			{
				string nx = ex.ToString();
				*OutputPointer = (byte*)Marshal.StringToHGlobalAnsi(nx);
				reVal = 1;
			}

			return (uint)reVal;
		}

		/// <summary>
		/// Passes the rights string through unchanged and returns the same m_rawData or m_dncError
		/// text as GetUserAccessRights.
		/// </summary>
		private unsafe static uint GiveUserAccessRights(byte** OutputPointer, char* userName, char* accesssRights,
			uint instanceRef)
		{
			int reVal = 0;
			string name = Marshal.PtrToStringAnsi((IntPtr)userName);
			string rights = Marshal.PtrToStringAnsi((IntPtr)accesssRights);
			OPCClient CurOpcClient = GetInstance(instanceRef);

			try
			{
				string val = "";
				reVal = CurOpcClient.GiveUserAccessRights(name, rights);
				if (reVal > 0)
				{
					val = CurOpcClient.m_dncError;
				}
				else
				{
					val = CurOpcClient.m_rawData;
				}

				*OutputPointer = (byte*)Marshal.StringToHGlobalAnsi(val);
			}
			catch (Exception ex)
			{
				string nx = ex.ToString();
				*OutputPointer = (byte*)Marshal.StringToHGlobalAnsi(nx);
				reVal = 1;
			}

			return (uint)reVal;
		}
	}
}
