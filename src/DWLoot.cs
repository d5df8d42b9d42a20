/*
 * Pooled loot chests. OnSpawned registers a chest in the static spawnedLoot list and attaches a
 * copy of the particle effect as its child. When the player touches a chest, it raises
 * onLootPicked, awards each reward through GameController, shows a localized pickup line, returns
 * to the pool, and counts the pickup in the static gatheredLoot under the first reward's type.
 * Contact with anything other than the player or a ZAttackTrigger returns the chest to the pool
 * after two seconds. OnReset removes every registered chest, while ClearChestsCollected clears the
 * pickup counts separately.
 */
using UnityEngine;

[RequireComponent(typeof(PoolItem))]
public class DWLoot : MonoBehaviour
{
    /// <summary>
    /// Shared by all chests; OnReset uses it to pull every live chest back into the pool.
    /// </summary>
    static System.Collections.Generic.List<DWLoot> spawnedLoot = new System.Collections.Generic.List<DWLoot>();
    /// <summary>
    /// Pickup counts per reward type, kept across OnReset until ClearChestsCollected.
    /// </summary>
    static System.Collections.Generic.Dictionary<GSRewardType, int> gatheredLoot = new System.Collections.Generic.Dictionary<GSRewardType, int>();

    public int ID;

    public GSReward[] reward;
    public GSSlidingText lootUI;
    public GameObject particleObject;

    private ParticleSystem particleEffect;
    private GameObject chestSelfEffect;

    private Transform chestTransform;

    public AudioClip pickupSound;
    private AudioSource audioSource;

    private PoolItem thisAsPoolItem;

    private bool destroyed = false;

    void OnEnable()
    {
        if (thisAsPoolItem == null)
            thisAsPoolItem = GetComponent<PoolItem>();

        if (particleObject != null)
            particleEffect = particleObject.GetComponentInChildren<ParticleSystem>();

        if (audioSource == null)
            audioSource = gameObject.AddComponent<AudioSource>();
    }

    public static int GetLootBoxesGathered(GSRewardType rewardType)
    {
        int x = 0;
        // TryGetValue leaves x at 0 for a type never picked up, so unseen types report 0.
        gatheredLoot.TryGetValue(rewardType, out x);
        return x;
    }

    public static void OnReset()
    {
        for (int i = 0; i < spawnedLoot.Count; i++)
        {
            // The list is cleared after the loop, so chests removed here are not tracked
            // afterwards.
            spawnedLoot[i].thisAsPoolItem.Remove();
        }
        spawnedLoot.Clear();
    }

    public static void ClearChestsCollected()
    {
        gatheredLoot.Clear();
    }

    public void OnSpawned()
    {
        chestTransform = thisAsPoolItem.gameObject.gameObject.transform;
        spawnedLoot.Add(this);
        gameObject.transform.localScale = Vector3.one;
        
        // Called after registration so that chestTransform is set before the effect is parented to
        // it.
        ActivateEffectOnChest();
    }


    void OnTriggerEnter(Collider c)
    {
        if (c.CompareTag("Player"))
        {
            PlayEffect();
            PlaySoundEvent();
            Destroy(chestSelfEffect);
            // Each reward entry is granted separately through AwardMultiplied.
            for (int i = 0; i < reward.Length; i++)
            {
                if (AudioControl.instance != null)
                    AudioControl.instance.Loot();

                if (lootUI != null)
                {
                    ShowLootMessage();
                }

                GameController.instance.AwardMultiplied(reward[i]);
                ReturnThisToPool();
            }

            //record chest taken
            int currentValue = 0;
            // Counts one chest per pickup, keyed only by the first reward's type, so reward must
            // hold at least one entry.
            gatheredLoot.TryGetValue(reward[0].rewardType, out currentValue);
            gatheredLoot[reward[0].rewardType] = currentValue + 1;
        }
        else if (!c.CompareTag("ZAttackTrigger"))
        {
            // Coroutines cannot start on an inactive object, so inactive chests skip the delayed
            // removal.
            if (gameObject.activeInHierarchy)
                StartCoroutine(DelayedRemove());
        }
    }

    System.Collections.IEnumerator DelayedRemove()
    {
        yield return new WaitForSeconds(2);
        ReturnThisToPool();
    }

    void ReturnThisToPool()
    {
        spawnedLoot.Remove(this);
        thisAsPoolItem.Remove();
    }

    void OnDestroy()
    {
        // Replaces the shared list whenever any chest is destroyed, which drops every other
        // chest's registration too.
        spawnedLoot = new System.Collections.Generic.List<DWLoot>();
    }

    void ShowLootMessage()
    {
        lootUI.gameObject.SetActive(true);
        // ID indexes Lang.instance.lootText, so it must fall within that array.
        string lootText = Lang.instance.lootText[ID];
        lootUI.AddText("Picked " + lootText);
    }

    void ActivateEffectOnChest()
    {
        // The effect is a child of the chest, so it moves with the chest until pickup or the next
        // spawn destroys it.
        Destroy(chestSelfEffect);
        chestSelfEffect=Instantiate(particleObject, chestTransform);
        chestSelfEffect.transform.position = transform.position;
        chestSelfEffect.SetActive(true);
    }

    void PlayEffect()
    {
        particleObject.SetActive(true);
        // StopEffect is invoked by name after three seconds.
        Invoke ("StopEffect", 3f);
    }

    void StopEffect()
    {
        // particleEffect comes from OnEnable and is only found when particleObject was set at that
        // time.
        particleEffect.Stop();
        particleObject.SetActive(false);
    }

    public delegate void OnLootPicked();
    public static event OnLootPicked onLootPicked;
    private void PlaySoundEvent()
    {
        if (onLootPicked != null)
            onLootPicked();
    }
}
