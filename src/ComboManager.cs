/*
 * Tracks kill streaks and the rewards they earn. Each kill reported through the static AddZombie
 * extends the streak if it lands within maxTimeBetweenKills of the previous kill; otherwise it
 * starts a new streak. When the streak count reaches the next level's reqZombies, the level
 * advances and Reward plays audio, queues a localized title and description, and adds that level's
 * skulls to GameController. Update shows queued messages one at a time, and queueFree keeps each
 * one on screen until HideMessage runs three seconds later.
 */
using System;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class ComboLevel
{
    [Tooltip("How many zombies to kill before moving to next combo level")]
    public int reqZombies;
    [Tooltip("How much skulls do we get for clearing this combo level")]
    public int skullReward;
    [Tooltip("By how much to multiply points (coins) when we reach this level")]
    public float pointMultiplier;
    [Tooltip("Audio message for this combo")]
    public AudioClip audio;

    public ComboLevel(int reqZombies, int skullReward, int pointMultiplier, AudioClip audio = null)
    {
        this.reqZombies = reqZombies;
        this.skullReward = skullReward;
        this.pointMultiplier = pointMultiplier;
        this.audio = audio;
    }
}

public class ComboManager : MonoBehaviour
{

    /// <summary>
    /// Set by OnEnable, so the last enabled manager wins; the static members dereference it and
    /// fail with a null reference if none has been enabled.
    /// </summary>
    static ComboManager instance;

    public static float currentPointMultiplier
    {
        // Level -1 means no combo level reached yet, so points stay unscaled at 1.
        get { if (instance.currentComboLevel == -1) return 1; return comboLevels[instance.currentComboLevel].pointMultiplier; }
    }

    public float maxTimeBetweenKills;
    public Text[] messageNames, messageShadows;
    public GameObject[] messagePanes;
    public Animator uiAnimator;

    int currentComboLevel;
    float lastZombieTime;
    int comboAmount;
    List<string[]> comboQueue;
    bool queueFree;
    /// <summary>
    /// Levels are reached in array order, and each reqZombies is an absolute streak count rather
    /// than kills since the previous level: kill 25 reaches level 0, kill 50 reaches level 1.
    /// </summary>
    public static ComboLevel[] comboLevels = new ComboLevel[] { new ComboLevel(25, 5, 1), new ComboLevel(50, 10, 1), new ComboLevel(75, 15, 1), new ComboLevel(100, 20, 1), new ComboLevel(125, 25, 1)};

    void OnEnable()
    {
        instance = this;
        comboQueue = new List<string[]>();
        queueFree = true;
    }

    void Update()
    {
        // Only one message is shown at a time; the next one waits until HideMessage sets queueFree
        // again.
        if(comboQueue.Count>0  && queueFree)
        ShowMessage();
    }

    public static void AddZombie()
    {
        instance._AddZombie();
    }

    void _AddZombie()
    {
        if (Time.time - lastZombieTime < maxTimeBetweenKills)
        {
            comboAmount++;
            // At the last level the streak keeps counting, but there is no further level to
            // compare against.
            if (currentComboLevel < comboLevels.Length - 1)
            {
                // Equality rather than >= fires each level once per streak, since comboAmount only
                // grows by one per kill.
                if (comboAmount == comboLevels[currentComboLevel + 1].reqZombies)
                {
                    currentComboLevel++;
                    Reward();
                }
            }
        }
        else
        {
            // A late kill starts a fresh streak that already counts itself, and it drops the
            // multiplier back to 1.
            comboAmount = 1;
            currentComboLevel = -1;
        }

        lastZombieTime = Time.time;
    }

    public static void Reset()
    {
        instance._Reset();
    }

    void _Reset()
    {
        comboAmount = 0;
        currentComboLevel = -1;
        lastZombieTime = Time.time;
    }

    public void Reward()
    {
        if (AudioControl.instance != null)
        {
            AudioControl.instance.dialog.PlayCombo();
        }

        if (AudioControl.instance != null)
        {
            AudioControl.instance.Combo(comboLevels[currentComboLevel].audio);
        }

        AddMessageToQueue();

        GameController.instance.SpecialCoinsCollected += comboLevels[currentComboLevel].skullReward;
    }

    void AddMessageToQueue()
    {
        // Indexes the Lang arrays by combo level, so each array needs at least as many entries as
        // comboLevels has.
        string[] str = new string[] { Lang.instance.comboTitles[currentComboLevel], Lang.instance.comboDescriptions[currentComboLevel] };
        comboQueue.Add(str);
    }

    public void ShowMessage()
    {
        // Blocks Update from showing another message until HideMessage frees the queue.
        queueFree = false;
        messageNames[0].text = comboQueue[0][0];
        messageNames[1].text = comboQueue[0][1];

        comboQueue.RemoveAt(0);

        foreach (GameObject panel in messagePanes)
        {
            panel.SetActive(true);
        }
        uiAnimator.Play("combo_anim");
        // HideMessage is called by name here, so renaming that method silently stops messages from
        // hiding.
        Invoke("HideMessage", 3f);
    }

    public void HideMessage()
    {
        foreach (GameObject panel in messagePanes)
        {
            panel.SetActive(false);
        }
        queueFree = true; 
    }

    public void TestKill()
    {
        AddZombie();
    }
}
