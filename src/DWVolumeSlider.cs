/*
 * Volume bar for music or sound effects, chosen by isMusic. A touch shorter than 0.2 seconds
 * counts as a tap and toggles the channel on or off; a drag after that sets the volume from the
 * pointer height over the fill image. Muting stores the current fill so a later unmute restores
 * it.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(BoxCollider))]
public class DWVolumeSlider : Touchable
{
    [SerializeField]
    Image slideArea;

    public bool isMusic;

    public DWSettingsPane optionsPane;

    /// <summary>
    /// The volume restored on unmute; it starts at full, so unmuting without an earlier mute gives
    /// 1.
    /// </summary>
    private float volumePosition = 1;

    private bool tapOrSwipe;
    private float touchStartTime;

    void Start()
    {
        if(isMusic)
        {
            slideArea.fillAmount = DWSettings.music_volume;
        }
        else
        {
            slideArea.fillAmount = DWSettings.sfx_volume;
        }

        Options.CallEvents();
    }

    public override void OnTouchDown()
    {
        tapOrSwipe = true;
        touchStartTime = Time.time;

    }

    public override void OnTouchDrag()
    {


        if (Time.time > touchStartTime + 0.2f)
        {
            tapOrSwipe = false;

            float processingCoord = Input.mousePosition.y;
            int height = (int)(slideArea.rectTransform.rect.height * slideArea.rectTransform.lossyScale.x);

            // Example: a centre y of 500 and a height of 200 give a bottom of 400, so a pointer at
            // y 450 maps to 0.25, clamped to 0..1.
            int bottomCoordinate = (int)slideArea.rectTransform.position.y - height / 2;

            processingCoord -= bottomCoordinate;
            processingCoord /= height;

            processingCoord = Mathf.Clamp(processingCoord, 0, 1);

            if(isMusic)
            {
                // Dragging always turns the channel back on along with setting the new volume.
                DWSettings.music_on = true;
                DWSettings.music_volume = processingCoord;
            }
            else
            {
                DWSettings.sfx_on = true;
                DWSettings.sfx_volume = processingCoord;
            }

            optionsPane.Setup();
        }
    }

    public void OnClick()
    {
        if(isMusic)
        {
            if (DWSettings.music_on)
            {
                DWSettings.music_volume = volumePosition;
            }
            else
            {
                volumePosition = slideArea.fillAmount;
                DWSettings.music_volume = 0;
            }
        }
        else
        {
            if (DWSettings.sfx_on)
            {
                DWSettings.sfx_volume = volumePosition;
            }
            else
            {
                volumePosition = slideArea.fillAmount;
                DWSettings.sfx_volume = 0;
            }
        }
    }

    public override void OnTouchUp()
    {
        bool toggle = true;

        if (tapOrSwipe)
        {
            if (isMusic)
            {
                // XOR with true flips the flag; OnClick then reads the new state.
                DWSettings.music_on ^= toggle;
            }
            else
            {
                DWSettings.sfx_on ^= toggle;
            }

            OnClick();
            optionsPane.Setup();
        }

    }

}
