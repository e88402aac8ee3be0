/*
 * Plays its AudioSource on every collision this object enters, whatever it hits.
 */
using UnityEngine;

public class PartSoundController : MonoBehaviour
{
    private AudioSource sound;

    private void Start()
    {
        sound = GetComponent<AudioSource>();
    }

    private void OnCollisionEnter2D(Collision2D coll)
    {
        sound.Play();
    }
}
