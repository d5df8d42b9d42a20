using UnityEngine;

public class ScreenshotSaver : MonoBehaviour {
    public string fileName;
    public bool saveScreenshot;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
        if (saveScreenshot)
        {
            // Taken once per flag set; the flag is cleared so the same file is not rewritten every
            // frame.
            Application.CaptureScreenshot(fileName + ".png");
            saveScreenshot = false;
		}
	}
}
