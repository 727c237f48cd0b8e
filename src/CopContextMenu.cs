/*
 * Context panel for a selected Cop. CreateView fills the name, health, damage and avatar once;
 * with no Update, the values don't change while the panel is shown.
 */
using UnityEngine;
using UnityEngine.UI;

public class CopContextMenu : MonoBehaviour, IViewComposer
{
    [SerializeField]
    private GameObject view;

    [SerializeField]
    private Image avatar;
    [SerializeField]
    private Text caption;
    [SerializeField]
    private Text health;
    [SerializeField]
    private Text damage;

    private CharacterData characterData;

    public System.Type GetDataType()
    {
        return typeof(Cop);
    }

    public void CreateView(object c)
    {
        characterData = (c as Cop).GetCharacterData();
        caption.text = StoryGenerator.Instance.GetNameByID(characterData.nameID);
        health.text = characterData.health.currentValue.ToString();
        damage.text = characterData.damage.currentValue.ToString();
        avatar.sprite = CharacterAvatarsGenerator.Instance.GetSingleImageAvatar(characterData.characterSkin);
        // Resizes the image to the sprite's own pixel size, since avatars may differ by skin.
        avatar.SetNativeSize();

        view.SetActive(true);
    }

    public void Hide()
    {
        view.SetActive(false);
    }
}
