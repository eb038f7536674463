using UnityEngine;

namespace Fenverix.Movie
{
	/** Plays the game's full-screen videos (e.g. the anniversary video on the home panel), each one once per device. */
	public static class MovieView
	{
		private const string PLAYED_KEY = "movie_played_";

		public static void PlayMovie(string movieName)
		{
			if (string.IsNullOrEmpty(movieName) || PlayerPrefs.GetInt(PLAYED_KEY + movieName, 0) != 0)
			{
				return;
			}
			PlayerPrefs.SetInt(PLAYED_KEY + movieName, 1);
			PlayerPrefs.Save();
			Handheld.PlayFullScreenMovie(movieName + ".mp4", Color.black, FullScreenMovieControlMode.CancelOnInput);
		}
	}
}
