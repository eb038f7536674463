/*
 * A web-request certificate policy that accepts a server certificate only when the reported
 * validation error is 0.
 */
using System.Collections;
using System.Net;
using System.Security.Cryptography.X509Certificates;
public class GamePolicy : ICertificatePolicy
{
    private Hashtable ht;

    public GamePolicy()
    {
    }
    public void Load()
    {
        if (ht == null)
        {
            ht = new Hashtable();
        }
    }
    public void Save(int error, string thumbprint)
    {
        // Load must run before this, because ht is null until it does.
        ht[thumbprint] = error;
    }

    /// <summary>
    /// 仅接受验证通过的证书
    /// </summary>
    public bool CheckValidationResult(ServicePoint sp, X509Certificate certificate, WebRequest request, int error)
    {
        return error == 0;
    }

}
