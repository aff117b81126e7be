/*
 * Puts every GDE record back to the data file's values: drops the saved override of each field of
 * each record, then reloads the records GDEReflectionHelper has cached, so the objects the game
 * already holds show the defaults too.
 */
using System.Collections.Generic;
using GameDataEditor;
using UnityEngine;

public class GDEDataResetter
{
	public static GDEDataResetter Instance
	{
		get { return Singleton<GDEDataResetter>.Instance; }
	}

	public void Reset()
	{
		foreach (KeyValuePair<string, object> record in GDEDataManager.DataDictionary)
		{
			Dictionary<string, object> fields = record.Value as Dictionary<string, object>;
			if (fields == null) continue;
			foreach (string field in fields.Keys)
			{
				GDEDataManager.ResetToDefault(record.Key, field);
			}
		}

		GDEReflectionHelper helper = Object.FindObjectOfType<GDEReflectionHelper>();
		if (helper == null) return;
		foreach (KeyValuePair<string, object> cached in helper.dataCache)
		{
			Dictionary<string, object> defaults;
			GDEDataManager.Get(cached.Key, out defaults);
			((IGDEData)cached.Value).LoadFromDict(cached.Key, defaults);
		}
	}
}
