/*
 * Collects error, exception and assert log messages, plus any message containing "LUA", into one
 * growing text buffer with type, time and stack trace. It registers the handler on
 * MainContainer.UnityLogHandler when the singleton initializes. Each match sets show and refreshes
 * the cached string; ShowDebugView flips show.
 */
using System;
using System.Text;
using UnityEngine;


namespace DevelopmentTools
{
	public class DebbugView : BaseMonoSingleton<DebbugView>
	{
		StringBuilder sb_error;
		string err_str = string.Empty;
		bool show;
		Vector2 scrollPosition;
		GUIStyle _style;
	
		protected override void InitChild ()
		{
			sb_error = new StringBuilder();

			// Keeps the view alive across scene loads, so the buffer keeps growing for the whole
			// session.
			DontDestroyOnLoad(gameObject);

			MainContainer.UnityLogHandler += delegate (string condition, string stackTrace, LogType type) {


				if (type == LogType.Error || type == LogType.Exception || type == LogType.Assert 
					|| condition.Contains("LUA"))
				{
					show = true;
					sb_error.AppendFormat("{0}_{1}\n{2} : \n {3} \n --------------------------------------------- \n", type.ToString(), DateTime.Now.ToLongTimeString(), condition, stackTrace);

					// show was set true just above, so err_str always becomes the full accumulated
					// text.
					err_str = show ? sb_error.ToString() : string.Empty;
				}
			};


		}


		void ShowDebugView()
		{
			show = !show;
		}

	}
}
