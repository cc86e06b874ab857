/*
 * When a collider tagged Player enters this trigger, calls WinSpot on the linked WinLoseOrBEAM.
 */
using UnityEngine;

public class Exit : MonoBehaviour
{
    public WinLoseOrBEAM winloseOrBeam;

    void OnTriggerEnter2D(Collider2D other)
    {
        if(other.tag == "Player")
        {
            Debug.Log("End Reached!");
            winloseOrBeam.WinSpot();
        }
        
    }
}
