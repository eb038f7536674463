using System.Collections.Generic;

/// <summary>
/// body of "popModuleStackIgnore": pop the module stack, skipping the modules named in ignores.
/// </summary>
public class ModulePopVO
{
	public HashSet<string> ignores;
	public bool showNext;
	public bool notification;
}
