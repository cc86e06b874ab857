using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Destroys the object once it is outside every "Environment" trigger. Enemies count as kills, and
/// the player loses.
/// </summary>
public class DeathType_Fall : MonoBehaviour
{
    /// <summary>
    /// True means inside Environment. It starts true so nothing dies before the first trigger
    /// callbacks.
    /// </summary>
    public bool outOfBounds = true;
    private bool isSceneFullyLoaded;
    private bool died;

    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(load());
    } 
        
    //scene loads and waits, ensure the collision code is after this
    IEnumerator load()
    {
        // Deaths are ignored for the first half second.
        yield return new WaitForSeconds(.5f);
        isSceneFullyLoaded = true;
    }
    
    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("Environment"))
        {
            outOfBounds = true;
        }
    }

    private void OnTriggerStay2D(Collider2D other)
    {
        if (other.CompareTag("Environment"))
        {
            // Re-asserts true while another Environment trigger still overlaps after one exits.
            outOfBounds = true;
        }
    }

    private void OnTriggerExit2D(Collider2D other)
    {
        if (other.CompareTag("Environment"))
        {
            outOfBounds = false;
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (!outOfBounds && isSceneFullyLoaded && !died)
        {
            // Set first so the kill is reported once, because Destroy only takes effect at the end
            // of the frame.
            died = true;
            // Needs an object named "GameManager" carrying WinLoseOrBEAM.
            WinLoseOrBEAM winLoseOrBeam = GameObject.Find("GameManager").GetComponent<WinLoseOrBEAM>();
            if (gameObject.tag == "Enemy")
            {
                Debug.Log("Enemy died!");
                //counting out of bounds enemies as enemies killed
                //fixed error where this code was called when scene unloaded
                //need isSceneFullyLoaded to solve
                winLoseOrBeam.BeamCharge();
                // Runs on the manager, so CheckWin keeps going after this object is destroyed.
                winLoseOrBeam.StartCoroutine(winLoseOrBeam.CheckWin());
            }
            else if (gameObject.tag == "Player")
            {
                Debug.Log("Player died!");
                winLoseOrBeam.Die();
            }
            Destroy(gameObject);
        }
    }
}
