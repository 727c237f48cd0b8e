/*
 * Reusable dialog with a caption, a message and up to two buttons, tinted by severity. Show fills
 * the labels, hides any label with empty text and any button with no action, colours the header,
 * then opens itself through UIManager. OnDisable reactivates all four elements, so each Show
 * starts from a fully visible layout.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

namespace Torretix.UI
{
    public class ModalWindow : BlockInteractionWindow
    {
        public enum InformationType
        {
            INFO,
            WARNING,
            ERROR
        }

        [SerializeField]
        private Image header;
        [SerializeField]
        private Text caption;
        [SerializeField]
        private Text message;

        [SerializeField]
        private Button firstButton;
        [SerializeField]
        private Button secondButton;

        [SerializeField]
        private Text firstButtonLabel;
        [SerializeField]
        private Text secondButtonLabel;

        [SerializeField]
        private Color32 infoColor;
        [SerializeField]
        private Color32 warningColor;
        [SerializeField]
        private Color32 errorColor;

        public void Show(string captionText, string messageText, InformationType infoType,
            Action firstButtonAction, string firstButtonLabelText, Action secondButtonAction = null, string secondButtonLabelText = null)
        {
            SetAllTextLabels(captionText, messageText);
            SetButton(firstButton, firstButtonAction, firstButtonLabel, firstButtonLabelText);
            // The second action defaults to null, so a single-button dialog just omits it and the
            // second button is hidden.
            SetButton(secondButton, secondButtonAction, secondButtonLabel, secondButtonLabelText);
            SetHeaderColor(infoType);

            UIManager.Instance.OpenWindow(this);
        }

        private void OnDisable()
        {
            caption.gameObject.SetActive(true);
            message.gameObject.SetActive(true);
            firstButton.gameObject.SetActive(true);
            secondButton.gameObject.SetActive(true);
        }

        private void SetAllTextLabels(string captionText, string messageText)
        {
            SetTextLabel(caption, captionText);
            SetTextLabel(message, messageText);
        }

        private void SetTextLabel(Text label, string text)
        {
            // Null or empty text hides the label rather than clearing it, leaving its previous
            // text in place.
            if(string.IsNullOrEmpty(text))
            {
                label.gameObject.SetActive(false);
                return;
            }
            label.text = text;
        }

        private void SetButton(Button button, Action buttonAction, Text buttonLabel, string buttonLabelText)
        {
            if (buttonAction == null)
            {
                button.gameObject.SetActive(false);
            }
            else
            {
                // Old listeners are removed because the same buttons are reused for every dialog.
                button.onClick.RemoveAllListeners();
                // Close is added first, so the window is marked closed before the caller's action
                // runs.
                button.onClick.AddListener(() => { Close(); });
                button.onClick.AddListener(() => { buttonAction(); });
                buttonLabel.text = buttonLabelText;
            }
        }

        private void SetHeaderColor(InformationType infoType)
        {
            // An unlisted value leaves the header colour unchanged.
            switch (infoType)
            {
                case InformationType.INFO:
                    header.color = infoColor;
                    break;
                case InformationType.WARNING:
                    header.color = warningColor;
                    break;
                case InformationType.ERROR:
                    header.color = errorColor;
                    break;
            }
        }
    }
}
