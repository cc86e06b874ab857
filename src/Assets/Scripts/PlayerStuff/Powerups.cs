/*
 * Applies pickups that enter this trigger on a layer in the powerups mask, choosing the effect by
 * the pickup's tag. Any such pickup first unlocks alt fire on chargeblast. Hydra turns on one more
 * hydra head and copies the mode flags to its gun. Recoil and black hole switch between the two
 * alt-fire modes. Giant enlarges this object and doubles playerRb's mass. Any other tag revokes
 * alt fire. Except for hydra, each change is copied to the ChargeBlast of every active head, and
 * the pickup is destroyed unless dontDestroy is set.
 */
using UnityEngine;

public class Powerups : MonoBehaviour 
{
    public ChargeBlast chargeblast;
    public LayerMask powerups;
    public Vector2 multiplier = new Vector2(0.5f, 0.5f);

    public GameObject[] hydraHeads;
    private ChargeBlast activeHydraChargeBlast;
    public bool dontDestroy;
    public Rigidbody2D playerRb;

    void OnTriggerEnter2D(Collider2D other)
    {
        // Shift binds tighter than &, so this tests the object's layer bit. For layer 8 that is 1
        // << 8 = 256, and the test passes when the mask contains 256.
        if ((powerups & 1 << other.gameObject.layer) != 0)
        {
            chargeblast.altFireUnlocked = true;

            string attachedTag = other.gameObject.tag;
            if(attachedTag == "hydra")
            {        
                chargeblast.hydraMode = true;
               
               // Activate hydra heads and set altFireUnlocked for all smaller ball guns
                foreach (GameObject hydraHead in hydraHeads)
                {
                // Only inactive heads are candidates. A head with no ChargeBlast in its children
                // is skipped and left inactive.
                if (hydraHead != null && !hydraHead.activeSelf)
                {
                // Assuming each hydra head has a ChargeBlast script
                    ChargeBlast smallerGun = hydraHead.GetComponentInChildren<ChargeBlast>();
                        if (smallerGun != null)
                        {
                            // The new head starts with the main gun's current flags, so it fires
                            // in the same mode.
                            smallerGun.altFireUnlocked = chargeblast.altFireUnlocked;
                            smallerGun.hydraMode = chargeblast.hydraMode;
                            smallerGun.reverseRecoilMode = chargeblast.reverseRecoilMode;
                            smallerGun.blackHoleMode = chargeblast.blackHoleMode;
                            smallerGun.BEAMMode = chargeblast.BEAMMode;
                            
                           // Activate the GameObject only if it's not already active
                            hydraHead.SetActive(true);
                            activeHydraChargeBlast = smallerGun; // Store the active ChargeBlast component
                            // Exit the loop after the first inactive hydra head is found
                           break;
                       
                        }
                        
                    }
                }
            }
            else if(attachedTag == "recoil")
            {
                // Recoil and black hole exclude each other, so choosing one clears the other.
                chargeblast.reverseRecoilMode = true;
                chargeblast.blackHoleMode = false;

                foreach (GameObject hydraHead in hydraHeads)
                {
                    if (hydraHead != null && hydraHead.activeSelf)
                    {
                        ChargeBlast smallerGun = hydraHead.GetComponentInChildren<ChargeBlast>();
                        if (smallerGun != null)
                        {
                            smallerGun.reverseRecoilMode = chargeblast.reverseRecoilMode;
                            smallerGun.blackHoleMode = chargeblast.blackHoleMode;
                            
                        }
                    }
                }
            }
            else if(attachedTag == "blackhole")
            {
                chargeblast.blackHoleMode = true;
                chargeblast.reverseRecoilMode = false;

                foreach (GameObject hydraHead in hydraHeads)
                {
                    if (hydraHead != null && hydraHead.activeSelf)
                    {
                        ChargeBlast smallerGun = hydraHead.GetComponentInChildren<ChargeBlast>();
                        if (smallerGun != null)
                        {
                            smallerGun.reverseRecoilMode = chargeblast.reverseRecoilMode;
                            smallerGun.blackHoleMode = chargeblast.blackHoleMode;
                        }
                    }
                }
            }
            else if(attachedTag == "giant")
            {
                // Grows by 0.5 per pickup, capped at 2. Starting from 0.5 that gives 1.0, 1.5,
                // 2.0, then stays at 2.0.
                multiplier += new Vector2(0.5f, 0.5f);        
                multiplier = Vector2.Min(multiplier, new Vector2(2f, 2f));
                transform.localScale = new Vector3(multiplier.x, multiplier.y, 1f);

                chargeblast.giantMode = true;
                // Mass doubles on every giant pickup, with no cap. This also changes recoil, since
                // ChargeBlast scales its player impulse by player mass.
                playerRb.mass *= 2;

                foreach (GameObject hydraHead in hydraHeads)
                {
                    if (hydraHead != null && hydraHead.activeSelf)
                    {
                        ChargeBlast smallerGun = hydraHead.GetComponentInChildren<ChargeBlast>();
                        if (smallerGun != null)
                        {
                            smallerGun.giantMode = true;
                        }
                    }
                }
            }
            else
            {
                // Any other tag on a powerup layer removes alt fire from the main gun and every
                // active head.
                chargeblast.altFireUnlocked = false;
                //Deactivate in case other isn't a power up
                foreach (GameObject hydraHead in hydraHeads)
                {
                    if (hydraHead != null && hydraHead.activeSelf)
                    {
                        ChargeBlast smallerGun = hydraHead.GetComponentInChildren<ChargeBlast>();
                        if (smallerGun != null)
                        {
                            smallerGun.altFireUnlocked = false;
                        }
                    }
                }
            }
            
            // With dontDestroy set the pickup stays and can apply again on a later entry.
            if(!dontDestroy)
            {
                Destroy(other.gameObject);
            }
            
        }
    }



}
