/*
 * Shows queued messages one at a time in a single Text. Each one slides in from the right, holds
 * at screen centre, then slides out to the left over slideTime seconds. AddText appends to the
 * queue, and Update takes the oldest message once the previous one has finished.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class GSSlidingText : MonoBehaviour
{

    /// <summary>
    /// One queued message together with its colour.
    /// </summary>
    public class SingleText
    {
        public string text = string.Empty;
        public Color color = Color.white;

        public SingleText( string text, Color color )
        {
            this.text = text;
            this.color = color;
        }
    }

    public Text textObject;
    public float slideTime;

    private SingleText currentText;
    private List<SingleText> textsQueue = new List<SingleText>();

    private float timer;

    void Update()
    {
        // Text and colour are applied once when a message starts, not every frame.
        if ( currentText == null && textsQueue.Count > 0 )
        {
            currentText = textsQueue[0];
            textsQueue.RemoveAt( 0 );

            timer = 0;

            textObject.text = currentText.text;
            textObject.color = currentText.color;
        }

        if ( currentText != null )
        {
            timer = timer + Time.deltaTime;
            float progress = timer / slideTime;
            // Smoothstep is applied to the whole run and again inside each segment: the first
            // quarter of smoothed progress slides in, the middle half holds, and the last quarter
            // slides out.
            progress = progress * progress * ( 3 - 2 * progress );

            // The start point is half a screen past the right edge and the end point half a screen
            // past the left, both scaled by Screen.width.
            float factorRight = Screen.width * 1.5f;
            float factorLeft = -Screen.width * 0.5f;
            float factorCenter = Screen.width / 2f;

            float position = factorRight;

            if ( progress < 0.25f )
            {
                // Example with slideTime 2 at 0.5 s: progress 0.25 smooths to 0.156, rescales to
                // 0.625 and smooths again to 0.684, so x is 68% of the way from the right start to
                // the centre.
                progress = progress / 0.25f;
                progress = progress * progress * ( 3 - 2 * progress );
                position = factorCenter * progress + factorRight * ( 1 - progress );
            }
            else if ( progress < 0.75f )
            {
                position = factorCenter;
            }
            else
            {
                progress = ( progress - 0.75f ) / 0.25f;
                progress = progress * progress * ( 3 - 2 * progress );
                position = factorLeft * progress + factorCenter * ( 1 - progress );
            }

            textObject.rectTransform.SetPositionX(position);

            // Clearing currentText lets the next queued message start on the next frame. A
            // slideTime of 0 or less makes progress undefined.
            if ( timer >= slideTime )
            {
                timer = 0;
                currentText = null;
            }
        }
    }

    public void AddText( string text )
    {
        SingleText newText = new SingleText( text, new Color( 255, 255, 255 ) );
        textsQueue.Add( newText );
    }

    public void AddText( string text, Color color )
    {
        SingleText newText = new SingleText( text, color );
        textsQueue.Add( newText );
    }

    public void AddDummyText()
    {
        AddText( "albowiem zaprawde!" );
    }

}
