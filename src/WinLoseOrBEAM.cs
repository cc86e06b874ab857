/*
 * Ends rounds and counts kills. WinSpot and Die show the result screen with their text and freeze
 * time by setting timeScale to 0; BeamCharge unlocks the gun's BEAM and alt fire on every
 * killsPerBeam-th kill; the CheckWin coroutine wins once no object tagged Enemy remains.
 */
using System.Collections;
using UnityEngine;
using TMPro;

public class WinLoseOrBEAM : MonoBehaviour
{
    public GameObject resultScreen;
    public TextMeshProUGUI resultText;
    public ChargeBlast chargeblast;
    public int killsPerBeam = 3;
    private int kills;

    public void WinSpot()
    {
        resultScreen.SetActive(true);
        resultText.text = "You Win!";
        Time.timeScale = 0;
    }

    public void Die()
    {
        resultScreen.SetActive(true);
        resultText.text = "You Lose!";
        Time.timeScale = 0;
    }

    public void BeamCharge()
    {
        kills++;
        // With the default 3, kills 3, 6, 9 and so on set both flags; nothing here clears them.
        if (kills % killsPerBeam == 0)
        {
            chargeblast.BEAMMode = true;
            chargeblast.altFireUnlocked = true;
        }
    }

    public IEnumerator CheckWin()
    {
        // the fallen enemy is destroyed at the end of the frame that started this
        yield return null;
        if (GameObject.FindGameObjectsWithTag("Enemy").Length == 0)
        {
            WinSpot();
        }
    }
}
