/*
 * When the Player first enters this trigger, a timed sequence runs. It disables ChargeBlast on
 * active hydra heads and the player's ChargeBlast and MouseLook, swaps to the cutscene camera and
 * sets the CutScene1 bool. After 3 s it asks Cutscene to start the boss growth, and after 6 s more
 * it clears the bool. After another 0.5 s it restores the cameras and controls and destroys this
 * object. While the bool is set, Update holds the player still.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class StartTowerViewCutscene : MonoBehaviour
{
    public Camera MainCamera;       // The main camera
    public Camera CutsceneCamera;   // Camera focusing on the target object
    public Animator cutsceneAnim;
    public Cutscene cutscene;
    public GameObject player;
    private Rigidbody2D playerRb;
    private ChargeBlast playerCharge;
    private MouseLook playerLook;
    public GameObject[] hydraHeads;
    /// <summary>
    /// Set when the coroutine begins, so repeated trigger entries cannot start a second run.
    /// </summary>
    public bool cutsceneCheck = false;

    void Start()
    {
        // Ensure only the main camera is active at the start
        MainCamera.enabled = true;
        CutsceneCamera.enabled = false;
        // Cached in Start; player must be assigned in the inspector before the scene starts.
        playerRb = player.GetComponent<Rigidbody2D>();
        playerCharge = player.GetComponentInChildren<ChargeBlast>();
        playerLook = player.GetComponentInChildren<MouseLook>();
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
            if (collision.tag == "Player" && !cutsceneCheck)
            {
                StartCoroutine(MoveCameraToTarget());
                
            }           
    }


    void Update()
    {
        if (cutsceneAnim.GetBool("CutScene1"))
        {
            // Zeroed every frame so physics cannot move or spin the player while CutScene1 is
            // true.
            playerRb.velocity = Vector2.zero;
            playerRb.angularVelocity = 0; // Stop rotation (angular velocity in Rigidbody2D)
        }
    }

    IEnumerator MoveCameraToTarget()
    {
        cutsceneCheck = true;
        foreach(GameObject head in hydraHeads)
        {
            if (head != null && head.activeSelf)
            {
                var chargeBlast = head.GetComponentInChildren<ChargeBlast>();
                if (chargeBlast != null)
                {
                    chargeBlast.enabled = false;
                }
            }
        }
        playerCharge.enabled = false;
        playerLook.enabled = false;
        // Toggling relies on the state set in Start (main on, cutscene off), so the second toggle
        // pair switches back.
        MainCamera.enabled = !MainCamera.enabled;
        CutsceneCamera.enabled = !CutsceneCamera.enabled;
        cutsceneAnim.SetBool("CutScene1",true);
        yield return new WaitForSeconds(3f);
        // Cutscene.Update reads this flag and clears it itself when it starts the boss growth.
        cutscene.CutsceneStart = true;
        yield return new WaitForSeconds(6f);
        cutsceneAnim.SetBool("CutScene1",false);
        yield return new WaitForSeconds(.5f);
        MainCamera.enabled = !MainCamera.enabled;
        CutsceneCamera.enabled = !CutsceneCamera.enabled;
        playerCharge.enabled = true;
        cutscene.CutsceneStart = false;
        playerLook.enabled = true;
        // Heads destroyed or deactivated during the 9.5 s sequence are skipped by the null and
        // activeSelf checks.
        foreach(GameObject head in hydraHeads)
        {
            if (head != null && head.activeSelf)
            {
                var chargeBlast = head.GetComponentInChildren<ChargeBlast>();
                if (chargeBlast != null)
                {
                    chargeBlast.enabled = true;
                }
            }
        }
        // Destroying the trigger object ends the sequence and removes the trigger, so it cannot
        // run again.
        Destroy(gameObject);
    }
}
