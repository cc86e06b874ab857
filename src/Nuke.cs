/*
 * At Start the nuke plays its sound through the SFX object's AudioSource and schedules its own
 * destruction after the current animator state length plus 0.5 s. While it exists, it pushes each
 * overlapping body with a Rigidbody2D away from its centre, except Environment-tagged ones and
 * those on the Interactable layer.
 */
using UnityEngine;

public class Nuke : MonoBehaviour
{
    public float nukeForce = 500000f;
    private bool explode = false;
    public float animationLength;
    AudioSource audio;
    public AudioClip boom;

    private void Start()
    {
        GameObject soundFx = GameObject.Find("SFX");
        audio = soundFx.GetComponent<AudioSource>();
        Animator animator = GetComponent<Animator>();

        // Without an Animator, no sound plays and no destruction is scheduled.
        if (animator != null)
        {
            AnimatorStateInfo stateInfo = animator.GetCurrentAnimatorStateInfo(0);
            float animationDuration = stateInfo.length;
            audio.PlayOneShot(boom);
            Destroy(gameObject, animationDuration + 0.5f); //+ a little delay
        }
    }

    void OnTriggerStay2D(Collider2D other)
    {
        if (other.tag != "Environment" && other.gameObject.layer != LayerMask.NameToLayer("Interactable"))
        {
            Rigidbody2D rb = other.GetComponent<Rigidbody2D>();
            
            if (rb != null)
            {
                Vector2 direction = (other.transform.position - transform.position).normalized;
                // Multiplying by mass makes the resulting acceleration the same for light and
                // heavy bodies, directed outward from the nuke's centre.
                rb.AddForce(direction * nukeForce * Time.deltaTime * rb.mass);
                // Clearing the constraints lets bodies with frozen position or rotation be moved
                // and spun as well.
                rb.constraints = RigidbodyConstraints2D.None;
            }
        }
    }
}
