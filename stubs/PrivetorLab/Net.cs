// Stand-in for the maker's shared SDK, PrivetorLab.Net: the callback that receives a decoded server answer.
namespace PrivetorLab.Net
{
	public delegate void CompleteCallBack<T>(T data);
}
