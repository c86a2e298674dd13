// Stand-in for CertLib's certificate signer, which cannot be had here: signs a certificate's subject and key with the issuer's key.
using System;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

namespace CertLib
{
  public class CertificateSigningRequest
  {
    public int KeySpecification { get; set; }
    public X509Certificate2 Certificate { get; set; }
    public TimeSpan ExpirationLength { get; set; }
  }

  public static class CertificateSigner
  {
    public static X509Certificate2 SignCertificate(CertificateSigningRequest request, X509Certificate2 issuer)
    {
      X509Certificate2 certificate = request.Certificate;
      CertificateRequest certificateRequest = new CertificateRequest(certificate.SubjectName, certificate.PublicKey,
        CertificateGenerator.HashAlgorithm(certificate.SignatureAlgorithm.Value));
      foreach (X509Extension extension in certificate.Extensions)
        certificateRequest.CertificateExtensions.Add(extension);

      byte[] serialNumber = new byte[8];
      using (RandomNumberGenerator random = RandomNumberGenerator.Create())
        random.GetBytes(serialNumber);
      serialNumber[0] &= 0x7F;

      // The returned certificate has no private key: the caller attaches the key of request.Certificate.
      DateTimeOffset notBefore = DateTimeOffset.Now;
      return certificateRequest.Create(issuer.SubjectName, X509SignatureGenerator.CreateForRSA(issuer.GetRSAPrivateKey(), RSASignaturePadding.Pkcs1),
        notBefore, notBefore + request.ExpirationLength, serialNumber);
    }
  }
}
