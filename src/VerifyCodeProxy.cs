using System.Collections.Generic;
using PureMVC.Patterns;

/// <summary>
/// sends the result of the verification the server asked for (VerifyVO) back to the server.
/// </summary>
public class VerifyCodeProxy : Proxy
{
	public new const string NAME = "verifycode_proxy";

	public enum Result
	{
		Fail = 0,
		Suc = 1,
	}

	/** what the server gets back: the checked operation, its parameter and the result */
	public class VerifyResult
	{
		public string checkOp;
		public string param;
		public Result result;
	}

	public VerifyCodeProxy() : base(NAME)
	{
	}

	public void NotifyServerVerifyResult(VerifyResult verifyResult)
	{
		Dictionary<string, string> dic = new Dictionary<string, string>();
		dic["action"] = "VerifyCodeService.verify";
		dic["checkOp"] = verifyResult.checkOp;
		dic["param"] = verifyResult.param;
		dic["result"] = ((int)verifyResult.result).ToString();
		Result result = verifyResult.result;
		DServerConnection.instance.Post<BaseVO>("gateway.php", dic, delegate(BaseVO vo)
		{
			// a passed check closed the verification already; a failed one closes it once the server knows
			if (result == Result.Fail)
			{
				SendNotification("module_verifycode_result");
			}
		});
	}
}
