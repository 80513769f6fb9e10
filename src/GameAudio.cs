/*
 * Plays named game sound effects through one AudioSource, each after an optional delay and at a
 * given volume. Start publishes the component through a static field and caches the AudioSource
 * from the same GameObject. Every public Play method checks GameSettings.playSound and, if it is
 * on, starts the PlaySound coroutine with its own clip. Other scripts reach these methods through
 * GameAudio.instance.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameAudio : MonoBehaviour
{
    /// <summary>
    /// Assigned in Start, so it stays null until this component's Start has run; if several
    /// GameAudio objects exist, the last one to start wins.
    /// </summary>
    public static GameAudio instance;
    /// <summary>
    /// Cached once in Start and shared by every pending PlaySound coroutine, so all effects go
    /// through this one source.
    /// </summary>
    AudioSource aud;

    /// <summary>
    /// Public fields are serialized by Unity, so these clips can be set in the Inspector; each one
    /// is played only by its matching Play method.
    /// </summary>
    public AudioClip jumpSound;
    public AudioClip moveStraightUpwardSound;
    public AudioClip moveStraightDownwardSound;
    public AudioClip fireworksSound;
    public AudioClip diceRollSound;
    public AudioClip plusScoreSound;
    public AudioClip minsScoreSound;
    public AudioClip swapSound;
    public AudioClip clappingSound;
    public AudioClip poppingSound;
    public AudioClip boardSlidingUpSound;
    public AudioClip boardSlidingDownSound;
    public AudioClip click01Sound;
    public AudioClip click02Sound;
    public AudioClip blobSound;
    public AudioClip springBouncedSound;
    public AudioClip boardSlidingDown02Sound;
    public AudioClip popping02Sound;
    public AudioClip snapToBoardSound;
    public AudioClip error01Sound;
    public AudioClip trashIntoBinSound;

    private void Start()
    {
        instance = this;
        // Expects an AudioSource on the same GameObject; PlaySound uses this reference with no
        // further lookup.
        aud = GetComponent <AudioSource>();
    }

    /// <summary>
    /// Sends one clip to the shared source after a delay. For example, PlaySound(0.5f, jumpSound,
    /// 0.8f) waits half a second, then plays the clip at 0.8 of the source's volume.
    /// </summary>
    IEnumerator PlaySound(float delay, AudioClip clip, float vol)
    {
        // WaitForSeconds counts scaled time, so a changed Time.timeScale stretches or shrinks the
        // delay; stopping or disabling this component ends the coroutine before the sound plays.
        yield return new WaitForSeconds(delay);
        // PlayOneShot lets several clips overlap on the same source instead of cutting each other
        // off.
        aud.PlayOneShot(clip, vol);
    }

    public void PlayJumpSound(float delay, float vol)
    {
        // The setting is read only when the call is made, so turning sound off afterwards does not
        // cancel a sound still waiting out its delay.
        if (GameSettings.playSound)
        {
            StartCoroutine(PlaySound(delay, jumpSound, vol));
        }
    }

    /// <summary>
    /// Unlike most of the Play methods, this one lets callers omit the volume, which then defaults
    /// to full scale 1.
    /// </summary>
    public void PlayFireworksSound(float delay, float vol = 1f)
    {
        if (GameSettings.playSound)
        {
            StartCoroutine(PlaySound(delay, fireworksSound, vol));
        }
    }

    public void PlayMoveStraightUpwardSound(float delay, float vol)
    {
        if (GameSettings.playSound)
        {
            StartCoroutine(PlaySound(delay, moveStraightUpwardSound, vol));
        }
    }

    public void PlayMoveStraightDownwardSound(float delay, float vol)
    {
        if (GameSettings.playSound)
        {
            StartCoroutine(PlaySound(delay, moveStraightDownwardSound, vol));
        }
    }

    public void PlayDiceRollSound(float delay, float vol)
    {
        if (GameSettings.playSound)
        {
            StartCoroutine(PlaySound(delay, diceRollSound, vol));
        }
    }

    public void PlayPoppingSound(float delay, float vol)
    {
        if (GameSettings.playSound)
        {
            StartCoroutine(PlaySound(delay, poppingSound, vol));
        }
    }

    public void PlayClappingSound(float delay, float vol)
    {
        if (GameSettings.playSound)
        {
            StartCoroutine(PlaySound(delay, clappingSound, vol));
        }
    }

    public void PlayPlusScoreSound(float delay, float vol)
    {
        if (GameSettings.playSound)
        {
            StartCoroutine(PlaySound(delay, plusScoreSound, vol));
        }
    }

    public void PlayMinsScoreSound(float delay, float vol)
    {
        if (GameSettings.playSound)
        {
            StartCoroutine(PlaySound(delay, minsScoreSound, vol));
        }
    }

    public void PlaySwapSound(float delay, float vol)
    {
        if (GameSettings.playSound)
        {
            StartCoroutine(PlaySound(delay, swapSound, vol));
        }
    }

    public void PlayBoardSlidingUpSound(float delay, float vol = 1f)
    {
        if (GameSettings.playSound)
        {
            StartCoroutine(PlaySound(delay, boardSlidingUpSound, vol));
        }
    }

    public void PlayBoardSlidingDownSound(float delay, float vol = 1f)
    {
        if (GameSettings.playSound)
        {
            StartCoroutine(PlaySound(delay, boardSlidingDownSound, vol));
        }
    }

    public void PlayClick01Sound(float delay, float vol)
    {
        if (GameSettings.playSound)
        {
            StartCoroutine(PlaySound(delay, click01Sound, vol));
        }
    }

    public void PlayClick02Sound(float delay, float vol)
    {
        if (GameSettings.playSound)
        {
            StartCoroutine(PlaySound(delay, click02Sound, vol));
        }
    }

    public void PlaySpringBouncedSound(float delay, float vol)
    {
        if (GameSettings.playSound)
        {
            StartCoroutine(PlaySound(delay, springBouncedSound, vol));
        }
    }

    public void PlayBoardSlidingDown02Sound(float delay, float vol)
    {
        if (GameSettings.playSound)
        {
            StartCoroutine(PlaySound(delay, boardSlidingDown02Sound, vol));
        }
    }

    public void PlayPopping02Sound(float delay, float vol)
    {
        if (GameSettings.playSound)
        {
            StartCoroutine(PlaySound(delay, popping02Sound, vol));
        }
    }

    public void PlaySnapToBoardSound(float delay, float vol)
    {
        if (GameSettings.playSound)
        {
            StartCoroutine(PlaySound(delay, snapToBoardSound, vol));
        }
    }

    public void PlayError01Sound(float delay, float vol)
    {
        if (GameSettings.playSound)
        {
            StartCoroutine(PlaySound(delay, error01Sound, vol));
        }
    }

    /// <summary>
    /// Plays trashIntoBinSound; the method name does not match the field name.
    /// </summary>
    public void PlayTrashEnteredIntoBinSound(float delay, float vol)
    {
        if (GameSettings.playSound)
        {
            StartCoroutine(PlaySound(delay, trashIntoBinSound, vol));
        }
    }

    /// <summary>
    /// Also defaults vol to 1 when it is omitted, like the fireworks and board-sliding up and down
    /// methods.
    /// </summary>
    public void PlayBlobSound(float delay, float vol = 1f)
    {
        if (GameSettings.playSound)
        {
            StartCoroutine(PlaySound(delay, blobSound, vol));
        }
    }
}
