/*
 * Holds a language table mapping string keys to string values.
 */
using System.Collections.Generic;

public class AppLangVO
{
	public Dictionary<string, string> lang;
}
