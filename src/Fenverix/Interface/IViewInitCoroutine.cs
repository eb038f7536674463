using System.Collections;

namespace Fenverix.Interface
{
	/// <summary>
	/// A view whose initialisation runs as a coroutine: BaseView.Init() starts ViewInit().
	/// </summary>
	public interface IViewInitCoroutine
	{
		IEnumerator ViewInit();
	}
}
