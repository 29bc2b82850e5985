using UnityEngine;

// the player's movement; switched off when the player dies
public class PlayerController : MonoBehaviour
{
}
