namespace Core.Managers
{
    using UnityEngine;

    [AddComponentMenu("Core/Managers/AudioManager")]
    public class AudioManager:MonoBehaviour
    {
        static AudioManager main;

        /// <summary>
        /// The one manager, made on a new game object on first use.
        /// </summary>
        public static AudioManager Main
        {
            get
            {
                if (main==null)
                    main = new GameObject("AudioManager").AddComponent<AudioManager>();

                return main;
            }
        }

        /// <summary>
        /// Plays the clip on an audio source of its own, so several clips sound together.
        /// </summary>
        public void Play(AudioClip clip, bool loop)
        {
            AudioSource source = gameObject.AddComponent<AudioSource>();
            source.clip        = clip;
            source.loop        = loop;
            source.Play();
        }
    }
}
