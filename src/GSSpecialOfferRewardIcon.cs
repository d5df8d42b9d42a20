/*
 * Holds the image, texts and name container of one special offer reward; Start calls Setup once.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GSSpecialOfferRewardIcon : MonoBehaviour
{
    public Image imageIcon;
    public Text textId;
    public Text textName;

    public GameObject containerRewardName;

    // Use this for initialization
    void Start() {
        Setup();
    }

    public void Setup() {}
}
