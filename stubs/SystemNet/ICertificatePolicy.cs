// Stand-in for .NET Framework's System.Net.ICertificatePolicy (absent from modern .NET): the interface a certificate-validation policy implements.
using System.Security.Cryptography.X509Certificates;

namespace System.Net
{
	public interface ICertificatePolicy
	{
		bool CheckValidationResult(ServicePoint srvPoint, X509Certificate certificate, WebRequest request, int certificateProblem);
	}
}
