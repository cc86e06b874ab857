/*
 * When CutsceneStart is set, a coroutine disables the boss attack and ProjectilePath, then scales
 * Boss toward 2 × 2 over scaleDuration. It then fires the FightStart animator trigger and enables
 * BossAI, ProjectilePath and the attack again. StartTowerViewCutscene sets the flag partway
 * through its own sequence.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Cutscene : MonoBehaviour
{
    public GameObject Boss;
    public float scaleDuration = 2f;
    public bool CutsceneOngoing;
    private Vector2 targetScale = new Vector2(2f, 2f);
    public bool CutsceneStart = false;
    public Animator bossAnim;
    public BossAI bossAI;
    public ProjectilePath projectilepath;
    public BossChargeAttack bossChargeAttack;
    

    void Update()
    {   
        // The flag is cleared at once, and CutsceneOngoing stays true until the coroutine ends, so
        // one request starts exactly one coroutine.
        if(CutsceneStart && !CutsceneOngoing)
        {
            CutsceneStart = false;
            StartCoroutine(ScaleCoroutine());
        }
    }

    IEnumerator ScaleCoroutine()
    {
        bossChargeAttack.enabled = false;
        projectilepath.enabled = false;
        CutsceneOngoing = true;
        Vector2 initialScale = Boss.transform.localScale;
        float elapsedTime = 0f;

        while (elapsedTime < scaleDuration)
        {
            // The fraction is taken before deltaTime is added, so the last loop frame stops short
            // of targetScale; the assignment after the loop snaps it exactly.
            Boss.transform.localScale = Vector2.Lerp(initialScale, targetScale, (elapsedTime / scaleDuration));
            elapsedTime += Time.deltaTime;
            yield return null;
        }
        bossAnim.SetTrigger("FightStart");
        Boss.transform.localScale = targetScale; // Ensure final scale is set

        bossAI.enabled = true;
        projectilepath.enabled = true;
        bossChargeAttack.enabled = true;
        CutsceneOngoing = false;
    }
}
