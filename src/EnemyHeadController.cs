/*
 * Hands the linked enemy to GameController's stomp handling whenever an object tagged PlayerFeet
 * enters this trigger.
 */
using UnityEngine;

public class EnemyHeadController : MonoBehaviour
{
    [SerializeField]
    private GameObject enemy;

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.gameObject.CompareTag("PlayerFeet"))
        {
            GameController.instance.StompEnemy(enemy);
        }
    }
}
