/*
 * Keeps the player's money and daily income, stores them as indented JSON in PlayerPrefs under the
 * key from GetStringHash, and shows both in the UI every frame. Callers change money through
 * TryProcessTransaction, which checks limits, plays a sound, records the amount and adds it to the
 * running income. A daily time event moves the running income into prevIncome, which is the figure
 * displayed.
 */
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.UI;

public class Profile : PersistantBehaviour
{
    private const int MAX_MONEY = 1000000000;

    /// <summary>
    /// Set in Awake, so the most recently awakened Profile wins.
    /// </summary>
    public static Profile Instance;

    private int prevIncome = 0;
    private int currentIncome = 0;

    private ProfileData profileData;

    [SerializeField]
    private Text moneyView = default;
    [SerializeField]
    private Text dailyIncomeView = default;
    [SerializeField]
    private Image moneyBacking = default;
    [SerializeField]
    private Image incomeBacking = default;


    protected override void Awake()
    {
        base.Awake();

        Instance = this;
    }

    protected override void Started()
    {
        TimeManager.RegisterDateTimeEvent(new DateTimeEvent(System.TimeSpan.FromDays(1), UpdateDailyIncome, true));
    }

    private void UpdateDailyIncome()
    {
        // The day's net total becomes the displayed income, and counting starts again from zero.
        prevIncome = currentIncome;
        currentIncome = 0;
    }

    protected override void Init()
    {
        profileData = new ProfileData();
        profileData.money = Settings.GetSettings<GameSettings>().initialMoney;
    }
    protected override void Load()
    {
        profileData = JsonConvert.DeserializeObject<ProfileData>(PlayerPrefs.GetString(GetStringHash()));
    }
    public override void Save()
    {
        PlayerPrefs.SetString(GetStringHash(), JsonConvert.SerializeObject(profileData, Formatting.Indented));
    }

    private void Update()
    {
        moneyView.text = "money".Localize() + ": $" + profileData.money.ToString("0.");
        // The backing turns translucent red when money is negative and gold otherwise.
        moneyBacking.color = profileData.money < 0 ? new Color(0.8f, 0, 0.14f, 0.5f) : new Color(1, 0.8f, 0.28f, 0.5f);
        incomeBacking.color = prevIncome < 0 ? new Color(0.8f, 0, 0.14f, 0.5f) : new Color(1, 0.8f, 0.28f, 0.5f);
        dailyIncomeView.text = "income".Localize() + ": $" + prevIncome.ToString("0.");
    }

    public bool TryProcessTransaction(int amount, bool canGoBelowZero = false)
    {
        // canGoBelowZero skips both checks, including the upper limit.
        if (CanProcessTransaction(amount) || canGoBelowZero)
        {
            if (amount > 0)
            {
                AudioController.Play("Cash in");
            }
            else
            {
                AudioController.Play("Cash out");
            }
            // Only the latest amount is kept, so RevertTransaction can undo one step.
            profileData.lastTransactionAmount = amount;
            profileData.money += amount;
            currentIncome+= amount;

            return true;
        }
        else
        {
            return false;
        }
    }

    public bool CanProcessTransaction(int amount)
    {
        // Example: with money 50 and amount -60 the sum is -10, so this returns false. An amount
        // of 0 takes the second test.
        if (amount > 0 ? profileData.money + amount < MAX_MONEY : profileData.money + amount >= 0)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    public void RevertTransaction()
    {
        // Each call subtracts the stored amount again.
        profileData.money -= profileData.lastTransactionAmount;
        currentIncome -= profileData.lastTransactionAmount;
    }
}
