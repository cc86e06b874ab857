/*
 * Mirrors ChargeBlast's state on two HUD images every frame. While invincibility is active,
 * modeIndicator shows the natvincible sprite in white. Otherwise it is tinted green, grey or blue
 * for recoil, black-hole or plain fire. augmentIndicator shows orange for giant, magenta for
 * hydra, or is made transparent.
 */
using UnityEngine;
using UnityEngine.UI;

public class ModeCheck : MonoBehaviour
{
    public ChargeBlast chargeblast;
    public Image modeIndicator;
    public Image augmentIndicator;

    private Sprite originalSprite;

    public IamINVINCIBLE invincible;

    public Sprite natvincible;

    void Start()
    {
        // Saved so the sprite can be restored when invincibility ends.
        originalSprite = modeIndicator.sprite;
    }
    // Update is called once per frame
    void Update()
    {
        if(invincible != null && invincible.invincibleActive)
        {
            modeIndicator.sprite = natvincible;
            modeIndicator.color = Color.white;
           
        }
        else if(chargeblast.reverseRecoilMode)
        {
            modeIndicator.color = Color.green;
        }
        else if(chargeblast.blackHoleMode)
        {
            modeIndicator.color = Color.grey;
        }
        else
        {
            modeIndicator.color = Color.blue;
        }

        if(chargeblast.giantMode)
        {
            augmentIndicator.color = new Color(1, 0.5f, 0, 1);
        }
        else if(chargeblast.hydraMode)
        {
            augmentIndicator.color = Color.magenta;
        }
        else
        {
            Color colorI = augmentIndicator.color;
            colorI.a = 0f;
            augmentIndicator.color = colorI;
        }

        // When invincible is unset the sprite is never swapped or restored.
        if(invincible != null && !invincible.invincibleActive)
        {
            modeIndicator.sprite = originalSprite;
        }

    }
}
