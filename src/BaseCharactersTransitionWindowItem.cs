/*
 * One employee row in a character transition window. Setup resolves the scene Employee and calls
 * UpdateState, which fills the name, health, district, status, damage and avatar. Select toggles
 * the check mark and the data's tempSelection flag. Subclasses fill highlightImages and may
 * override Select to report to their window.
 */
using System.Collections.Generic;

using Torretix.UI;
using UnityEngine;
using UnityEngine.UI;

public class BaseCharactersTransitionWindowItem : MonoBehaviour, IUIContainerItem
{
    public Color selectedColor;

    [SerializeField]
    protected Transform charAvatarPos;
    [SerializeField]
    protected Text charName;
    [SerializeField]
    protected Text charHP;
    [SerializeField]
    protected Text charDistrict;
    [SerializeField]
    protected Text charDmg;
    [SerializeField]
    protected Text charStatus;

    [SerializeField]
    private Text originLabel;
    [SerializeField]
    private Image buttonImage;
    [SerializeField]
    private Slider charHPBar;
    [SerializeField]
    private Image charHPBarFill;
    [SerializeField]
    protected Image check;

    /// <summary>
    /// Local toggle state; data.tempSelection carries the choice across rows being rebuilt.
    /// </summary>
    protected bool selected;
    protected EmployeeData data;
    protected Employee employee;
    protected Dictionary<string, Image> highlightImages;

    public bool IsSelected { get { return selected; } }
    /// <summary>
    /// Read live from the Employee component on each access.
    /// </summary>
    public CharacterStatus CharacterStatus { get { return CharacterHelper.GetCharacterStatus(employee); } }

    public virtual void Setup(object itemData, IUIContainer container)
    {
        data = itemData as EmployeeData;
        // The employee must have a scene character in its district; the windows list only such
        // employees.
        employee = data.district.characterManager.GetCharacter(data).GetComponent<Employee>();
        UpdateState();
    }

    public virtual void UpdateState()
    {
        var offender = data.district.characterManager.GetCharacter(data);
        var fighter = offender.GetComponent<Fighter>();

        charName.text = StoryGenerator.Instance.GetNameByID(data.nameID);
        charHP.text = ((int)fighter.Health).ToString() + " / " + data.health.currentValue;

        originLabel.text = "location".Localize() + ":\n" + data.district.name;
        // Current over maximum health; for example, 45 of 60 gives 0.75, which also picks the bar
        // colour from the gradient.
        this.charHPBar.value = data.district.characterManager.GetCharacter(data).GetComponent<Fighter>().Health / data.health.currentValue;
        charHPBarFill.color = UIManager.Instance.healthGradient.Evaluate(charHPBar.value);
        this.charDistrict.text = data.district.name;
        this.charStatus.text = "status".Localize() + ":\n" + data.tempStatus;

        charDmg.text = data.damage.currentValue.ToString();

        var avatar = UIHelper.SetupCharacterAvatar(data, charAvatarPos, Vector2.zero, 40f);
        avatar.GetComponent<Image>().enabled = false;

        // Restores a choice that was made before the rows were rebuilt; Select is virtual, so
        // subclass overrides run too.
        if (data.tempSelection)
        {
            Select();
        }
    }

    /// <summary>
    /// sortTag must be one of the keys in highlightImages.
    /// </summary>
    public void Highlight(string sortTag)
    {
        // Throws KeyNotFoundException for a tag with no image, and a NullReferenceException if no
        // subclass filled the dictionary.
        Image img = highlightImages[sortTag];
        img.color = selectedColor;

    }

    public virtual void Select()
    {
        // For example, an unselected row plays "Open", shows the check, sets tempSelection to
        // true, and then selected becomes true.
        if (selected)
        {
            AudioController.Play("Close");
            check.gameObject.SetActive(false);
            data.tempSelection = false;
        }
        else
        {
            AudioController.Play("Open");
            check.gameObject.SetActive(true);
            data.tempSelection = true;
        }

        selected = !selected;
    }

    public GameObject GetGameObject()
    {
        return this.gameObject;
    }
}
