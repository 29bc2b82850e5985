/*
 * Acts as a kill zone: a player entering this trigger goes to GameController's death handling,
 * which deactivates it and takes a life. Any other object is destroyed unless its tag is on the
 * keep list below.
 */
using UnityEngine;

public class GarbageController : MonoBehaviour
{
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.gameObject.CompareTag("Player"))
        {
            // player died
            GameController.instance.PlayerDied(collision.gameObject);
        }
        else if (!collision.gameObject.CompareTag("Ground") && !collision.gameObject.CompareTag("BigCoin")
            && !collision.gameObject.CompareTag("Boss1") && !collision.gameObject.CompareTag("Platform")
            && !collision.gameObject.CompareTag("Coin") && !collision.gameObject.CompareTag("Enemy")
            && !collision.gameObject.CompareTag("Untagged"))
        {
            // delete objects that have no purpose
            Destroy(collision.gameObject);
        }
    }
}
