/*
 * Creates certificates through the CertLib helpers. One method makes a self-signed 2048-bit
 * certificate whose key container is named after the subject without its CN= prefix. The other
 * makes such a self-signed certificate first and then has CertLib re-sign it with an issuer
 * certificate.
 */
using System;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

namespace NorbeTra
{
  class CertMaker
  {
    public static X509Certificate2 CreateSelfSignedCertificate(string subjectName, TimeSpan expirationLength)
    {
      CertLib.CryptAcquireContextParameters keyContainerParams = new CertLib.CryptAcquireContextParameters
      {
        ProviderName = null,
        ProviderType = 0x00000001,
        KeyContainerName = subjectName.Replace("CN=", ""),
        KeyNumber = 2,
        Flags = (CertLib.CryptAcquireContextParameters.ParameterFlags)(NorbeTra.Properties.Settings.Default.StoreLocation == StoreLocation.LocalMachine ? 0x00000020 : 0)
      };


      X509ExtensionCollection extensions = new X509ExtensionCollection();

      // The basic constraints mark the certificate as a certificate authority with no path-length
      // limit, so it can later be passed as the issuer to IssueCertificate.
      extensions.Add(new X509BasicConstraintsExtension(true, false, 0, false));

      return CertLib.CertificateGenerator.CreateSelfSignedCertificate(new CertLib.CertificateGenerationRequest
      {
        Subject = subjectName,
        Parameters = keyContainerParams,
        SignatureAlgorithm = "1.2.840.113549.1.1.11", // PKCS #1 SHA-2 with RSA Encryption
        ExpirationLength = expirationLength,
        KeySize = 2048,
        Extensions = extensions
      });
    }

    public static X509Certificate2 IssueCertificate(string subjectName, X509Certificate2 issuerCertificate, TimeSpan expirationLength)
    {
      X509Certificate2 crt = CreateSelfSignedCertificate(subjectName, expirationLength);

      CertLib.CertificateSigningRequest request = new CertLib.CertificateSigningRequest
      {
        KeySpecification = 2,
        Certificate = crt,
        ExpirationLength = expirationLength,
      };

      var signedCertificate = CertLib.CertificateSigner.SignCertificate(request, issuerCertificate);
      // The private key generated for crt is copied onto the signed certificate, so the returned
      // certificate can be used and exported together with its key.
      signedCertificate.PrivateKey = crt.PrivateKey;

      return signedCertificate;
    }
  }
}
