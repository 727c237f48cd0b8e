/*
 * Options screen for resolution, fullscreen, pixel scale, sound and music volume, and language.
 * Awake builds the resolution list from the monitor's modes, loads any saved volumes and finds the
 * current locale. The arrow buttons only move an index and update a label. ApplyChanges pushes the
 * chosen values to the screen, audio and localization, saves them to PlayerPrefs, and closes the
 * window.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Newtonsoft.Json;
using Torretix.UI;
using JetBrains.Annotations;

public class MenuOptionsWindow : Torretix.UI.Window {
    [SerializeField]
    private Button plusResolution;
    [SerializeField]
    private Button minusResolution;
    [SerializeField]
    private Toggle fullscreen;
    [SerializeField]
    private Toggle x2scale;
    [SerializeField]
    private Slider soundsVolume;
    [SerializeField]
    private Slider musicVolume;

    [SerializeField]
    private Text resolutionLabel;

    [SerializeField]
    private Button nextLanguage;
    [SerializeField]
    private Button prevLanguage;
    [SerializeField]
    private Text language;

    /// <summary>
    /// Only modes at least the minimum supported height and with the monitor's aspect ratio, kept
    /// in the order Screen.resolutions gives them.
    /// </summary>
    private List<Resolution> allowedResolutions = new List<Resolution>();

    /// <summary>
    /// Points into allowedResolutions and is used by ApplyChanges. It is moved by the arrows and by
    /// matching the label's width and height.
    /// </summary>
    private int currResolutionIndex;
    private int currLanguageIndex;

    private string[] supportedLanguages;

    /// <summary>
    /// Taken from the last entry of Screen.resolutions. Its ratio is what every allowed mode must
    /// match.
    /// </summary>
    private Resolution maxResolution;
    private float monitorAspectRatio;

    public void Show() {
        UIManager.Instance.OpenWindow(this);
    }

    public override void Open() {
        base.Open();

        // A saved scale of 4 turns the toggle on, and any other saved value turns it off. With no
        // saved value the toggle stays as it is.
        if (PlayerPrefs.HasKey("pixelScale")) {
            x2scale.isOn = PlayerPrefs.GetInt("pixelScale") == 4;
        }
    }

    private void Awake() {
        // The monitor ratio must be known before the filter below calls IsNativeAspectRation.
        maxResolution = Screen.resolutions[Screen.resolutions.Length - 1];
        monitorAspectRatio = (float) maxResolution.width / maxResolution.height;

        foreach (var resolution in Screen.resolutions) {
            // For example, with a 1920x1080 maximum (ratio 1.7778), 1366x768 (ratio 1.7786) passes
            // the 0.01 tolerance, and 1280x1024 (ratio 1.25) is dropped.
            if (resolution.height >= GameUtilities.minimalSupportedScreenHeight &&
                IsNativeAspectRation((float)resolution.width / resolution.height)) {
                
                allowedResolutions.Add(resolution);
            }
        }

        // This also sets currResolutionIndex to the matching allowed mode. If the current mode is
        // not in the list, the index stays 0.
        UpdateResolutionLabel(Screen.currentResolution);

        fullscreen.isOn = Screen.fullScreen;

        // A volume is applied and written back only when it was saved before. Otherwise the slider
        // keeps its scene value.
        if (PlayerPrefs.HasKey("music_volume")) {
            var volumeValue = PlayerPrefs.GetFloat("music_volume");
            musicVolume.value = volumeValue;
            SetMusicVolume(volumeValue);
        }

        if (PlayerPrefs.HasKey("sounds_volume")) {
            var volumeValue = PlayerPrefs.GetFloat("sounds_volume");
            soundsVolume.value = volumeValue;
            SetSoundsVolume(volumeValue);
        }

        supportedLanguages = LocalizationManager.Instance.GetSupportedLanguages();
        // IndexOf returns -1 if the current locale is not in the list. The next NextLanguage call
        // then moves to index 0.
        currLanguageIndex = System.Array.IndexOf(supportedLanguages, LocalizationManager.Instance.GetCurrentLocale());
        language.text = LocalizationManager.Instance.GetCurrentLocale();
    }

    [UsedImplicitly]
    public void SetX2Scale(bool scaleState) {
        Debug.Log("SetX2Scale: "+scaleState);
        // The scale is read from the toggle itself and set to 4 when it is on and 2 when it is
        // off.
        GameUtilities.Instance.SetPixelScale(x2scale.isOn ? 4 : 2);
    }

    bool IsNativeAspectRation(float aspectRatio) {
        // A tolerance is used instead of equality, because dividing width by height rarely gives
        // the exact same float for modes that share a ratio.
        return Mathf.Abs(monitorAspectRatio - aspectRatio) < 0.01f;
    }

    public void NextAllowedResolution() {
        // Stops at the ends instead of wrapping. The last allowed mode is at index Count - 1.
        if (currResolutionIndex < allowedResolutions.Count - 1) {
            UpdateResolutionLabel(allowedResolutions[++currResolutionIndex]);
        }
    }

    public void PreviousAllowedResolution() {
        if (currResolutionIndex > 0) {
            UpdateResolutionLabel(allowedResolutions[--currResolutionIndex]);
        }
    }

    public void NextLanguage() {
        // Wraps around. With 3 languages, index 2 goes to 0.
        currLanguageIndex = (currLanguageIndex + 1) % supportedLanguages.Length;
        language.text = supportedLanguages[currLanguageIndex];
    }

    public void PreviousLanguage() {
        // Adding the length before the modulo keeps the result non-negative. With 3 languages,
        // index 0 goes to (0 - 1 + 3) % 3 = 2.
        currLanguageIndex = (currLanguageIndex - 1 + supportedLanguages.Length) % supportedLanguages.Length;
        language.text = supportedLanguages[currLanguageIndex];
    }

    void UpdateResolutionLabel(Resolution resolution) {
        UpdateResolutionLabel(resolution.width, resolution.height);
    }

    void UpdateResolutionLabel(int width, int height) {
        SetCurrentResolutionIndex(width, height);
        resolutionLabel.text = width + "x" + height;
    }

    /// <summary>
    /// Scans the whole list without stopping early, so when several entries share a size, the last
    /// one wins. If nothing matches, the index is left unchanged.
    /// </summary>
    void SetCurrentResolutionIndex(int width, int height) {
        for (int i = 0; i < allowedResolutions.Count; ++i) {
            if (allowedResolutions[i].width == width) {
                if (allowedResolutions[i].height == height) {
                    currResolutionIndex = i;
                }
            }
        }
    }

    void SetResolution(Resolution resolution) {
        // Takes the fullscreen state from the toggle and saves it together with the resolution,
        // which is stored as JSON under "resolution".
        Screen.SetResolution(resolution.width, resolution.height, fullscreen.isOn);

        var resSerialized = JsonConvert.SerializeObject(resolution);
        PlayerPrefs.SetString("resolution", resSerialized);
        PlayerPrefs.SetInt("fullscreen", fullscreen.isOn ? 1 : 0);

        UpdateResolutionLabel(resolution);

        // The camera view is updated only when a CameraController exists, which lets this run from
        // the menu as well as in game.
        if (CameraController.DoesInstanceExist()) {
            CameraController.Instance.UpdateCameraView(resolution.width, resolution.height);
        }
    }

    /// <summary>
    /// Same as the overload above, except the caller passes the fullscreen state instead of it
    /// being read from the toggle.
    /// </summary>
    void SetResolution(Resolution resolution, bool fullscreenState) {
        Screen.SetResolution(resolution.width, resolution.height, fullscreenState);

        var resSerialized = JsonConvert.SerializeObject(resolution);
        PlayerPrefs.SetString("resolution", resSerialized);
        PlayerPrefs.SetInt("fullscreen", fullscreenState ? 1 : 0);

        UpdateResolutionLabel(resolution);

        if (CameraController.DoesInstanceExist()) {
            CameraController.Instance.UpdateCameraView(resolution.width, resolution.height);
        }
    }

    void SetSoundsVolume(float volumeValue) {
        AudioController.SetCategoryVolume("SFX", volumeValue);
        PlayerPrefs.SetFloat("sounds_volume", volumeValue);
    }

    void SetMusicVolume(float volumeValue) {
        AudioController.SetCategoryVolume("Music", volumeValue);
        PlayerPrefs.SetFloat("music_volume", volumeValue);
    }

    /// <summary>
    /// The resolution is taken from the index rather than the label. The language is taken from the
    /// label text, which the language arrows keep in sync with currLanguageIndex.
    /// </summary>
    public void ApplyChanges() {
        SetResolution(allowedResolutions[currResolutionIndex]);
        SetSoundsVolume(soundsVolume.value);
        SetMusicVolume(musicVolume.value);
        LocalizationManager.Instance.SetLocale(language.text);
        Close();
    }
}
