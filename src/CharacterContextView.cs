/*
 * Context panel for a selected Employee. CreateView caches the employee, its data and Fighter, and
 * sets the parts that don't change: name, avatar and salary. While the view is active, Update
 * refreshes the health, stamina, productivity, damage and sellability readouts and level controls
 * every frame. Fire dismisses the employee and clears the selection if it still points to them.
 */
using UnityEngine;
using UnityEngine.UI;

public class CharacterContextView : MonoBehaviour, IViewComposer
{
    [SerializeField]
    private GameObject view;

    [SerializeField]
    private Text titleLabel;

    [SerializeField]
    private Image avatarPlaceholder;

    [SerializeField]
    private Image healthBacking;

    [SerializeField]
    private Slider healthExp;

    [SerializeField]
    private Slider healthBar;

    [SerializeField]
    private Image healthBarProgress;

    [SerializeField]
    private Text healthValue;

    [SerializeField]
    private LevelingViewControl healthLevelControl;

    [SerializeField]
    private Image staminaBacking;

    [SerializeField]
    private Slider staminaBar;

    [SerializeField]
    private Text staminaValue;

    [SerializeField]
    private Slider productivityExp;

    [SerializeField]
    private Text productivityLabel;

    [SerializeField]
    private LevelingViewControl productivityLevelControl;

    [SerializeField]
    private Slider damageExp;

    [SerializeField]
    private Text damageLabel;

    [SerializeField]
    private LevelingViewControl damageLevelControl;

    [SerializeField]
    private Slider sellExp;

    [SerializeField]
    private Text sellLabel;

    [SerializeField]
    private LevelingViewControl sellLevelControl;

    [SerializeField]
    private Text salaryLabel;

    [SerializeField]
    private Button fireButton;

    /// <summary>
    /// Set by CreateView; Update uses them only while the view is active, which CreateView turns
    /// on.
    /// </summary>
    private Employee employee;
    private EmployeeData data;
    private Fighter fighter;
    private CharacterAvatar ava;

    public System.Type GetDataType()
    {
        return typeof(Employee);
    }

    public void CreateView(object c)
    {
        view.SetActive(true);

        employee = (c as Employee);
        data = employee.GetEmployeeData();
        fighter = employee.GetComponent<Fighter>();

        titleLabel.text = StoryGenerator.Instance.GetNameByID(data.nameID);

        // Destroying the previous avatar keeps repeated selections from stacking avatars in the
        // placeholder.
        if (ava != null)
        {
            Destroy(ava.gameObject);
        }

        ava = UIHelper.SetupCharacterAvatar(data, avatarPlaceholder.transform, new Vector2(0, 0), avatarPlaceholder.rectTransform.sizeDelta.x);
        ava.GetComponent<Image>().enabled = false;

        salaryLabel.text = "$" + data.salary + "per_d".Localize();
    }

    public void Hide()
    {
        view.SetActive(false);
    }

    public void Fire()
    {
        EmployeeManager.FireEmployee(employee.GetEmployeeData());

        if (SelectionManager.GetCurrentSelection() == employee)
        {
            SelectionManager.ResetCurrentSelection();
        }
    }

    private void Update()
    {
        if (view.activeSelf)
        {
            // Firing is disabled while the employee's district is fighting.
            fireButton.interactable = !data.district.fightingManager.IsFighting();

            healthExp.value = employee.GetEmployeeData().health.levelProgress;
            // For example, 30 health of 120 gives 0.25, which sets the bar colour from the
            // gradient.
            healthBar.value = fighter.Health / data.health.currentValue;
            healthBarProgress.color = UIManager.Instance.healthGradient.Evaluate(healthBar.value);
            healthValue.text = ((int)fighter.Health).ToString() + "/" + data.health.currentValue;
            healthLevelControl.SetLevel(data.health.currentLevel);

            // Stamina is a 0 to 1 fraction; the backing turns to the danger colour below
            // lowStaminaLevel.
            staminaBacking.color = employee.GetEmployeeData().stamina < Settings.GetSettings<CharacterSettings>().lowStaminaLevel ? UIManager.Instance.dangerLevelBackingColor : UIManager.Instance.normalLevelBackingColor;
            staminaBar.value = employee.GetEmployeeData().stamina;
            // For example, 0.456 stamina shows as "45/100".
            staminaValue.text = (int)(100 * employee.GetEmployeeData().stamina) + "/100";

            // Each exp slider shows the stat's levelProgress; productivity and sellability come
            // from EmployeeData methods rather than raw stat values.
            productivityExp.value = employee.GetEmployeeData().productivity.levelProgress;
            productivityLabel.text = string.Empty + employee.GetEmployeeData().GetProductivity() + "per_d".Localize();
            productivityLevelControl.SetLevel(data.productivity.currentLevel);

            damageExp.value = employee.GetEmployeeData().damage.levelProgress;
            damageLabel.text = string.Empty + data.damage.currentValue;
            damageLevelControl.SetLevel(data.damage.currentLevel);


            sellExp.value = employee.GetEmployeeData().sellability.levelProgress;
            sellLabel.text = string.Empty + employee.GetEmployeeData().GetSellability() + "per_d".Localize();
            sellLevelControl.SetLevel(data.sellability.currentLevel);
        }
    }
}
