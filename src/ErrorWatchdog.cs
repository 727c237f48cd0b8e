/*
 * Shows a single error dialog when the exception handler reports an error, offering a level
 * restart or continuing with the handler disabled.
 */
using Torretix.UI;
using UnityEngine;

public class ErrorWatchdog : MonoBehaviour {

        [SerializeField]
        private string errorText = "Something went wrong (bugs), please press button to restart or continue at your own risk.";

        private void Start () {
            ExceptionHandler.Init ();
            ExceptionHandler.OnError += ErrorCatched;
        }

        private void ErrorCatched () {
            // Unsubscribing first keeps later errors from opening more dialogs.
            ExceptionHandler.OnError -= ErrorCatched;
        
            UIManager.Instance.GetWindow<ModalWindow>().Show("Error", errorText, ModalWindow.InformationType.ERROR, GameUtilities.Instance.RestartCurrentLevel, "Restart", OnContinueClicked, "Continue");
        }

        public void OnContinueClicked () {
            ExceptionHandler.Disable();
        }
}
