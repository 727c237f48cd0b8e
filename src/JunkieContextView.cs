/*
 * Context panel for a selected Junkie. CreateView caches the junkie, its data and Fighter, and
 * sets the name and avatar. While the view is active, Update refreshes health, patience and damage
 * every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class JunkieContextView : MonoBehaviour, IViewComposer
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
    private Slider healthBar;

    [SerializeField]
    private Image healthBarProgress;

    [SerializeField]
    private Text healthValue;

    [SerializeField]
    private Image patienceBacking;

    [SerializeField]
    private Slider patienceBar;

    [SerializeField]
    private Text patienceValue;

    [SerializeField]
    private Text damageLabel;

    private Junkie junkie;
    private JunkieData data;
    private Fighter fighter;

    public System.Type GetDataType()
    {
        return typeof(Junkie);
    }

    public void CreateView(object c)
    {
        view.SetActive(true);

        junkie = (c as Junkie);
        data = junkie.GetJunkieData();
        fighter = junkie.GetComponent<Fighter>();

        titleLabel.text = StoryGenerator.Instance.GetNameByID(data.nameID);
        avatarPlaceholder.sprite = CharacterAvatarsGenerator.Instance.GetSingleImageAvatar(data.characterSkin);
    }

    public void Hide()
    {
        view.SetActive(false);
    }

    private void Update()
    {
        if (view.activeSelf)
        {
            healthBar.value = fighter.Health / data.health.currentValue;
            healthBarProgress.color = UIManager.Instance.healthGradient.Evaluate(healthBar.value);
            healthValue.text = ((int)fighter.Health).ToString() + "/" + data.health.currentValue;

            // The patience span is maxTimeBetweenDoses plus maxWaitTime; the backing turns to the
            // danger colour once the wait time passes it.
            patienceBacking.color = (junkie.GetWaitTime() > data.maxTimeBetweenDoses + data.maxWaitTime) ? UIManager.Instance.dangerLevelBackingColor : UIManager.Instance.normalLevelBackingColor;
            // Remaining share of the span; for example, a wait of 30 out of 120 gives 0.75. The
            // Slider clamps the value to its range, and the text reads back the clamped value,
            // here "75/100".
            patienceBar.value = 1f - (junkie.GetWaitTime()) / (data.maxTimeBetweenDoses + data.maxWaitTime);
            patienceValue.text = (int)(100 * patienceBar.value) + "/100";

            damageLabel.text = string.Empty + data.damage.currentValue;
        }
    }
}
