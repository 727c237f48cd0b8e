/*
 * One employee row in the attack window: it adds a salary column to the base row and reports each
 * selection change to the AttackWindow.
 */
using System.Collections.Generic;

using Torretix.UI;

using UnityEngine;
using UnityEngine.UI;

public class AttackWindowItem : BaseCharactersTransitionWindowItem
{
    [SerializeField]
    private Text charSalary;

    public override void Setup(object itemData, IUIContainer container)
    {
        base.Setup(itemData, container);

        // Keys mirror the AttackWindow sorting tags; each image is the background behind its
        // column's label, or the avatar holder for "class".
        highlightImages = new Dictionary<string, Image>
        {
            { "class", charAvatarPos.GetComponent<Image>() },
            { "name", charName.transform.parent.GetComponent<Image>() },
            { "hp", charHP.transform.parent.GetComponent<Image>() },
            { "dmg", charDmg.transform.parent.GetComponent<Image>() },
            { "salary", charSalary.transform.parent.GetComponent<Image>() },
            { "distr", charDistrict.transform.parent.GetComponent<Image>() },
            { "status", charStatus.transform.parent.GetComponent<Image>() },
        };
    }

    public override void Select()
    {
        // Checked before base.Select flips the flag, so a selected row is removed from the
        // window's list and an unselected one is added.
        if (selected)
        {
            UIManager.Instance.GetWindow<AttackWindow>().RemoveOffender(data);
        }
        else
        {
            UIManager.Instance.GetWindow<AttackWindow>().AddOffender(data);
        }

        base.Select();
    }

    public override void UpdateState()
    {
        // Set before base.UpdateState, which may call Select for rows whose tempSelection is set.
        charSalary.text = data.salary + "per_d".Localize();
        base.UpdateState();
    }
}
