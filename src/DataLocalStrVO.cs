/*
 * Holds localized strings as a two-level dictionary of string values.
 */
using System.Collections.Generic;
using UnityEngine;

public class DataLocalStrVO
{
	public Dictionary<string, Dictionary<string, string>> root;
}
