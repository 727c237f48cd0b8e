using DG.Tweening;
using Torretix.UI;
using UnityEngine;

/// <summary>
/// Handles pausing and resuming through the Escape key and the menu buttons. A local paused flag
/// and the UI manager's window state decide whether Escape opens or closes the pause window.
/// </summary>
public class PauseWindowController : MonoBehaviour {
    private bool paused;

    public void Continue() {
        UIManager.Instance.CloseActiveWindow();
        paused = false;
    }

    public void Pause() {
        UIManager.Instance.ToggleWindow<PauseWindow>();
        paused = true;
    }

    public void Quit() {
        UIManager
            .Instance
            .GetWindow<ModalWindow>()
            .Show(
                "give_feedback".Localize(),
                null,
                ModalWindow.InformationType.INFO,
                GameUtilities.Instance.OpenFeedbackForm,
                "sure".Localize(),
                GameUtilities.Instance.Exit,
                "quit".Localize());
    }

    public void MainMenu() {
        GameUtilities.Instance.LoadMainMenu();
        UIManager.Instance.CloseActiveWindow();
    }

    private void Update() {
        if (Input.GetKeyDown(KeyCode.Escape)) {
            TogglePause();
        }
    }

    public void TogglePause() {
        // Escape closes the pause window only when it is open and was opened here. A new pause
        // opens only when no window is open, so Escape does nothing while another window is
        // showing.
        if (paused && UIManager.Instance.IsWindowOpen(UIManager.Instance.GetWindow<PauseWindow>())) {
            Continue();
        } else if (!UIManager.Instance.IsAnyWindowOpen()) {
            Pause();
        }
    }
}
