/*
 * Keeps asset bundle descriptions by id plus an index from each tag to the ids that carry it. Add
 * keeps the two maps in step, and FromJson and MergeWith add new entries through it. Reading and
 * writing both walk AssetBundleInfo's public fields by reflection and skip those whose JsonIgnore
 * usage covers that direction.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

using LitJson;
using MIVEFEN.LitJson;

namespace MIVEFEN.AssetBundles
{
	/// <summary>
	/// The asset bundles by id. The JSON form is one object that maps each id to the public fields of
	/// its AssetBundleInfo; fields marked JsonIgnore are left out when writing or reading.
	/// </summary>
	public class AssetBundleConfig : IEnumerable<KeyValuePair<string, AssetBundleInfo>>
	{
		private Dictionary<string, AssetBundleInfo> bundles = new Dictionary<string, AssetBundleInfo>();
		public Dictionary<string, List<string>> bundlesByTag = new Dictionary<string, List<string>>();

		public AssetBundleInfo this[string id] {
			// An unknown id throws KeyNotFoundException, as does GetUrl; test ContainsKey first.
			get { return bundles[id]; }
		}

		public bool ContainsKey(string id)
		{
			return bundles.ContainsKey(id);
		}

		public string GetUrl(string id)
		{
			return bundles[id].url;
		}

		private void Add(AssetBundleInfo info)
		{
			// A later info with the same id replaces the earlier one, but its id is appended to
			// each tag list again.
			bundles[info.id] = info;
			foreach (var tag in info.tags) {
				if (!bundlesByTag.ContainsKey(tag)) {
					bundlesByTag[tag] = new List<string>();
				}
				bundlesByTag[tag].Add(info.id);
			}
		}

		/// <summary>
		/// Known bundles take the other side's newer version (AssetBundleInfo.MergeWith); new ones are added.
		/// </summary>
		public void MergeWith(AssetBundleConfig other)
		{
			foreach (var entry in other) {
				if (bundles.ContainsKey(entry.Key)) {
					bundles[entry.Key].MergeWith(entry.Value);
				} else {
					Add(entry.Value);
				}
			}
		}

		private static bool IsIgnored(FieldInfo field, JsonIgnoreWhen when)
		{
			var ignore = field.GetCustomAttribute<JsonIgnore>();
			// Usage is a flag set: Serializing | Deserializing is 3, and 3 & Deserializing (2) is
			// nonzero, so such a field is skipped both ways.
			return ignore != null && (ignore.Usage & when) != 0;
		}

		public static AssetBundleConfig FromJson(string json)
		{
			var config = new AssetBundleConfig();
			var data = JsonMapper.ToObject(json);
			foreach (var id in data.Keys) {
				var entry = data[id];
				foreach (var field in typeof(AssetBundleInfo).GetFields()) {
					// Ignored fields are stripped from the entry before mapping, so their JSON
					// values never reach the AssetBundleInfo.
					if (IsIgnored(field, JsonIgnoreWhen.Deserializing) && entry.ContainsKey(field.Name)) {
						entry.Remove(field.Name);
					}
				}
				var info = JsonMapper.ToObject<AssetBundleInfo>(entry.ToJson());
				// The id comes from the object key and overwrites any id read from the entry's
				// body.
				info.id = id;
				config.Add(info);
			}
			return config;
		}

		public string ToJson()
		{
			var writer = new JsonWriter();
			writer.WriteObjectStart();
			foreach (var entry in bundles) {
				writer.WritePropertyName(entry.Key);
				writer.WriteObjectStart();
				foreach (var field in typeof(AssetBundleInfo).GetFields()) {
					if (!IsIgnored(field, JsonIgnoreWhen.Serializing)) {
						writer.WritePropertyName(field.Name);
						JsonMapper.ToJson(field.GetValue(entry.Value), writer);
					}
				}
				writer.WriteObjectEnd();
			}
			writer.WriteObjectEnd();
			return writer.ToString();
		}

		public string GetDebugString()
		{
			return string.Join("\n", bundles.Values);
		}

		public IEnumerator<KeyValuePair<string, AssetBundleInfo>> GetEnumerator()
		{
			return bundles.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}
}
