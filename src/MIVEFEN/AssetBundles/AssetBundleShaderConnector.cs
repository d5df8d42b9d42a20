/*
 * Once at Start, sets each listed material's shader to whatever Shader.Find returns for the paired
 * name.
 */
using System;
using UnityEngine;

namespace MIVEFEN.AssetBundles
{
	public class AssetBundleShaderConnector : MonoBehaviour {

		[Serializable]
		public class MaterialShaderPair
		{
			public Material material;
			public string shaderName;
		}

		public MaterialShaderPair[] pairs;
		
		private void Start()
		{
			foreach (var pair in pairs) {
				pair.material.shader = Shader.Find(pair.shaderName);
			}
		}
	}
}
