using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// App-level actions of both scenes: scene changes, quitting, the feedback page and the pixel
/// scale.
/// </summary>
public class GameUtilities : SingletonMonoBehaviour<GameUtilities>
{
    /// <summary> Lower resolutions are not offered in the options. </summary>
    public const int minimalSupportedScreenHeight = 720;

    public const string mainMenuSceneName = "MainMenu";
    public const string gameSceneName = "Game";

    [SerializeField] private string feedbackFormUrl;

    /// <summary>
    /// The pixel scale chosen in the main menu takes effect once the game scene's camera exists.
    /// </summary>
    private void Start()
    {
        if (PlayerPrefs.HasKey("pixelScale"))
        {
            ApplyPixelScale(PlayerPrefs.GetInt("pixelScale"));
        }
    }

    /// <summary> Reloads the active scene; its saved objects start again from Init or Load. </summary>
    public void RestartCurrentLevel()
    {
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }

    public void LoadMainMenu()
    {
        SceneManager.LoadScene(mainMenuSceneName);
    }

    public void Exit()
    {
        Application.Quit();
    }

    public void OpenFeedbackForm()
    {
        Application.OpenURL(feedbackFormUrl);
    }

    /// <summary>
    /// Screen pixels per art pixel, kept in PlayerPrefs "pixelScale". It is the camera's zoom
    /// factor.
    /// </summary>
    public void SetPixelScale(int scale)
    {
        PlayerPrefs.SetInt("pixelScale", scale);
        ApplyPixelScale(scale);
    }

    private void ApplyPixelScale(int scale)
    {
        // The main menu has no camera controller.
        if (CameraController.DoesInstanceExist())
        {
            CameraController.Instance.SetZoomFactor(scale);
        }
    }
}
