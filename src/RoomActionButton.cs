/*
 * Single floating action button placed at a world position for the current selection. SetButton
 * opens it through the animator and binds one action; a click or any deselection reported by
 * SelectionManager closes it again.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using JetBrains.Annotations;

public class RoomActionButton : MonoBehaviour
{
    public static RoomActionButton Instance;

    private Button actionButton;

    private Text buttonLabel;

    private Animator animator;

    private CanvasGroup canvasGroup;

    [UsedImplicitly]
    private void Awake()
    {
        // The static Instance is set on wake, so the last button to wake is the one callers reach.
        Instance = this;
        actionButton = GetComponent<Button>();
        buttonLabel = GetComponentInChildren<Text>();

        animator = GetComponent<Animator>();
        canvasGroup = GetComponent<CanvasGroup>();
    }

    [UsedImplicitly]
    private void OnEnable()
    {
        SelectionManager.deselectedEvent += Close;
    }

    [UsedImplicitly]
    private void OnDisable()
    {
        SelectionManager.deselectedEvent -= Close;
    }

    public void SetButton(Action buttonAction, string buttonLabelText, Vector3 worldPosition)
    {
        animator.SetBool("IsOpen", true);
        actionButton.interactable = true;
        canvasGroup.blocksRaycasts = true;

        // Clearing first keeps actions from earlier selections from firing; on click the selection
        // is reset and the button closed before the bound action runs.
        actionButton.onClick.RemoveAllListeners();
        actionButton.onClick.AddListener(() => { SelectionManager.ResetCurrentSelection(); Close(); });
        actionButton.onClick.AddListener(() => { buttonAction(); });

        buttonLabel.text = buttonLabelText;

        SetPosition(worldPosition);
    }

    private void SetPosition(Vector3 worldPosition)
    {
        transform.position = worldPosition;
    }

    private void Close()
    {
        animator.SetBool("IsOpen", false);
        actionButton.interactable = false;
        canvasGroup.blocksRaycasts = false;

    }
}
