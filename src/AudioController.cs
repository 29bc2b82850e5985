/*
 * Becomes the shared instance unless a live one exists, and plays the crate-breaking clip at a
 * given position.
 */
using UnityEngine;

public class AudioController : MonoBehaviour
{
    public static AudioController instance;

    public AudioClip sfxCrateBreaking;

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }

    public void BreakCrates(Vector3 pos)
    {
        AudioSource.PlayClipAtPoint(sfxCrateBreaking, pos);
    }
}
