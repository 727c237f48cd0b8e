/*
 * Row for one employee in the staff management window. Setup takes the EmployeeData and looks up
 * its live Character in the district, using the Fighter for current health and the Employee for
 * stamina. It then fills the name, health, stats, salary, district and status labels, builds an
 * avatar, and wires the select button to select the employee and close the window. It also maps
 * sort tags to the background image behind each column, so Highlight can tint the column that
 * matches the active sort.
 */
using System.Collections.Generic;
using DG.Tweening;
using Torretix.UI;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class StaffMangementInfoItem : MonoBehaviour, IUIContainerItem
{
	[SerializeField] private GameObject charAvatar;
	[SerializeField] private Vector2    avatarOffset;

	[SerializeField] private Text   charName;
	[SerializeField] private Text   charHP;
	[SerializeField] private Slider charHPBar;
	[SerializeField] private Image  charHPBarFill;
	
	[SerializeField] private Text charDmg;
	[SerializeField] private Text charProd;
	[SerializeField] private Text charSellrate;
	[SerializeField] private Text charCost;
	
	[SerializeField] private Text charDistrict;
	[SerializeField] private Text charStatus;
	
	[SerializeField] private Button selectButton;
	[SerializeField] private Image  mood;

	[SerializeField] private Color selectedColor;

	private Dictionary<string, Image> highlightImages;

	public void Setup(object itemData, IUIContainer container)
	{
		EmployeeData data = itemData as EmployeeData;
		// The character must exist in its district's character manager, because its components
		// supply health and stamina.
		Character      character = data.district.characterManager.GetCharacter(data);
		Fighter        fighter = character.GetComponent<Fighter>();
		Employee       emp = character.GetComponent<Employee>();

		charName.text = StoryGenerator.Instance.GetNameByID(data.nameID);
		// Current health is cast to int for the label, while the maximum is printed as it is.
		charHP.text     = (int)fighter.Health + " / " + data.health.currentValue;
		// The bar value is current over maximum health: 30 of 40 gives 0.75, and that same value
		// picks the colour from the health gradient.
		charHPBar.value = fighter.Health / data.health.currentValue;
		charHPBarFill.color = UIManager.Instance.healthGradient.Evaluate(charHPBar.value);

		charStatus.text = data.tempStatus;
		
		charDmg.text        = data.damage.currentValue.ToString("0.0");
		charProd.text       = data.productivity.currentValue.ToString("0.0") + "per_d".Localize();
		charSellrate.text   = data.sellability.currentValue + "per_d".Localize();
		charCost.text       = data.salary + "per_d".Localize();
		
		charDistrict.text   = data.district.name;

		// The avatar is built under charAvatar with the stored offset and a size argument of 40.
		CharacterAvatar av = UIHelper.SetupCharacterAvatar(data, charAvatar.transform, avatarOffset, 40f);
		av.GetComponent<Image>().enabled=false;

		// The mood icon is shown only while the employee reports low stamina.
		mood.gameObject.SetActive(emp.IsLowStamina());
		
		SetupButton(selectButton, () => { EmployeeManager.SelectEmployee(data); UIManager.Instance.GetWindow<StaffManagementWindow>().Close(); });
		
		highlightImages = new Dictionary<string, Image>
		{
			{ "class", charAvatar.GetComponent<Image>() }, 
			{ "name", charName.transform.parent.GetComponent<Image>() }, 
			{ "hp", charHP.transform.parent.GetComponent<Image>() }, 
			{ "dmg", charDmg.transform.parent.GetComponent<Image>() }, 
			{ "prod", charProd.transform.parent.GetComponent<Image>() }, 
			{ "sell", charSellrate.transform.parent.GetComponent<Image>() }, 
			{ "salary",charCost.transform.parent.GetComponent<Image>() }, 
			{ "distr", charDistrict.transform.parent.GetComponent<Image>() }, 
			{ "status", charStatus.transform.parent.GetComponent<Image>() }
		};
	}

	private void SetupButton(Button button, UnityAction onClickAction)
	{
		// Listeners are cleared first, so a row that is set up again does not keep the click
		// handler of a previous employee.
		button.onClick.RemoveAllListeners();
		button.onClick.AddListener(onClickAction);
	}
	
	public void UpdateState()
	{
		
	}

	public void Highlight(string sortTag)
	{
		// The tag must be one of the keys built in Setup, such as "salary" or "distr"; any other
		// tag throws KeyNotFoundException.
		highlightImages[sortTag].color = selectedColor;
	}

	public GameObject GetGameObject()
	{
		return gameObject;
	}
	
}
