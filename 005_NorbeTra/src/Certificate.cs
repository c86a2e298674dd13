/*
 * Wraps one X509 certificate for display and management. The constructor splits the subject into a
 * base name and a version number, groups the thumbprint, builds a chain against the configured
 * trusted store and turns the result into a Russian State message. Update, New, Delete and
 * SetTrusted rewrite the configured stores, matching certificates by base subject so that the
 * versions of one name are handled as a group. Export and Import exchange PFX files whose password
 * is derived from the file name.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Text;

using Microsoft.Win32;
using System.Windows;
using System.Security.Cryptography.X509Certificates;
using System.Security.Principal;

namespace NorbeTra
{
  internal class Certificate : ICertificate
  {
    /// <summary>
    /// This is the number of days before expiry at which a certificate is reported as due for
    /// replacement and its renewal period is counted from the old end date.
    /// </summary>
    public const int WarningDays = 30;

    X509Certificate2 x509certificate;

    public Certificate(System.Security.Cryptography.X509Certificates.X509Certificate2 x509certificate, bool isTrustedStore)
    {
      this.x509certificate = x509certificate;

      int vers;
      Subject = splitName(x509certificate.Subject, out vers);
      Vers = vers;
      IsTrustedStore = isTrustedStore;

      // The hex thumbprint is cut into groups of eight characters separated by spaces. A
      // 40-character thumbprint gives five groups, and Math.Min keeps a shorter last group in
      // range.
      Thumbprint = string.Empty;
      {
        int len = x509certificate.Thumbprint.Length;
        for (int i = 0; i < len; i += 8)
        {
          Thumbprint += x509certificate.Thumbprint.Substring(i, Math.Min(8, len - i));
          Thumbprint +=  " ";
        }
      }
      Thumbprint = Thumbprint.TrimEnd();

      IsError = Visibility.Collapsed;

      // The chain uses machine context when the stores are in LocalMachine. Revocation is not
      // checked, an unknown root is accepted, and the trusted store's certificates are offered as
      // extra chain candidates.
      X509Chain chain = new X509Chain(Properties.Settings.Default.StoreLocation == StoreLocation.LocalMachine);

      chain.ChainPolicy.RevocationMode = X509RevocationMode.NoCheck;
      chain.ChainPolicy.VerificationFlags = X509VerificationFlags.IgnoreInvalidBasicConstraints |
                                          X509VerificationFlags.AllowUnknownCertificateAuthority;

      X509Store store = new X509Store(Properties.Settings.Default.TrustedStore, Properties.Settings.Default.StoreLocation);
      store.Open(OpenFlags.ReadOnly);

      chain.ChainPolicy.ExtraStore.AddRange(store.Certificates);

      bool isBuilt = chain.Build(x509certificate);
      VerifyError = string.Empty;
      DateTime now = DateTime.Now;
      bool isTimeValid = x509certificate.NotBefore <= now && now <= x509certificate.NotAfter;

      if (!isBuilt)
      {
        foreach (X509ChainStatus chainStatus in chain.ChainStatus)
        {
          // Untrusted-root and basic-constraint statuses are ignored. NotTimeValid is ignored
          // while this certificate is itself within its dates, so an expired element elsewhere
          // does not flag it. Every other status is appended to VerifyError.
          if (chainStatus.Status != X509ChainStatusFlags.UntrustedRoot &&
              chainStatus.Status != X509ChainStatusFlags.InvalidBasicConstraints &&
              !(chainStatus.Status == X509ChainStatusFlags.NotTimeValid&& isTimeValid)
            )
          {
            VerifyError += chainStatus.StatusInformation + "\n";
            IsError = Visibility.Visible;
          }
        }
      }
      else
      {
        // This branch is reached only when the chain builds, and the loop stops at the first
        // element whose thumbprint is found in the trusted store.
        int count = 0;

        foreach (X509ChainElement chainElement in chain.ChainElements)
        {
          if (IsExist(chainElement.Certificate))
          {
            count ++;
            break;
          }
        }

        if (count > 0)
          IsError = Visibility.Collapsed;
      }
      store.Close();


      // For a trusted-store certificate, an empty error list becomes OK or an expiry warning;
      // otherwise a replacement hint is appended. An untrusted certificate without errors instead
      // gets a request to compare thumbprints with Name.
      State = VerifyError;
      if (IsTrustedStore)
      {
        if (string.IsNullOrEmpty(State))
        {
          State = "ОК";
          TimeSpan timeSpan = x509certificate.NotAfter - now;

          if (timeSpan.Days < WarningDays)
          {
            // This picks the Russian plural word for days. Below 20 the count is used as is, and
            // from 20 on only its last digit counts. For example, 12 gives дней, 21 gives 1 and
            // день, 23 gives 3 and дня, and 0 gives дней.
            int countDays = (timeSpan.Days < 20) ? timeSpan.Days : timeSpan.Days % 10;

            State = string.Format("Срок действия сертификата истекает через {0} {1}\nЖелательно заменить сертификат", timeSpan.Days,
              (countDays > 4 || countDays == 0) ? "дней" : (countDays > 1) ? "дня" : "день");
          }
        }
        else
        {
          State += "Для устанения ошибок вы можете заменить или создать новый сертификат";
        }
      }
      else
      {
        if (string.IsNullOrEmpty(State))
        {
          State = string.Format("Невозможно проверить что сертификат действительно получен от \"{0}\".\n" +
                                "Обратитесь к \"{0}\" для сверки отпечатка сертификата.\n" +
                                "Если отпечатки  совпадут нажмите кнопку Доверить.", Name);
        }
      }
    }


    public string Subject { get; private set; }
    /// <summary>
    /// Name is the base subject with the CN= prefix removed, and CertificateStorage groups its
    /// entries by it.
    /// </summary>
    public string Name{ get {return Subject.Replace("CN=", "");} }
    public int Vers { get; private set; }
    public bool IsTrustedStore { get; set; }
    public bool IsUntrustedStore { get { return !IsTrustedStore; } }
    public bool IsPrivate { get {return x509certificate.HasPrivateKey; } }
    public string Thumbprint { get; private set; }
    public string ExpirationDate { get { return x509certificate.GetExpirationDateString(); } }
    public DateTime NotAfter { get { return x509certificate.NotAfter; } }


    public string VerifyError { get; private set; }
    public string Image
    {
      get
      {
        if (IsPrivate)
          return "Images\\private.ico";
        if (IsTrustedStore)
          return "Images\\public.ico";
        return "Images\\untrusted.ico";
      }
    }

    public Visibility IsError { get; private set; }


    private bool IsExist(System.Security.Cryptography.X509Certificates.X509Certificate2 src)
    {
      bool result = false;

      X509Store store = new X509Store(Properties.Settings.Default.TrustedStore, Properties.Settings.Default.StoreLocation);
      store.Open(OpenFlags.ReadOnly);

      foreach (X509Certificate2 cert in store.Certificates)
      {
        if (cert.Thumbprint == src.Thumbprint)
        {
          result = true;
          break;
        }
      }

      store.Close();

      return result;
    }



    public string State { get; set; }
    public void Show()
    {
      X509Certificate2UI.DisplayCertificate(x509certificate);
    }

    /// <summary>
    /// Splits the subject at its last dot and skips the two characters after it, so CN=host.V3
    /// yields CN=host and 3. Without a dot, the subject comes back whole with version 1. A suffix
    /// that does not parse also gives version 1, but the subject is still cut at the dot.
    /// </summary>
    private string splitName(string subject, out int vers)
    {
      vers = 1;

      int pos = subject.LastIndexOf('.');
      if (pos >= 0)
      {
        if (!int.TryParse(subject.Substring(pos + 2), out vers))
          vers = 1;
        subject = subject.Substring(0, pos);
      }

      return subject;
    }

    /// <summary>
    /// Normally returns one calendar year from today. When fewer than WarningDays remain, the year
    /// is counted from the old NotAfter date instead, so a certificate ending in 10 days gets about
    /// one year and 10 days.
    /// </summary>
    TimeSpan GetExpirationLength()
    {
      DateTime today = DateTime.Now.Date;
      TimeSpan expirationLength = today.AddYears(1) - today;

      TimeSpan remainingTime =  x509certificate.NotAfter - DateTime.Now;
      if (remainingTime.Days < WarningDays)
      {
        expirationLength = this.NotAfter.Date.AddYears(1) - today;
      }

      return expirationLength;
    }

    /// <summary>
    /// Issues the next version, signed by the current certificate, makes it this object's
    /// certificate and adds it to the trusted store. Subject still holds the base name, so older
    /// versions are matched below.
    /// </summary>
    public void Update()
    {
      int vers = Vers;

      vers ++;

      X509Certificate2 nextCertificate  = NorbeTra.CertMaker.IssueCertificate(
                                                    Subject + ".V" + vers, x509certificate, GetExpirationLength());

      X509Store store = new X509Store(Properties.Settings.Default.TrustedStore, Properties.Settings.Default.StoreLocation);
      store.Open(OpenFlags.ReadWrite);


      x509certificate = nextCertificate;
      foreach (X509Certificate2 crt in store.Certificates)
      {
        int oldVers = 1;
        string name = splitName(crt.Subject, out oldVers);
        if (Subject == name)
        {
          // Only the four versions below the new one are kept. For a new version 7, versions 3 to
          // 6 stay, while 2 and lower and any existing 7 or higher are removed with their keys.
          if (oldVers >= vers || oldVers <= (vers - 5))
          {
            CertLib.CertUtil.DeleteCertificateKey(crt.Handle, false);
            store.Remove(crt);
          }
        }
      }


      store.Add(x509certificate);

      store.Close();
    }

    /// <summary>
    /// Unlike Update, this creates a fresh self-signed certificate with the next version number and
    /// replaces every version of this name in the trusted store with it.
    /// </summary>
    public void New()
    {
      int vers;
      string name = splitName(x509certificate.Subject, out vers);

      vers++;

      ReplaceInStore(Properties.Settings.Default.TrustedStore, NorbeTra.CertMaker.CreateSelfSignedCertificate(name + ".V" + vers, GetExpirationLength()));
    }

    /// <summary>
    /// Removes every certificate whose base subject equals this one's and adds certificate if one
    /// is given. Once the store is left empty, it is deleted through CertLib. With no certificate,
    /// the call is a plain removal.
    /// </summary>
    private void ReplaceInStore(string storeName, X509Certificate2 certificate = null)
    {
      X509Store store = new X509Store(storeName, Properties.Settings.Default.StoreLocation);
      store.Open(OpenFlags.ReadWrite);

      foreach (X509Certificate2 crt in store.Certificates)
      {
        int vers;
        string name = splitName(crt.Subject, out vers);
        if (Subject == name)
        {
          CertLib.CertUtil.DeleteCertificateKey(crt.Handle, false);
          store.Remove(crt);
        }
      }

      if (certificate != null)
        store.Add(certificate);

      int count = store.Certificates.Count;

      store.Close();

      if (count == 0)
        CertLib.CertUtil.DeleteStore(storeName, Properties.Settings.Default.StoreLocation);
    }

    public void Delete()
    {
      ReplaceInStore(Properties.Settings.Default.UntrustedStore);
      ReplaceInStore(Properties.Settings.Default.TrustedStore);
    }

    public void SetTrusted()
    {
      ReplaceInStore(Properties.Settings.Default.TrustedStore, x509certificate);
      ReplaceInStore(Properties.Settings.Default.UntrustedStore);
    }

    public bool Export()
    {
      SaveFileDialog saveFileDialog = new SaveFileDialog();
      saveFileDialog.FileName = Name + ".pfx";
      saveFileDialog.Filter = "Файлы сертификатов (*.pfx)|*.pfx";

      if (saveFileDialog.ShowDialog() == true)
      {
        using (System.Security.Cryptography.MD5 md5 = System.Security.Cryptography.MD5.Create())
        {
          // The PFX password is the Base64 of the MD5 hash of the upper-cased file name without
          // its extension, so Import can rebuild it from the file name alone. A renamed file no
          // longer matches.
          string upperFileName = Path.GetFileNameWithoutExtension(saveFileDialog.FileName).ToUpper();
          string password = Convert.ToBase64String(md5.ComputeHash(Encoding.UTF8.GetBytes(upperFileName)));
          byte[] bytes = x509certificate.Export(X509ContentType.Pfx, password);

          using (FileStream fs = File.Create(saveFileDialog.FileName))
          {
            fs.Write(bytes, 0, bytes.Length);
            fs.Close();
          }
        }
        return true;
      }
      return false;
    }

    public static Certificate Import(string fullFileName)
    {
      using (System.Security.Cryptography.MD5 md5 = System.Security.Cryptography.MD5.Create())
      {
        string upperFileName = Path.GetFileNameWithoutExtension(fullFileName).ToUpper();
        string password = Convert.ToBase64String(md5.ComputeHash(Encoding.UTF8.GetBytes(upperFileName)));

        // Keys go into the user or machine key set to match the store location. They are made
        // persistent and exportable so that Export can write them out again.
        X509KeyStorageFlags flag = (Properties.Settings.Default.StoreLocation == StoreLocation.CurrentUser) ? X509KeyStorageFlags.UserKeySet
                                                                                         : X509KeyStorageFlags.MachineKeySet;
        X509Certificate2 certificate = new X509Certificate2();
        certificate.Import(fullFileName, password, flag | X509KeyStorageFlags.Exportable | X509KeyStorageFlags.PersistKeySet);

        // The wrapper is treated as a trusted certificate, and its ReplaceInStore swaps out all
        // existing versions of the same base name.
        Certificate crt = new Certificate(certificate, true);
        crt.ReplaceInStore(Properties.Settings.Default.TrustedStore, certificate);
        
        return crt;
      }
    }
  }
}
