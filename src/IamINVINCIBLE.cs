/*
 * Update runs three phases: listening for the typed letters "nat", an active countdown, and a 5 s
 * cooldown. On a match the player's sprite is swapped, its mass is raised to 1000000, and
 * DeathType_Fall is disabled. When the countdown ends, the original mass, sprite and death check
 * are restored and the cooldown starts before the code can be typed again.
 */
using UnityEngine;
using TMPro;

public class IamINVINCIBLE : MonoBehaviour
{
    public Rigidbody2D player;
    private float originalMass;
    public bool invincibleActive = false;
    public SpriteRenderer playerSprite;
    public Sprite InvincibleSprite;
    private Sprite originalSprite;
    private string typedText = "";
    /// <summary>
    /// The first activation lasts 20 s; later ones last 10 s because the expiry branch resets the
    /// timer to 10.
    /// </summary>
    public float countdownTimer = 20f;
    private float invincibleCooldown = 5f;
    private bool invincibleUsed = false;
    public DeathType_Fall death;

    // Update is called once per frame
    void Update()
    {
        if (!invincibleUsed && !invincibleActive)
        {
            InvincibleModeCheck();
        }

        if (invincibleActive)
        {
            countdownTimer -= Time.deltaTime;

            if (countdownTimer <= 0)
            {
                invincibleActive = false;
                countdownTimer = 10f;
                player.mass = originalMass;
                playerSprite.sprite = originalSprite;
                invincibleUsed = true;
                death.enabled = true;
            }
        }
        if (invincibleUsed)
        {
            invincibleCooldown -= Time.deltaTime;

            if (invincibleCooldown <= 0)
            {
                invincibleCooldown = 5f;
                invincibleUsed = false;
            }
        }   
    }

    public void InvincibleModeCheck()
    {
        // Every KeyCode is polled each frame and appended in lowercase, so a letter adds one
        // character while keys such as Space add a whole word.
        foreach (KeyCode keyCode in System.Enum.GetValues(typeof(KeyCode)))
        {
            if (Input.GetKeyDown(keyCode))
            {
                typedText += keyCode.ToString().ToLower();
            }
        }

        // Only one character is removed per frame. "na" plus "t" is "nat" and is kept whole; "xna"
        // plus "t" becomes "xnat" and is cut to "nat".
        if (typedText.Length > 3)
        {
            typedText = typedText.Substring(1);
        }

        if (typedText.Contains("nat"))
        {
            // The original sprite and mass are stored before being overwritten so the expiry
            // branch in Update can restore them.
            originalSprite = playerSprite.sprite;
            playerSprite.sprite = InvincibleSprite;
            originalMass = player.mass;
            Debug.Log("ToggleOn");
            player.mass = 1000000;
            typedText = "";
            invincibleActive = true;
            // With DeathType_Fall disabled, its Update does not run, so leaving the environment
            // cannot kill the player while this is active.
            death.enabled = false;
        }
    }
}
