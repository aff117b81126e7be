/*
 * Fades AudioSource volume over time using coroutines started on the MonoRunner
 * singleton, because static extension methods cannot run coroutines themselves. FadeIn and FadeOut
 * move one source's volume linearly between two levels. CrossFade clones the playing source and
 * lets the clone carry the old clip down to silence while the original, now holding the new clip,
 * rises to endVolume; the clone is then destroyed. Each optional callback runs once the fade time
 * has passed.
 */
using UnityEngine;
using System.Collections;

namespace UnityEx.Extensions {
    public static class AudioExtensions  {

        /// <summary>
        /// A negative endVolume keeps the source's current volume as the target: at volume 0.8, the
        /// default -1 brings the new clip up to 0.8.
        /// </summary>
        public static void CrossFade(this AudioSource source, AudioClip clip, float duration = 1F, float endVolume = -1, System.Action onComplete = null) {
            if(endVolume < 0)
                endVolume = source.volume;

            // The clone must be made before the clip is swapped, so that it copies the old clip
            // and its volume.
            var from = source.gameObject.AddComponent(source);
            from.timeSamples = source.timeSamples;
            from.hideFlags = HideFlags.HideInInspector;
            source.clip = clip;

            from.Play();

            MonoSingleton<MonoRunner>.Instance.StartCoroutine(FadeCoroutine(from, source, duration, endVolume, onComplete));
        }

        public static void FadeIn(this AudioSource source, float duration = 1F, float endVolume = -1, System.Action onComplete = null) {
            if(endVolume < 0)
                endVolume = source.volume;

            MonoSingleton<MonoRunner>.Instance.StartCoroutine(SoloFadeCoroutine(source, 0, endVolume, duration, onComplete));
        }

        public static void FadeOut(this AudioSource source, float duration = 1F, System.Action onComplete = null) {
            var startVolume = source.volume;

            MonoSingleton<MonoRunner>.Instance.StartCoroutine(SoloFadeCoroutine(source, startVolume, 0, duration, onComplete));
        }

        static IEnumerator SoloFadeCoroutine(AudioSource source, float from, float to, float duration, System.Action onComplete = null) {
            float timer = 0;
            float factor = 1F / duration;

            while(timer < duration) {
                timer += Time.deltaTime;
                // r can pass 1 on the last frame, and Mathf.Lerp clamps it. With a duration of 1
                // and frames of 0.4 s, r runs 0.4, 0.8, 1.2, so the volume ends exactly at the
                // target.
                float r = timer * factor;

                source.volume = Mathf.Lerp(from, to, r);
                yield return new WaitForEndOfFrame();
            }

            if(onComplete != null)
                onComplete();
        }

        static IEnumerator FadeCoroutine(AudioSource from, AudioSource to, float duration, float endVolume, System.Action onComplete = null) {
            to.volume = 0;
            to.Play();

            float timer = 0;
            float factor = 1F / duration;

            float startVolume = from.volume;

            while(timer < duration) {
                timer += Time.deltaTime;
                float r = timer * factor;

                from.volume = Mathf.Lerp(startVolume, 0, r);
                to.volume = Mathf.Lerp(0, endVolume, r);
                yield return new WaitForEndOfFrame();
            }

            from.Stop();
            GameObject.Destroy(from);

            if(onComplete != null)
                onComplete();
        }
    }
}
