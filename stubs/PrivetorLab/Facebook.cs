// Stand-in for the maker's shared SDK, PrivetorLab.Facebook: the Facebook sign-in. There is no account here: a login answers failed, as the native side would, by a message to the scene's objects.
using UnityEngine;

namespace PrivetorLab
{
	public static class Facebook
	{
		public static void Login()
		{
			foreach (GameObject root in Engine.Roots())
			{
				root.BroadcastMessage("OnLoginFailed", "signed out", SendMessageOptions.DontRequireReceiver);
			}
		}

		public static void Logout()
		{
		}
	}
}
