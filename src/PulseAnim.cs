/*
 * Starting from each enable, colors the renderers' material instances along fadeCurve, lerping
 * from noColor to fullColor by the curve value at the elapsed time. The curve's wrap mode decides
 * what happens past its last key.
 */
using System.Collections.Generic;
using UnityEngine;

public class PulseAnim : MonoBehaviour
{
    public Renderer[] thisRenderers;
    public AnimationCurve fadeCurve;
    public Color fullColor;
    public Color noColor;

    bool animating;
    float t;

    List<Material> thisMaterials = new List<Material>();

    private void OnEnable()
    {
        t = 0;
        for(int i = 0; i < thisRenderers.Length; i++) {
            thisMaterials.Add(thisRenderers[i].material);
            thisRenderers[i].material.color = Color.clear;
        }
    }

    void Update()
    {
        for(int i = 0; i < thisMaterials.Count; i++) {
            thisMaterials[i].color = Color.Lerp(noColor, fullColor, fadeCurve.Evaluate(t));
        }
        t += Time.deltaTime;
    }
}
