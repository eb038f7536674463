namespace Fenverix.View
{
	/// <summary>
	/// MonoBehaviour 视图的 Mediator 基类 (Fenverix.View 下的名字, 与全局 BaseMediator 相同)
	/// </summary>
	public abstract class BaseMediator : global::BaseMediator
	{
		public BaseMediator(object view) : base(view)
		{
		}
	}
}
