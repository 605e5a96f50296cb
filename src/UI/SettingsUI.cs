using Quavelia.PostPoners.Proto;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

namespace Quavelia.PostPoners.UI
{
    /// <summary>
    /// Supports the settings for the game.
    /// Such as changing the volume and other settings.
    /// </summary>
    public class SettingsUI : MonoBehaviour
    {
        public GameState state;
        public AudioManager audioManager;

        public Slider masterSlider;
        public Slider musicSlider;
        public Slider sfxSlider;

        public AudioMixer mixer;

        private void Start()
        {
            GameManager.PauseEvent += GameManager_PauseEvent;

            // Load the sliders with the saved volume
            masterSlider.value = state.masterVolume;
            musicSlider.value = state.musicVolume;
            sfxSlider.value = state.sfxVolume;

            // Listen to the slider changes
            masterSlider.onValueChanged.AddListener(UpdateAudio);
            sfxSlider.onValueChanged.AddListener(UpdateAudio);
            musicSlider.onValueChanged.AddListener(UpdateAudio);
        }

        private void GameManager_PauseEvent(bool paused)
        {
            // Closes the settings panel when the game unpauses, so it never stays open over play.
            if (paused == false
                && gameObject.activeInHierarchy)
                gameObject.SetActive(false);
        }

        /// <summary>
        /// Slider callback, makes the audio manager update the values of its mixers 
        /// and stores the slider values in the game state
        /// </summary>
        private void UpdateAudio(float _)
        {
            // Updates the state of the game with the values from the sliders
            state.masterVolume = masterSlider.value;
            state.musicVolume = musicSlider.value;
            state.sfxVolume = sfxSlider.value;

            audioManager.UpdateMixers();
        }

        private void OnDisable()
        {
            // Volume is written only when the panel is disabled, not on every slider change.
            state.SaveVolume();
        }

        private void OnDestroy()
        {
            GameManager.PauseEvent -= GameManager_PauseEvent;
        }
    }
}
