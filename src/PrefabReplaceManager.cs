/*
 * Replaces public fields of MainContainer._instance by reflection. Each key of
 * dic_prefabReplaceMap names a field. The component of that field's type is taken from the mapped
 * prefab and assigned to the field. While resolving each prefab, GetReplacePrefab also requests
 * the asset bundle mapped to that module name in the second dictionary.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// manager all prefab's replace
/// </summary>
public class PrefabReplaceManager : BaseSingleton<PrefabReplaceManager>
{
	private Dictionary<string, UnityEngine.Object> dic_prefabReplaceMap;

	private Dictionary<string, string> dic_prefabFromAssetBundleReplaceMap;


	protected override void Init()
	{
	}

	/// <summary>
	/// 获取MonoSingletonView的替换Prefab
	/// </summary>
	/// <param name="_moduleName">需要替换的模块名(类型名)</param>
	/// <returns></returns>
	public MonoBehaviour GetReplacePrefab(string _moduleName)
	{
		UnityEngine.Object _replacePrefab;

		dic_prefabReplaceMap.TryGetValue(_moduleName, out _replacePrefab);

		GameObject _replacePrefabGameObject = _replacePrefab as GameObject;

		// The indexer needs _moduleName as a key of the asset-bundle map, unlike the TryGetValue
		// above.
		AssetBundleDownloader.Instance.RequestAssetBundle(dic_prefabFromAssetBundleReplaceMap[_moduleName], 1);


		// The component type comes from the MainContainer field of the same name, so the module
		// name must match a field name exactly.
		return _replacePrefabGameObject.GetComponent(typeof(MainContainer).GetField(_moduleName).FieldType) as MonoBehaviour;
	}


	public void ReplaceAllPrefab()
	{
		if (dic_prefabReplaceMap == null || dic_prefabReplaceMap.Count == 0)
		{
			return;
		}

		foreach (var _replacePrefab in dic_prefabReplaceMap)
		{
			// Entries with an empty name are logged with the prefab's name and skipped.
			if (string.IsNullOrEmpty(_replacePrefab.Key))
			{
				HDebug.LogError("there has mappper's name is null" + (_replacePrefab.Value != null ? _replacePrefab.Value.name : string.Empty));

				continue;
			}

			Type _type = typeof(MainContainer);

			// Only public instance fields of MainContainer can be matched here.
			var _field = _type.GetField(_replacePrefab.Key, System.Reflection.BindingFlags.Instance 
				                  | System.Reflection.BindingFlags.Public);

			_field.SetValue(MainContainer._instance, GetReplacePrefab(_replacePrefab.Key));
		}
	}
}
