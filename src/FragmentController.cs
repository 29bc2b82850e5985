/*
 * Gives each spawned fragment a single push, plays the crate-break sound where it spawns, and
 * schedules its own removal.
 */
using UnityEngine;

public class FragmentController : MonoBehaviour
{
    public Vector3 jumpForce;
    /// <summary>
    /// Seconds that Destroy waits before removing the fragment, counted from Start.
    /// </summary>
    public float destroyDelay;

    private Rigidbody2D rb;

    private void Start()
    {
        rb = GetComponent<Rigidbody2D>();

        rb.AddForce(jumpForce);

        // play audio
        AudioController.instance.BreakCrates(transform.position);

        // delete game object
        Destroy(gameObject, destroyDelay);
    }

    private void Update()
    {
        
    }
}
