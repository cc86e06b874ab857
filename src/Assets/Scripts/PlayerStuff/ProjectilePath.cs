/*
 * Draws a two-point LineRenderer from projectile to projectileDestination while aim is true. The
 * charge scripts set aim and the destination each frame and clear aim on firing. The line is
 * redrawn at the physics rate.
 */
using UnityEngine;

public class ProjectilePath : MonoBehaviour
{
    public Vector2 projectileDestination;
    public bool aim;
    public Transform projectile;

    LineRenderer lineRenderer;
    private void Start()
    {
        lineRenderer = GetComponent<LineRenderer>();
        // Starts as a hidden zero-length line at this object's position.
        lineRenderer.positionCount = 2;
        lineRenderer.SetPosition(0, transform.position);
        lineRenderer.SetPosition(1, transform.position);
        lineRenderer.enabled = false;

    }

    private void FixedUpdate()

    {
        if(aim)
        {
            lineRenderer.enabled = true;
            lineRenderer.SetPosition(0, projectile.position);
            lineRenderer.SetPosition(1, projectileDestination);
        }
        else
        {
            lineRenderer.enabled = false;
        }
        
    }

}
