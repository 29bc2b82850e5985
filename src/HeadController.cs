using UnityEngine;

public class HeadController : MonoBehaviour
{
    /// <summary>
    /// The Breakable collider sits on a tile's child, so effect and destruction use its parent;
    /// this head's parent holds the player's Rigidbody2D.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D collision)
    {
        // break tiles that are marked as breakable
        if (collision.gameObject.CompareTag("Breakable"))
        {
            // play tile breaking effec
            SFXController.instance.ShowTileBreakingEffect(collision.gameObject.transform.parent.transform.position);

            // stop the player's movement
            gameObject.transform.parent.transform.GetComponent<Rigidbody2D>().velocity = Vector2.zero;

            // destroy tile
            Destroy(collision.gameObject.transform.parent.gameObject);
        }
    }
}
