/*
 * Typing "nuke" starts a looping priming clip at low volume, and 8 s later the audio stops and the
 * nuke prefab spawns at this object's position and rotation. Listening pauses until the cooldown
 * expires.
 */
using UnityEngine;

public class IcastFIREBALL : MonoBehaviour
{
    private string typedText = "";
    /// <summary>
    /// The first cooldown is 10 s and later ones are 5 s. The cooldown counts from the typing, so
    /// the first one ends 2 s after the 8 s delay, and the next ones end before the nuke spawns.
    /// </summary>
    private float nukeCooldown = 10f;
    private bool nukeUsed = false;
    public GameObject nuke;
    public AudioSource audio;
    public AudioClip priming;

    void Update()
    {
        if (!nukeUsed)
        {
            Nuking();
        }
        if (nukeUsed)
        {
            nukeCooldown -= Time.deltaTime;

            if (nukeCooldown <= 0)
            {
                nukeCooldown = 5f;
                nukeUsed = false;
            }
        }  
    }

    public void Nuking()
    {
        foreach (KeyCode keyCode in System.Enum.GetValues(typeof(KeyCode)))
        {
            if (Input.GetKeyDown(keyCode))
            {
                typedText += keyCode.ToString().ToLower();
            }
        }

        if (typedText.Length > 4)
        {
            // Keeps the last four characters, so "xnuke" becomes "nuke".
            typedText = typedText.Substring(typedText.Length - 4);
        }

        if (typedText.Contains("nuke") && !nukeUsed)
        {
            Debug.Log("Nuke");
            nukeUsed = true;
            typedText = "";
            audio.clip = priming;
            audio.loop = true;
            audio.volume = 0.1f;
            audio.Play();
            // Invoke calls ActivateNuke by its method name, so renaming that method breaks this
            // call.
            Invoke("ActivateNuke", 8f);
        }
    }

    private void ActivateNuke()
    {
        audio.loop = false;
        audio.Stop();
        audio.volume = 1f;
        Instantiate(nuke, transform.position, transform.rotation);
        
    }
}
