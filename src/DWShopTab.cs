/*
 * Shop tab that switches its menu button between active and inactive looks and cycles through a
 * row of detail boxes with previous and next buttons. boxIndex caches which box is showing; -1
 * means unknown, and Next or Prev then look it up from whichever box is active. Closing hides the
 * boxes and navigation, resets the cache and asks the WeaponTabController on the same object to
 * refresh.
 */
using UnityEngine;

public class DWShopTab : MonoBehaviour {

    protected int position;
    public Transform wholeTab;
    public Transform[] boxes;
    public Transform[] icons;
    public Transform exitButton;
    public Transform prevButton;
    public Transform nextButton;

    private const float distanceBetweenBoxes = 1.5f;
    private int boxIndex;

    public SpriteRenderer menuButton;
    public TextMesh menuButtonText;
    public Color inactiveColor;
    public Color activeColor;
    public Sprite inactiveSprite;
    public Sprite activeSprite;

    public Transform weaponShadow;
    public Transform ammoInfo;

    WeaponTabController weapController;

    public virtual void Init()
    {
        weapController = GetComponent<WeaponTabController>();
        // Starting with no cached box makes the first Next or Prev search for the active one.
        boxIndex = -1;
    }
    
    public virtual void Show()
    {
        menuButton.sprite = activeSprite;
        if (menuButtonText)
            menuButtonText.color = activeColor;
        
        gameObject.SetActive(true);
    }

    public virtual void Hide()
    {
        menuButton.sprite = inactiveSprite;
        if (menuButtonText)
            menuButtonText.color = inactiveColor;
        
        gameObject.SetActive(false);
    }

    void OnExitClick()
    {
        foreach (Transform box in boxes)
        {
            if (box.gameObject.activeInHierarchy)
            {
                box.gameObject.SetActive(false);
                exitButton.gameObject.SetActive(false);
                prevButton.gameObject.SetActive(false);
                nextButton.gameObject.SetActive(false);
                weaponShadow.gameObject.SetActive(false);
            }
        }
        boxIndex = -1;
        // weapController is only assigned in Init, so Init must run before an exit click.
        weapController.TryChange();
    }

    public void ActivateExitButton()
    {
        exitButton.gameObject.SetActive(true);
        prevButton.gameObject.SetActive(true);
        nextButton.gameObject.SetActive(true);
    }

    void Next()
    {
        // The sibling index is used as the array index, so the boxes must be the leading children
        // of one parent, in array order. If several boxes are active, the last one found wins.
        if (boxIndex == -1)
        {
            foreach (Transform box in boxes)
            {
                if (box.gameObject.activeInHierarchy)
                {
                    boxIndex = box.GetSiblingIndex();
                }
            }
        }
        boxes[boxIndex].gameObject.SetActive(false);
        boxIndex++;
        // Wraps forward: with 4 boxes, index 3 becomes 4 and resets to 0.
        if (boxIndex > boxes.Length - 1)
        {
            boxIndex = 0;
        }
        boxes[boxIndex].gameObject.SetActive(true);
    }

    void Prev()
    {
        if (boxIndex == -1)
        {
            foreach (Transform box in boxes)
            {
                if (box.gameObject.activeInHierarchy)
                {
                    boxIndex = box.GetSiblingIndex();
                }
            }
        }
        boxes[boxIndex].gameObject.SetActive(false);
        boxIndex--;
        // Wraps backward: from index 0 it goes to -1 and resets to boxes.Length - 1, which is 3
        // with 4 boxes.
        if (boxIndex < 0)
        {
            boxIndex = boxes.Length - 1;
        }
        boxes[boxIndex].gameObject.SetActive(true);
    }

    void OnEnable()
    {
        // ammoInfo is hidden while this tab is enabled and shown again when it is disabled.
        if (ammoInfo != null)
        {
            ammoInfo.gameObject.SetActive(false);
        }
    }

    void OnDisable()
    {
        if (ammoInfo != null)
        {
            ammoInfo.gameObject.SetActive(true);
        }
    }
}
