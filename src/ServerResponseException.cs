using UnityEngine;
using System;

 /// <summary>
 /// Exception whose message is prefixed with "Server Error : ".
 /// </summary>
 public class ServerResponseException : Exception{

	public ServerResponseException(string _msg) : base("Server Error : " + _msg)
	{
	}
}
