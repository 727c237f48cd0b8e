/*
 * Context panel for a selected EmptyRoomCell that shows the cell's sprite; Hide only deactivates
 * the view.
 */
using UnityEngine;
using UnityEngine.UI;

public class EmptyRoomCellContextMenu : MonoBehaviour, IViewComposer
{
    [SerializeField]
    private GameObject view;

    [SerializeField]
    private Image roomView;

    public System.Type GetDataType()
    {
        return typeof(EmptyRoomCell);
    }

    public void CreateView(object c)
    {
        EmptyRoomCell emptyCell = c as EmptyRoomCell;

        view.SetActive(true);
        roomView.sprite = emptyCell.GetSprite();
    }

    public void Hide()
    {
        view.SetActive(false);
    }
}
