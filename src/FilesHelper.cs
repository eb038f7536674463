/*
 * Loads a text asset by path from Resources and deserializes its JSON with the project's
 * JsonUtility.Deserilize. An empty path, a missing asset or empty text each throw
 * NullReferenceException before any parsing happens.
 */
using UnityEngine;
using System;
using System.IO;

public static class FilesHelper{
		
	public static T GetObjectFormResources<T>(string _path) where T : class,new()
	{
		if (string.IsNullOrEmpty(_path))
		{
			throw new NullReferenceException("Path Could't be Null");
		}

		TextAsset _textAsset = (TextAsset)Resources.Load<TextAsset>(_path);

		if (_textAsset == null || string.IsNullOrEmpty(_textAsset.text))
		{
			throw new NullReferenceException("The TextAsset Is Null");
		}

		T _value = JsonUtility.Deserilize<T>(_textAsset.text);

		// The text has already been parsed into _value, so the asset is released from memory here.
		Resources.UnloadAsset(_textAsset);

		return _value;
	}


	public static object GetObjectFormFile( string _path)
	{
		if (string.IsNullOrEmpty(_path))
		{
			throw new NullReferenceException("Path Could't be Null");
		}
		
		TextAsset _textAsset = (TextAsset)Resources.Load<TextAsset>(_path);

		if (_textAsset == null || string.IsNullOrEmpty(_textAsset.text))
		{
			throw new NullReferenceException("The TextAsset Is Null");
		}


		object _value = JsonUtility.Deserilize<object>(_textAsset.text);
		
		return _value;
	}

}
