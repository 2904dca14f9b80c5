/*
 * Plays the impact clip once, at full volume, through this object's AudioSource.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour
{
    public AudioClip impact;
    

    public void PlayButtonSound()
    {
        GetComponent<AudioSource>().PlayOneShot(impact, 1F);
    }
}
