using UnityEngine;
using UnityEngine.UI;
using System.Text;

/// <summary>
/// Shows the average frame rate once per updateInterval seconds; hidden at start.
/// </summary>
public class FPSConter : MonoBehaviour
{

    [SerializeField] private Text fpsLabel;

    private float updateInterval = 1.0f;
    private float accum = 0f;         // FPS accumulated over the interval
    private int frames = 0;           // Frames drawn over the interval
    private float timeLeft;           // Left time for current interval
    private string fpsText;

    StringBuilder fpsBuilder = new StringBuilder();

    void Start()
    {

        gameObject.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        timeLeft -= Time.deltaTime;
        // Sums per-frame fps scaled by timeScale; at timeScale 0 these frames add nothing.
        accum += Time.timeScale / Time.deltaTime;
        ++frames;
        if(timeLeft <= 0.0) {
            // Average over the interval; 60 frames each at 60 fps give 60.
            float fps = accum / frames;
            fpsLabel.text = FormatFPS(fps);
            timeLeft = updateInterval;
            accum = 0.0f;
            frames = 0;
        }
    }

    string FormatFPS(float fps)
    {

        // Reuses one builder so the label update allocates less.
        fpsBuilder.Length = 0;
        fpsBuilder.AppendFormat("{0}FPS: {1:F2}", fpsText, fps);
        return fpsBuilder.ToString();
    }
}
