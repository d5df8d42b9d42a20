using UnityEngine;

/// <summary>
/// The game's music and interface sounds. It carries the scene's AudioListener (GameController adds
/// a stand-alone one where there is no AudioControl). Music and loops keep to the music and sound
/// settings read when they start.
/// </summary>
[RequireComponent(typeof(AudioListener))]
public class AudioControl : MonoBehaviour {
	/// <summary>
	/// The robot's voice lines, said through AudioControl's sfx source; each call says one line of its
	/// kind at random.
	/// </summary>
	[System.Serializable]
	public class Dialog {
		[System.NonSerialized] public AudioSource voice;
		public AudioClip[] gameOver;
		public AudioClip[] resurrect;
		public AudioClip[] combo;

		public void PlayGameOver() {
			Say(gameOver);
		}

		public void PlayResurrect() {
			Say(resurrect);
		}

		public void PlayCombo() {
			Say(combo);
		}

		void Say(AudioClip[] lines) {
			if (lines.Length > 0)
				voice.PlayOneShot(lines[Random.Range(0, lines.Length)], DWSettings.sfx_volume);
		}
	}

	public static AudioControl instance;

	public Dialog dialog;

	public AudioSource music;
	public AudioSource loop;
	public AudioSource sfx;

	public AudioClip menuMusic, runMusic;
	public AudioClip gateClosing, timeEnding, bailoutPrompt;
	public AudioClip bruceDeath, zombieKilled, gameOver, win, gateOpen, loot, waveEnd;
	public AudioClip gearUp, notEnoughMoney, startStoryMode, survivalModeSelect, storyModeSelect, mapSwipe;

	void Awake() {
		instance = this;
		dialog.voice = sfx;
	}

	void PlayMusic(AudioClip clip) {
		music.clip = clip;
		music.loop = true;
		music.volume = Options.MusicVolume;
		music.Play();
	}

	void PlayLoop(AudioClip clip) {
		loop.clip = clip;
		loop.loop = true;
		loop.volume = DWSettings.sfx_volume;
		loop.Play();
	}

	void Play(AudioClip clip) {
		sfx.PlayOneShot(clip, DWSettings.sfx_volume);
	}

	public void StartBackground() {
		PlayMusic(menuMusic);
	}

	public void Run() {
		PlayMusic(runMusic);
	}

	public void Reset() {
		loop.Stop();
		PlayMusic(runMusic);
	}

	public void Pause() {
		music.Pause();
		loop.Pause();
	}

	public void Resume() {
		music.UnPause();
		loop.UnPause();
	}

	/// <summary>
	/// The gate closes as time runs out; the time-ending loop plays until the run is over.
	/// </summary>
	public void GateClosing() {
		Play(gateClosing);
		PlayLoop(timeEnding);
	}

	public void StopTimeEndingSound() {
		if (loop.clip == timeEnding)
			loop.Stop();
	}

	public void StopAllSFX() {
		loop.Stop();
		sfx.Stop();
	}

	public void StartBailoutPromptLoop() {
		PlayLoop(bailoutPrompt);
	}

	public void StopBailoutPromptLoop() {
		if (loop.clip == bailoutPrompt)
			loop.Stop();
	}

	public void Combo(AudioClip clip) {
		Play(clip);
	}

	public void BruceDeath() {
		Play(bruceDeath);
	}

	public void ZombieKilled() {
		Play(zombieKilled);
	}

	public void GameOver() {
		music.Stop();
		Play(gameOver);
	}

	public void Win() {
		music.Stop();
		Play(win);
	}

	public void GateOpen() {
		Play(gateOpen);
	}

	public void Loot() {
		Play(loot);
	}

	public void WaveEnd() {
		Play(waveEnd);
	}

	public void GearUp() {
		Play(gearUp);
	}

	public void NotEnoughMoney() {
		Play(notEnoughMoney);
	}

	public void StartStoryMode() {
		Play(startStoryMode);
	}

	public void SurvivalModeSelect() {
		Play(survivalModeSelect);
	}

	public void StoryModeSelect() {
		Play(storyModeSelect);
	}

	public void MapSwipe() {
		Play(mapSwipe);
	}
}
