/*
 * Becomes the shared instance unless a live one exists, and clones effect prefabs at a position,
 * with a sound for explosions.
 */
using UnityEngine;

public class SFXController : MonoBehaviour
{
    public static SFXController instance;

    public GameObject sfxExplosion;
    public AudioClip sfxExplosionSound;

    // prefab of the crate fragments
    public GameObject sfxTileBreaking;

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }

    // effect + sound
    public void EnemyExplosion(Vector3 pos)
    {
        Instantiate(sfxExplosion, pos, Quaternion.identity);
        AudioSource.PlayClipAtPoint(sfxExplosionSound, pos);
    }

    public void ShowTileBreakingEffect(Vector3 pos)
    {
        // Children keep their offset from the prefab root, so the fragments land 0.5 either side
        // of pos.
        Instantiate(sfxTileBreaking, pos, Quaternion.identity);
    }
}
