using UnityEngine;

// camera tracking of the player; switched off when the player dies
public class CameraControl : MonoBehaviour
{
}
