/*
 * Trigger volume for one wall side, chosen in the inspector. When a "Player"-tagged collider
 * carrying PlayerMovment enters, that side is blocked for movement, and leaving clears the block.
 */
using UnityEngine;

public class Run : MonoBehaviour {

    public enum WallSide
    {
        RIGHT,
        LEFT,
        FRONT,
        BACK
    }

    [SerializeField]
    private WallSide side;

    

    void OnTriggerEnter(Collider other)
    {
        if(other.tag == "Player")
        {
            PlayerMovment player = other.gameObject.GetComponent<PlayerMovment>();
            if(player)
            {
                player.CollideSide(side);
            }
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.tag == "Player")
        {
            PlayerMovment player = other.gameObject.GetComponent<PlayerMovment>();
            if (player)
            {
                player.UnCollideSide(side);
            }
        }
    }

}
