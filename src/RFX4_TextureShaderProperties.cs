/*
 * Texture shader property names as enum members, numbered zero to seven.
 */
using UnityEngine;

public enum RFX4_TextureShaderProperties
{
	_MainTex = 0,
	_DistortTex,
	_Mask,
	_Cutout,
	_CutoutTex,
	_Bump,
	_BumpTex,
	_EmissionTex
}
