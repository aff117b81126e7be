/*
 * Looks up game data keys by reflection and caches loaded items. Awake gathers every public static
 * field of GDEItemKeys, clears the cache and initialises the data manager from "gde_data", so it
 * must run before any lookup. Schema queries filter those fields by the prefix of their string
 * value. GetGDEData loads an item by key once and serves later requests from dataCache.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using GameDataEditor;
using UnityEngine;

namespace GameDataEditor
{
    public class GDEReflectionHelper : MonoSingleton<GDEReflectionHelper>
    {
        public Dictionary<string, object> dataCache = new Dictionary<string, object>();
        private static GDEItemKeys itemKeys = new GDEItemKeys();
        private static System.Type itemKeysType = typeof(GDEItemKeys);
        private static List<FieldInfo> itemFields = new List<FieldInfo>();
        private const string GRH_I = "I";

        void Awake()
        {
            itemFields.Clear();
            // Only public static fields are collected, so instance fields of GDEItemKeys are never
            // matched by a schema query.
            itemFields = new List<FieldInfo>(itemKeysType.GetFields(
                BindingFlags.Public | BindingFlags.Static));

            dataCache.Clear();
            GDEDataManager.Init("gde_data", false);
        }

        public List<System.Reflection.FieldInfo> GetItemsAsList(string schema)
        {
            // The prefix is built by joining "I", the schema and an empty string with underscores,
            // so schema "Monster" matches values starting with "I_Monster_".
            return itemFields.FindAll(delegate (FieldInfo info)
                {
                    return (info.GetValue(itemKeys) as string).StartsWith(
                        string.Join("_", new string[] { GRH_I, schema, string.Empty }));
                });
        }

        public Dictionary<string, FieldInfo> GetItemsAsDict(string schema)
        {
            return GetItemsAsList(schema).ToDictionary(key => key.Name, key => key);
        }

        public T GetValue<T>(FieldInfo field) where T : class
        {
            return field.GetValue(itemKeys) as T;
        }

        public T GetGDEData<T>(string key) where T : IGDEData, new()
        {
            if(dataCache.ContainsKey(key))
            {
                return dataCache[key] as T;
            }

            T retItem;
            // A failed load is logged and not cached, so a later call with the same key tries the
            // data dictionary again.
            if (!(GDEDataManager.DataDictionary.TryGetCustom<string, object, T>(key, out retItem)))
            {
                Debug.LogError("MonsterGenerator: Error loading data " + key);

            }
            else
            {
                dataCache.Add(key, retItem);
            }

            return retItem;
        }
    }
}
