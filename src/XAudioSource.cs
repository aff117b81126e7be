/*
 * Fades AudioSource volumes over time using extension methods that start coroutines on the
 * MonoRunner singleton, since a static class cannot run coroutines itself. CrossFadeTo
 * lowers one source while raising another at the same time. FadeTo lowers the first source, stops
 * it, fires a midpoint callback, then raises the second. FadeToStop reuses FadeTo with no second
 * source.
 */
using UnityEngine;
using System.Collections;
using System;

public static class XAudioSource {
    /// <summary>
    /// Initiates a volume fade from an AudioSource 'from' to 'to'
    /// </summary>
    /// <param name="from">The source that fades out.</param>
    /// <param name="to">The source that fades in.</param>
    public static void CrossFadeTo(this AudioSource from, AudioSource to, float duration = 1.0f, float volumeLimit = 1.0f, Action onDone = null) {
        MonoSingleton<MonoRunner>.Instance.StartCoroutine(CrossFadeToCoroutine(from, to, duration, volumeLimit, onDone));
    }

    public static void FadeTo(this AudioSource from, AudioSource to, float enterTime = 1.0f, float exitTime = 1.0f, float volumeLimit = 1.0f, Action onHalfDone = null, Action onDone = null) {
        MonoSingleton<MonoRunner>.Instance.StartCoroutine(FadeToCoroutine(from, to, enterTime, exitTime, volumeLimit, onHalfDone, onDone));
    }

    public static void FadeToStop(this AudioSource from,float duration = 1.0f, Action onDone = null) {
        // With no target, FadeToCoroutine never calls onDone. The caller's onDone is therefore
        // passed in the onHalfDone slot, where it fires right after the source stops; exitTime is
        // 0.
        MonoSingleton<MonoRunner>.Instance.StartCoroutine(FadeToCoroutine(from, null, duration, 0f, 1f, onDone, null));
    }

    public static IEnumerator CrossFadeToCoroutine(AudioSource from, AudioSource to, float duration, float volumeLimit, Action onDone) {
        float currentFromVolume = from.volume;
        float currentToVolume = 0;

        // The target starts silent but playing, so its rise is heard from zero.
        to.volume = 0;
        to.Play();

        float t = 0;
        while(t < duration) {
            t += Time.deltaTime;
            // t / duration runs 0..1, so each volume reaches its end value when the loop ends.
            from.volume = Mathf.Lerp(currentFromVolume, 0, t / duration);
            to.volume = Mathf.Lerp(currentToVolume, volumeLimit, t / duration);
            yield return new WaitForEndOfFrame();
        }
        // from is stopped only after the loop, once its volume has reached 0.
        from.Stop();

        if(onDone != null) {
            onDone();
        }
    }

    public static IEnumerator FadeToCoroutine(AudioSource from, AudioSource to, float enterTime, float exitTime, float volumeLimit, Action onHalfDone, Action onDone) {
        float currentFromVolume = from.volume;
        float currentToVolume = 0;
        if(to != null) {
            to.volume = 0;
        }

        float t = 0;
        float duration = enterTime + exitTime;

        // t is not reset before the second loop, so the whole fade runs until enterTime + exitTime
        // in total.
        while(t < enterTime) {
            t += Time.deltaTime;
            from.volume = Mathf.Lerp(currentFromVolume, 0, t / enterTime);
            yield return new WaitForEndOfFrame();
        }
        // from is stopped before onHalfDone, so the callback can count on the first source being
        // silent and stopped.
        from.Stop();

        // Lower first, call event, then finish fade to
        if(onHalfDone != null) {
            onHalfDone();
        }

        if(to != null) {
            to.Play();

            while(t < duration) {
                t += Time.deltaTime;
                to.volume = Mathf.Lerp(currentToVolume, volumeLimit, (t - enterTime) / exitTime);
                yield return new WaitForEndOfFrame();
            }

            // onDone fires only when a target was given.
            if(onDone != null) {
                onDone();
            }
        }
    }
}
