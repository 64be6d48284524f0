namespace EscapeEngine
{
    using UnityEngine;

    /// <summary>
    /// A music source and an effects source on one object that is kept through level loads. Sounds
    /// are loaded from Resources/Sounds by name.
    /// </summary>
    public class AudioManager
    {
        private readonly AudioSource musicSource;
        private readonly AudioSource effectsSource;

        public AudioManager()
        {
            GameObject audioObject = new GameObject("AudioManager");
            Object.DontDestroyOnLoad(audioObject);
            musicSource = audioObject.AddComponent<AudioSource>();
            effectsSource = audioObject.AddComponent<AudioSource>();
        }

        /// <summary>
        /// Unmuting starts the background sound if it is not playing yet.
        /// </summary>
        public bool MuteMusic
        {
            get { return musicSource.mute; }
            set
            {
                musicSource.mute = value;
                if (!value && !musicSource.isPlaying && musicSource.clip != null)
                    musicSource.Play();
            }
        }

        public bool MuteSFX
        {
            get { return effectsSource.mute; }
            set { effectsSource.mute = value; }
        }

        public void SetBackgroundSound(string soundName, bool play)
        {
            musicSource.clip = LoadSound(soundName);
            musicSource.loop = true;
            if (play)
                musicSource.Play();
        }

        public void PlaySound(string soundName)
        {
            effectsSource.PlayOneShot(LoadSound(soundName));
        }

        private static AudioClip LoadSound(string soundName)
        {
            return (AudioClip)Resources.Load("Sounds/" + soundName, typeof(AudioClip));
        }
    }
}
