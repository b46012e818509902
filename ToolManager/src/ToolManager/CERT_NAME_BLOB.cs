using System;

namespace toolmanager
{
	/// <summary> Structure for CryptAcquireCertificatePrivateKey functionality. </summary>
	public struct CERT_NAME_BLOB
	{
		/// <summary> Size of byte data. </summary>
		public Int32 cbData;

		/// <summary> Pointer to byte array. </summary>
		public IntPtr pbData;
	}
}
