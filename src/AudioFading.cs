/*
 * Static coroutines that ramp an AudioSource's volume linearly between silence and its current
 * volume; the caller starts them with StartCoroutine.
 */
using System.Collections;
using UnityEngine;

public static class AudioFading
{
    public static IEnumerator FadeIn(AudioSource audioSource, float FadeTime)
    {
        float startVolume = audioSource.volume;

        audioSource.volume = 0;
        while (audioSource.volume < startVolume)
        {
            // Each frame adds the fraction of startVolume for the elapsed time, e.g. 0.8 over
            // FadeTime 2 gains 0.4 per second. With startVolume 0 the loop never runs.
            audioSource.volume += startVolume * Time.deltaTime / FadeTime;

            yield return null;
        }
        audioSource.volume = startVolume;
    }
    public static IEnumerator FadeOut(AudioSource audioSource, float FadeTime)
    {
        float startVolume = audioSource.volume;

        while (audioSource.volume > 0)
        {
            audioSource.volume -= startVolume * Time.deltaTime / FadeTime;

            yield return null;
        }
        // After reaching silence, the source stops and the starting volume is restored for its
        // next play.
        audioSource.Stop();
        audioSource.volume = startVolume;
    }

}
