/*
 * Bridges animation events from a boss cut-scene to gameplay. When the camera animation ends it
 * shows boss information, switches back to the main camera and raises onCutSceneEnd, which Start
 * wires to PlayerControl.EndCutScene. BossAnimation forwards attack names to its subscribers, and
 * both ResetJoystick and TrueEndCutScene respawn the player.
 */
using UnityEngine;

public class CameraEventAnimation : MonoBehaviour {

    public delegate void OnCutSceneEnd();
    public event OnCutSceneEnd onCutSceneEnd;
    public delegate void OnBossAnimation(string animation);
    public event OnBossAnimation bossAnimation;

    [SerializeField]
    private GameObject cameraCutScene;

    [SerializeField]
    private GameObject mainCamera;

    void Start()
    {
        onCutSceneEnd += PlayerControl.instance.EndCutScene;
    }

    public void CameraAnimationEnd()
    {
        GSTutorialHack.instance.ShowBossInformation();
        mainCamera.SetActive(true);
        cameraCutScene.SetActive(false);
        onCutSceneEnd();
    }

    public void BossAnimation(string attack)
    {
        bossAnimation(attack);
    }

    public void ResetJoystick()
    {
        PlayerControl.instance.Respawn();
    }

    public void TrueEndCutScene()
    {
        PlayerControl.instance.Respawn();
    }
}
