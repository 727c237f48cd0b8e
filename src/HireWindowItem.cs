/*
 * A hire-list row for an EmployeeData candidate, showing avatar, name, bio, stats, salary and hire
 * price. Setup fills the labels, takes the money and slot labels from HireWindow, and wires the
 * hire button to OnClick. OnClick either shows why hiring fails or charges the price and passes
 * the candidate to HireWindow.Hire.
 */
using DG.Tweening;
using Torretix.UI;
using UnityEngine;
using UnityEngine.UI;

public class HireWindowItem : MonoBehaviour, IUIContainerItem
{
	[SerializeField] private Text employeeName;

	[SerializeField] private Text health;

	[SerializeField] private Text damage;

	[SerializeField] private Text productivity;

	[SerializeField] private Text salary;

	[SerializeField] private Text bio;

	[SerializeField] private Text hirePrice;

    [SerializeField] private Text sellability;

    [SerializeField] private Button hireButton;

	[SerializeField] private Transform avatarPosition;

	[SerializeField] private Vector2 avatarOffset;

	public Transform moneyLabel;

	public Transform slotsLabel;

	private EmployeeData data;

	public void Setup(object obj, IUIContainer container)
	{
        data = obj as EmployeeData;
        moneyLabel = UIManager.Instance.GetWindow<HireWindow>().moneyMenuLabel;
        slotsLabel = UIManager.Instance.GetWindow<HireWindow>().slotsMenuLabel;

		UIHelper.SetupCharacterAvatar(data, avatarPosition, avatarOffset, 40f);
		
		employeeName.text = StoryGenerator.Instance.GetNameByID(data.nameID);

		bio.text = StoryGenerator.Instance.GetBioByID(data.biographyID) + " " + data.mainCharacteristicStringId.Localize();
        health.text = data.health.currentValue.ToString();
        damage.text = data.damage.currentValue.ToString();

        productivity.text = " " + data.productivity.currentValue;
        salary.text = "$" + data.salary + "per_d".Localize();
        sellability.text = " "+ data.sellability.currentValue;

        hirePrice.text = "$" + data.hireValue;

        hireButton.onClick.AddListener((() =>
		{
			OnClick();
		}));
        UpdateState();
    }

	public void UpdateState()
    {
	}

	private bool CanHire()
	{
        // Hiring is allowed with enough money and either a Basement selected or a free employee
        // slot.
        return Profile.Instance.CanProcessTransaction(-data.hireValue) && (SelectionManager.GetCurrentSelection() is Basement || EmployeeManager.GetAvailableSlots() > 0);
    }

	public GameObject GetGameObject()
    {
		return gameObject;
    }

	private void OnClick()
	{
        if (!CanHire())
        {
            // New DOTween tweens then ignore Time.timeScale, so the feedback still plays when the
            // game is slowed or paused.
            DOTween.defaultTimeScaleIndependent = true;
            // Ids 1416 and 1417 stop a second punch from starting while one is still running on
            // the same label.
            if (!Profile.Instance.CanProcessTransaction(-data.hireValue) && !DOTween.IsTweening(1416))
            {
                moneyLabel.DOPunchScale(Vector3.one * 0.1f, 0.5f).SetId(1416);
            }
            if (EmployeeManager.GetAvailableSlots() <= 0 && !DOTween.IsTweening(1417))
            {
                slotsLabel.DOPunchScale(Vector3.one * 0.1f, 0.5f).SetId(1417);
            }
            AudioController.Play("Selection negative");
        }
        else if (EmployeeManager.GetAvailableSlots() > 0 && Profile.Instance.TryProcessTransaction(-data.hireValue, false))
        {
            // The slot is checked before the money is taken, so with no free slot nothing is
            // charged.
            UIManager.Instance.GetWindow<HireWindow>().Hire(data);
        } else
        {
            // Reached when CanHire passes because a Basement is selected but no slot is free, or
            // when the charge fails. Example: with a Basement selected, 0 free slots and enough
            // money, this sound plays and nothing is charged.
            AudioController.Play("Selection negative");
        }
    }
}
