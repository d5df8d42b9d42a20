/*
 * On Awake, copies this object's volume and pitch onto every GSPlaySound beneath it, inactive ones
 * included, so one setter tunes a whole group.
 */
using UnityEngine;

public class GSGlobalSoundSetter : MonoBehaviour
{
	[Range(0, 1)]
	public float volume = 1;
	
	[Range(0, 10)]
	public float pitch = 1;
	
	void Awake()
	{
		var sounds = this.GetComponentsInChildren<GSPlaySound>(true);
		
		for (int i = 0; i < sounds.Length; i++) 
		{
			sounds[i].volume = this.volume;
			sounds[i].pitch = this.pitch;
		}
	}
}
