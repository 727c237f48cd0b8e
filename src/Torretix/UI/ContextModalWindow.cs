/*
 * Popup window pinned to a world position. Show fills in the caption, the message and up to two
 * buttons, colours the header, makes the window the current selection and activates it. While
 * active, its anchors follow that point on screen each frame. A button press or any deselection
 * closes it, and deactivating the object lets OnDisable re-enable the parts Show hid.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Torretix.UI
{
	public class ContextModalWindow : MonoBehaviour, ISelectable
	{
		public enum InformationType
		{
			INFO,
			WARNING,
			ERROR
		}

		[SerializeField] private Image header;

		[SerializeField] private Text caption;
		[SerializeField] private Text message;

		[SerializeField] private Button firstButton;
		[SerializeField] private Button secondButton;
		[SerializeField] private Text firstButtonLabel;
		[SerializeField] private Text secondButtonLabel;

		[SerializeField] private Color32 infoColor;
		[SerializeField] private Color32 warningColor;
		[SerializeField] private Color32 errorColor;

		[SerializeField] private RectTransform rectTransform;

		/// <summary>
		/// Kept so that LateUpdate can recompute the screen point every frame.
		/// </summary>
		Vector3 cachedWorldPosition;

		/// <summary> Активация контекстного окна </summary>
		public void Show(string captionText, string messageText, InformationType infoType, Vector3 worldPosition,
						 Action firstButtonAction, string firstButtonLabelText, Action secondButtonAction = null, string secondButtonLabelText = null)
		{
			cachedWorldPosition = worldPosition;
			SetAllTextLabels(captionText, messageText);
			
			SetButton(firstButton, firstButtonAction, firstButtonLabel, firstButtonLabelText);
			SetButton(secondButton, secondButtonAction, secondButtonLabel, secondButtonLabelText);
			SetHeaderColor(infoType);
			
			// The old selection is reset before this window registers. The object is activated
			// last, so OnEnable subscribes Close only after the fields are set.
			SelectionManager.ResetCurrentSelection();
			SelectionManager.RegisterSelection(this);
			gameObject.SetActive(true);
		}

		public void Close()
		{
			gameObject.SetActive(false);
		}

		/// <summary> Установить позицию </summary>
		void SetPosition(Vector3 worldPosition)
		{
			// Viewport coordinates run from 0 to 1 across the screen. Rounding to two places snaps
			// the anchor to 1% steps, e.g. 0.4567 becomes 0.46.
			var targetPositionOnScreen = (Vector2) Camera.main.WorldToViewportPoint(worldPosition);
			targetPositionOnScreen.x = (float) Math.Round(targetPositionOnScreen.x, 2);
			targetPositionOnScreen.y = (float) Math.Round(targetPositionOnScreen.y, 2);
			// Both anchors are set to the same point, so the window sits at that point with its
			// laid-out offsets.
			rectTransform.anchorMin = targetPositionOnScreen;
			rectTransform.anchorMax = targetPositionOnScreen;
		}

		void LateUpdate()
		{
			// LateUpdate runs after all Updates, so the anchor uses camera moves made this frame.
			SetPosition(cachedWorldPosition);
		}

		#region ISelectable

		public bool TryRespond(ITouchable touchable)
		{
			return false;
		}

		public void OnDeselect()
		{
		}

		public void OnSelect()
		{
		}

		#endregion

		#region Monobehaviour

		void OnEnable()
		{
			// Any deselection closes the window while it is active. The handler is removed again
			// in OnDisable.
			SelectionManager.deselectedEvent += Close;
		}
	    
		void OnDisable()
		{
			// Show hides the caption, message and buttons when their text is empty or their action
			// is null. Re-enabling them here lets the next Show start fully visible.
			caption.gameObject.SetActive(true);
			message.gameObject.SetActive(true);
			firstButton.gameObject.SetActive(true);
			secondButton.gameObject.SetActive(true);
			SelectionManager.deselectedEvent -= Close;
		}

		#endregion
	        
		/// <summary> Установить заголовок и текст сообщения </summary>
		void SetAllTextLabels(string captionText, string messageText)
		{
			SetTextLabel(caption, captionText);
			SetTextLabel(message, messageText);
		}

		/// <summary> Установить текст в текстовом поле на экране </summary>
		void SetTextLabel(Text label, string text)
		{
			// Null or empty text hides the label and leaves its old text in place.
			if (string.IsNullOrEmpty(text))
			{
				label.gameObject.SetActive(false);
			}
			else
			{
				label.text = text;
			}
		}

		/// <summary> Установить кнопку на экране согласно переданному делегату</summary>
		void SetButton(Button button, Action buttonAction, Text buttonLabel, string buttonLabelText)
		{
			// A null action hides the button, and OnDisable turns it back on.
			if (buttonAction == null)
			{
				button.gameObject.SetActive(false);
			}
			else
			{
				// The buttons are reused across shows, so earlier listeners are removed; without
				// this, old actions would fire too.
				button.onClick.RemoveAllListeners();
				// Close is added before the action, so the window is already hidden when the
				// action runs.
				button.onClick.AddListener(delegate { this.Close(); });
				button.onClick.AddListener(delegate { buttonAction(); });
				buttonLabel.text = buttonLabelText;
			}
		}

		/// <summary> Установить цвет окна согласно переданному типу </summary>
		void SetHeaderColor(InformationType infoType)
		{
			// Any value outside the three cases leaves the header's previous colour.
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
