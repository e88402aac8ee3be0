using UnityEngine;

/// <summary>
/// The hero's sound set.
/// </summary>
public class Sounds : MonoBehaviour
{
    public AudioSource StepSound;
    public AudioSource JumpSound;
    public AudioSource SlideSound;

    public void Step()
    {
        StepSound.Play();
    }

    public void Jump()
    {
        JumpSound.Play();
    }

    /// <summary>
    /// The slide sound plays from StartSlide until StopSlide.
    /// </summary>
    public void StartSlide()
    {
        SlideSound.Play();
    }

    public void StopSlide()
    {
        SlideSound.Stop();
    }
}
