/*
 * Gathers the scene's audio and applies saved volume and mute settings when the scene wakes. Awake
 * collects every active AudioSource, plus the sources on Music and FX objects. It loads or seeds
 * values in PlayerPrefs, applies mutes and volumes, and then wires the UI sliders and toggles. A
 * music or effects source plays at its group volume times the master volume. Slider and toggle
 * handlers save each change and apply it again. SetSliders must run before any slider handler,
 * since those handlers read the volumeSliders array it fills.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SoundsController : MonoBehaviour
{
    AudioSource[] sceneMasterAudioSource;
    AudioSource[] sceneMusicAudioSource;
    AudioSource[] sceneFXAudioSource;
    VolumeSliders[] volumeSliders;
    VolumeToggle[] volumeToggles;

    float masterVolume;
    float musicVolume;
    float fXVolume;

    void Awake()
    {
        // SetVolume changes only music and effects sources that also appear here, so this list
        // sets which sources are in scope; it is also the set that PitchSpeed retunes.
        sceneMasterAudioSource = FindObjectsOfType<AudioSource>();

        Music[] musicS = FindObjectsOfType<Music>();
        sceneMusicAudioSource = new AudioSource[musicS.Length];
        for (int i = 0; i < musicS.Length; i++)
        {
            sceneMusicAudioSource[i] = musicS[i].GetComponent<AudioSource>();
        }

        FX[] fXS = FindObjectsOfType<FX>();
        sceneFXAudioSource = new AudioSource[fXS.Length];
        for (int i = 0; i < fXS.Length; i++)
        {
            sceneFXAudioSource[i] = fXS[i].GetComponent<AudioSource>();
        }

        // Only the master key is checked, and all three volumes are seeded together at 0.5. With
        // those values a music source plays at 0.5 * 0.5 = 0.25.
        if (!PlayerPrefs.HasKey("MasterVolume"))
        {
            masterVolume = .5f;
            musicVolume = .5f;
            fXVolume = .5f;
            PlayerPrefs.SetFloat("MasterVolume", masterVolume);
            PlayerPrefs.SetFloat("MusicVolume", musicVolume);
            PlayerPrefs.SetFloat("FXVolume", fXVolume);
        }

        // A stored toggle of 1 means muted. On first run both are seeded as 0 and nothing is
        // muted. Otherwise the saved mutes are applied, and each toggle method writes its value
        // back unchanged.
        if (!PlayerPrefs.HasKey("MusicToggle"))
        {
            PlayerPrefs.SetInt("MusicToggle", 0);
            PlayerPrefs.SetInt("SoundToggle", 0);
        }
        else
        {
            ToogleMusic(PlayerPrefs.GetInt("MusicToggle") == 1);

            ToogleFX(PlayerPrefs.GetInt("SoundToggle") == 1);
        }

        // Both branches above end with the values in PlayerPrefs, so reading them back gives the
        // working values in every case.
        masterVolume = PlayerPrefs.GetFloat("MasterVolume");
        musicVolume = PlayerPrefs.GetFloat("MusicVolume");
        fXVolume = PlayerPrefs.GetFloat("FXVolume");

        SetVolume();

        SetSliders();
    }

    /// <summary>
    /// For each collected source, this checks membership in the music list and then the effects
    /// list, using reference equality. Example: master 0.8 and music 0.5 give a music source a
    /// volume of 0.4. A source in both lists ends with the effects value, because that loop runs
    /// second. A source in neither list keeps its volume.
    /// </summary>
    private void SetVolume()
    {

        for (int i = 0; i < sceneMasterAudioSource.Length; i++)
        {
            for (int x = 0; x < sceneMusicAudioSource.Length; x++)
            {
                if (sceneMasterAudioSource[i] == sceneMusicAudioSource[x])
                {
                    sceneMusicAudioSource[x].volume =
                    musicVolume * masterVolume;
                }
            }
            for (int j = 0; j < sceneFXAudioSource.Length; j++)
            {
                if (sceneMasterAudioSource[i] == sceneFXAudioSource[j])
                {
                    sceneFXAudioSource[j].volume =
                    fXVolume * masterVolume;
                }
            }
        }
    }

    /// <summary>
    /// Ignores the slider event's value and rereads the first slider with ID 0. If no such slider
    /// exists, nothing changes.
    /// </summary>
    public void SetMasterVolume()
    {
        for (int i = 0; i < volumeSliders.Length; i++)
        {
            if (volumeSliders[i].slidersID == 0)
            {
                Slider slider = volumeSliders[i].GetComponent<Slider>();
                masterVolume = slider.value;
                PlayerPrefs.SetFloat("MasterVolume", masterVolume);
                SetVolume();
                return;
            }
        }

    }
    public void SetMusicVolume()
    {
        for (int i = 0; i < volumeSliders.Length; i++)
        {
            if (volumeSliders[i].slidersID == 1)
            {
                Slider slider = volumeSliders[i].GetComponent<Slider>();
                musicVolume = slider.value;
                PlayerPrefs.SetFloat("MusicVolume", musicVolume);
                // Moving the music slider while muted clears the mute and saves it, so dragging
                // always makes the music audible; the mute toggle is switched off to match.
                if (PlayerPrefs.GetInt("MusicToggle") == 1)
                {
                    for (int j = 0; j < sceneMusicAudioSource.Length; j++)
                    {
                        sceneMusicAudioSource[j].mute = false;
                    }
                    PlayerPrefs.SetInt("MusicToggle", 0);
                    for (int j = 0; j < volumeToggles.Length; j++)
                    {
                        if (volumeToggles[j].iD)
                            volumeToggles[j].GetComponent<Toggle>().isOn = false;
                    }
                }
                SetVolume();
                return;
            }
        }
    }
    /// <summary>
    /// Works like SetMusicVolume for the effects group. Moving the slider unmutes the effects
    /// sources, saves SoundToggle as 0, and switches off the toggles whose iD is false.
    /// </summary>
    public void SetFXVolume()
    {
        for (int i = 0; i < volumeSliders.Length; i++)
        {
            if (volumeSliders[i].slidersID == 2)
            {
                Slider slider = volumeSliders[i].GetComponent<Slider>();
                fXVolume = slider.value;
                PlayerPrefs.SetFloat("FXVolume", fXVolume);
                if (PlayerPrefs.GetInt("SoundToggle") == 1)
                {
                    for (int j = 0; j < sceneFXAudioSource.Length; j++)
                    {
                        sceneFXAudioSource[j].mute = false;
                    }
                    PlayerPrefs.SetInt("SoundToggle", 0);
                    for (int j = 0; j < volumeToggles.Length; j++)
                    {
                        if (!volumeToggles[j].iD)
                            volumeToggles[j].GetComponent<Toggle>().isOn = false;
                    }
                }
                SetVolume();
                return;
            }
        }
    }
    /// <summary>
    /// Here "active" means muted: true mutes every effects source and is saved as 1.
    /// </summary>
    public void ToogleFX(bool active)
    {
        for (int i = 0; i < sceneFXAudioSource.Length; i++)
        {
            sceneFXAudioSource[i].mute = active;

        }
        PlayerPrefs.SetInt("SoundToggle", active ? 1 : 0);


    }
    /// <summary>
    /// True mutes every music source and is saved as MusicToggle = 1.
    /// </summary>
    public void ToogleMusic(bool active)
    {
        for (int i = 0; i < sceneMusicAudioSource.Length; i++)
        {
            sceneMusicAudioSource[i].mute = active;
        }
        PlayerPrefs.SetInt("MusicToggle", active ? 1 : 0);
    }

    private void SetSliders()
    {

        // The true argument also finds sliders on inactive objects, such as a hidden options menu.
        volumeSliders = FindObjectsOfType<VolumeSliders>(true);


        for (int i = 0; i < volumeSliders.Length; i++)
        {
            switch (volumeSliders[i].slidersID)
            {
                case 0:
                    Slider masterSlider = volumeSliders[i].GetComponent<Slider>();
                    // The value is set before the listener is added, so this first assignment does
                    // not trigger SetMasterVolume and save again.
                    masterSlider.value = masterVolume;
                    masterSlider.onValueChanged.AddListener((float x) =>
                    {
                        SetMasterVolume();
                    });
                    break;
                case 1:
                    Slider musicSlider = volumeSliders[i].GetComponent<Slider>();
                    musicSlider.value = musicVolume;
                    musicSlider.onValueChanged.AddListener((float x) =>
                    {
                        SetMusicVolume();
                    });
                    break;
                case 2:
                    Slider fxSlider = volumeSliders[i].GetComponent<Slider>();
                    fxSlider.value = fXVolume;
                    fxSlider.onValueChanged.AddListener((float x) =>
                    {
                        SetFXVolume();
                    });
                    break;

            }
        }


        // Toggles whose iD is true show the music mute; the rest show the effects mute, both read
        // from the stored 1/0 values.
        volumeToggles = FindObjectsOfType<VolumeToggle>(true);
        for (int i = 0; i < volumeToggles.Length; i++)
        {
            if (volumeToggles[i].iD)
            {
                volumeToggles[i].GetComponent<Toggle>().isOn = PlayerPrefs.GetInt("MusicToggle") == 1;
            }
            else
            {
                volumeToggles[i].GetComponent<Toggle>().isOn = PlayerPrefs.GetInt("SoundToggle") == 1;
            }
        }
    }

    /// <summary>
    /// Sets the pitch on every source collected in Awake, including sources outside the music and
    /// effects groups. Sources created after Awake are not affected.
    /// </summary>
    public void PitchSpeed(float speed)
    {
        for (int i = 0; i < sceneMasterAudioSource.Length; i++)
        {
            sceneMasterAudioSource[i].pitch = speed;
        }
    }


    void Update()
    {

    }
}
