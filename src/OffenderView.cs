/*
 * List item that shows a CharacterData's name; Setup stores the data and then calls UpdateState,
 * which needs it.
 */
using Torretix.UI;

using UnityEngine;
using UnityEngine.UI;

public class OffenderView : MonoBehaviour, IUIContainerItem
{
    [SerializeField]
    private Text nameLabel;

    private CharacterData data;

    public void Setup(object itemData, IUIContainer container)
    {
        data = itemData as CharacterData;
        UpdateState();
    }

    public void UpdateState()
    {
        nameLabel.text = StoryGenerator.Instance.GetNameByID(data.nameID);
    }

    public GameObject GetGameObject()
    {
        return this.gameObject;
    }
}
