/*
 * Loads the saved game state, keeps a single static instance, and turns the state's linear volume
 * levels into decibel values on the audio mixer. It also plays a one-shot UI click through its
 * audio source.
 */
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

namespace Quavelia.PostPoners
{
    public class AudioManager : MonoBehaviour
    {
        public static AudioManager Instance;

        public Proto.GameState state;

        public AudioMixer mixer;
        public AudioSource source;
        public AudioClip uiClickSound;

        private void Awake()
        {
            // Runs before the duplicate check, so every copy that wakes loads the save, including
            // one that is about to be destroyed.
            state.TryLoadSave();

            if (Instance != null)
            {
                Destroy(gameObject);
                return;
            }

            Instance = this;
        }

        private void Start()
        {
            UpdateMixers();
        }

        public void UpdateMixers()
        {
            // Get db of volume
            float masterVol = state.masterVolume != 0 ? Mathf.Log10(state.masterVolume) * 20f : -80f;
            // Linear level to decibels: 0.5 gives 20 × log10(0.5) ≈ -6.02 dB, and 1 gives 0 dB.
            // Zero is mapped to -80 because log10(0) is negative infinity.
            float musicVol = state.musicVolume != 0 ? Mathf.Log10(state.musicVolume) * 20f : -80f;
            float sfxVol = state.sfxVolume != 0 ? Mathf.Log10(state.sfxVolume) * 20f : -80f;

            // Update the mixers with the correct volume
            mixer.SetFloat("MasterVolume", masterVol);
            // Names must match the exposed parameters on the mixer; SetFloat returns false
            // otherwise, and that result is ignored here.
            mixer.SetFloat("MusicVolume", musicVol);
            mixer.SetFloat("SFXVolume", sfxVol);
        }

        public void PlayUISound()
        {
            source.PlayOneShot(uiClickSound);
        }
    }
}
