/*
 * Row for one character in the move window, adding productivity and sell-rate columns to the base
 * row. Setup maps each sort tag to the background image behind its column for highlighting, using
 * the same tags as the window's sorting tables. Select adds the character to the window's list or
 * removes it from that list before the base Select runs.
 */
using System.Collections.Generic;
using Torretix.UI;
using UnityEngine;
using UnityEngine.UI;

public class MoveCharactersWindowItem : BaseCharactersTransitionWindowItem
{
	[SerializeField] private Text charProd;
	[SerializeField] private Text charSellrate;
	
	public override void Setup(object itemData, IUIContainer container)
	{
		base.Setup(itemData, container);
		
		highlightImages = new Dictionary<string, Image>
		{
			{ "class", charAvatarPos.GetComponent<Image>() }, 
			{ "name", charName.transform.parent.GetComponent<Image>() }, 
			{ "hp", charHP.transform.parent.GetComponent<Image>() }, 
			{ "dmg", charDmg.transform.parent.GetComponent<Image>() }, 
			{ "prod", charProd.transform.parent.GetComponent<Image>() }, 
			{ "sell", charSellrate.transform.parent.GetComponent<Image>() }, 
			{ "distr", charDistrict.transform.parent.GetComponent<Image>() }, 
			{ "status", charStatus.transform.parent.GetComponent<Image>() }
		};
	}

	public override void Select()
	{
		// selected is read before base.Select runs, so a row that is already selected is taken out
		// of the window's list.
		if (selected)
			UIManager.Instance.GetWindow<MoveCharactersWindow>().RemoveOffender(data);
		else
			UIManager.Instance.GetWindow<MoveCharactersWindow>().AddOffender(data);
		
		base.Select();
	}

	public override void UpdateState()
	{
		// Both values get the localized per-day suffix, e.g. 5 becomes 5 followed by that suffix.
		charProd.text     = data.productivity.currentValue + "per_d".Localize();
		charSellrate.text = data.sellability.currentValue + "per_d".Localize();
		base.UpdateState();
	}
}
