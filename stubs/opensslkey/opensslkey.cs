// Stand-in for the OpenSSLKey helper class: opensslkey.DecodeRSAPrivateKey turns a DER-encoded
// PKCS#1 RSAPrivateKey into an RSACryptoServiceProvider; the ASN.1 is parsed by BouncyCastle.
// A malformed key throws.
using System.Security.Cryptography;
using Org.BouncyCastle.Asn1;
using Org.BouncyCastle.Asn1.Pkcs;
using Org.BouncyCastle.Crypto.Parameters;
using Org.BouncyCastle.Security;

public class opensslkey
{
    public static RSACryptoServiceProvider DecodeRSAPrivateKey(byte[] privkey)
    {
        RsaPrivateKeyStructure key = RsaPrivateKeyStructure.GetInstance(Asn1Object.FromByteArray(privkey));
        RSAParameters parameters = DotNetUtilities.ToRSAParameters(new RsaPrivateCrtKeyParameters(key));
        RSACryptoServiceProvider rsa = new RSACryptoServiceProvider();
        rsa.ImportParameters(parameters);
        return rsa;
    }
}
