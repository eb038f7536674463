namespace Fenverix.View
{
	/// <summary>
	/// 视图基类 (Fenverix.View 下的名字, 与全局 BaseView 相同)
	/// </summary>
	public abstract class BaseView : global::BaseView
	{
	}
}
