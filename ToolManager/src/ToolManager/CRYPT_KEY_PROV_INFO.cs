using System;
using System.Runtime.InteropServices;

namespace toolmanager
{
	/// <summary> Structure for CertSetCertificateContextProperty functionality. </summary>
	public struct CRYPT_KEY_PROV_INFO
	{
		/// <summary> A pointer to the name of the container. Typically, this is a GUID.  </summary>
		[MarshalAs(UnmanagedType.LPWStr)]
		public String pwszContainerName;

		/// <summary> A pointer to the name of the CSP. </summary>
		[MarshalAs(UnmanagedType.LPWStr)]
		public String pwszProvName;

		/// <summary> The CSP type. </summary>
		public UInt32 dwProvType;

		/// <summary> Flags for selecting various parameters. </summary>
		public UInt32 dwFlags;

		/// <summary> The number of elements in the rgProvParam array. This member can be zero. </summary>
		public UInt32 cProvParam;

		/// <summary> A pointer to an array of PROV_PARAM structures that contain additional, provider-specific parameters. This member can be zero.  </summary>
		public IntPtr rgProvParam;
		
		/// <summary> The key specification of the private key. </summary>
		public UInt32 dwKeySpec;
	}
}
