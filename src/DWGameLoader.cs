/*
 * Loading-screen behaviour that shows a random tip and loads levelToLoad asynchronously with
 * activation held back. It feeds the load progress into a shader. Once the load nears completion,
 * it animates the bar over three seconds and activates the scene halfway through. It then waits
 * for the game controller, allows it to start, and destroys itself.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class DWGameLoader : MonoBehaviour {
	public static string levelToLoad = "Menu";
	
	[Tooltip("Renderer for showing loading progress. Must support _Progress shader parameter")]
	public Renderer bgProgressRenderer;
	
	public TextMesh tips;
	
	IEnumerator Start() {
		RoadContener.ResetInstance();

		tips.text = Lang.instance.tips[Random.Range(0, Lang.instance.tips.Length)];
		
		Resolution.load = false;
		
		// Survives the scene switch so the progress coroutine can finish after activation.
		DontDestroyOnLoad(this);
		
		var progress = SceneManager.LoadSceneAsync(levelToLoad);
		progress.allowSceneActivation = false;
		
		yield return StartCoroutine(UpdateProgress(progress));

		Destroy(gameObject);
		yield return null;
	}
	
	IEnumerator UpdateProgress(AsyncOperation job) {
		float t = 0;

		// With activation held, Unity stops progress at 0.9, so this loop ends; the bar stays
		// under 0.08 during this phase.
		while (job.progress < .8f) {
			bgProgressRenderer.material.SetFloat("_Progress", job.progress * 0.1f);
			yield return null;
		}

		bool finalizedLoading = false;

		t = 0;
		while (t < 3) {
			// The scene activates at 1.5 seconds, with the bar at 0.1 + 0.9 × 0.5 = 0.55. The
			// timer pauses while waiting for GameController, so the bar resumes from there.
			if (!finalizedLoading && t > 1.5) {
				finalizedLoading = true;
				
				job.allowSceneActivation = true;
				
				while (GameController.instance == null) {
					yield return null;
				}
				
				GameController.instance.canStart = true;
			}
			
			bgProgressRenderer.material.SetFloat("_Progress", 0.1f + 0.9f * (t / 3));
			
			yield return null;
			
			t += Time.deltaTime;
		}
	}

	IEnumerator WaitForAnimManager() {
		if (DWChapters.selectedChapter == null) yield break;
		if (DWChapters.selectedChapter.prevChapterID != -1) yield break;

		if (DWChapters.IsSpecialChapter(DWChapters.selectedChapter.ID)) yield break;
		while(AnimAndFXManager.instance == null)
			yield return null;
		yield return new WaitForSeconds(1.1f);
	}
}
