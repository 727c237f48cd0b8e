/*
 * End-of-game panel that freezes time and lists crime counts from StatisticsTracker, each
 * multiplied by the sentence GameSettings assigns to that crime. The static instance is set in
 * Awake so other code can reach the panel, and Hide unfreezes time.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameOverScreen : MonoBehaviour {

    public static GameOverScreen instance;

    public GameObject view;

    public Text violationsLabel;

    public Text judgementLabel;

    public void Awake()
    {
        instance = this;
    }

    public void Show()
    {
        GameSettings settings = Settings.GetSettings<GameSettings>();

        view.SetActive(true);

        TimeManager.FreezeTime();

        // Each entry is a localized label, the occurrence count, " : ", then count times sentence,
        // for drug sales, land occupation and injured officials.
        violationsLabel.text = "drugs_sold".Localize() + StatisticsTracker.GetOccurancies(BasementEventType.DrugSell)
            + " : " + StatisticsTracker.GetOccurancies(BasementEventType.DrugSell) * settings.GetCrimeSentence(BasementEventType.DrugSell)
            + "land_occupation".Localize() + StatisticsTracker.GetOccurancies(BasementEventType.IllegalLandOccupation)
            + " : " + StatisticsTracker.GetOccurancies(BasementEventType.IllegalLandOccupation) * settings.GetCrimeSentence(BasementEventType.IllegalLandOccupation)
            + "officials_injured".Localize() + StatisticsTracker.GetOccurancies(BasementEventType.CopInjury)
            + " : " + StatisticsTracker.GetOccurancies(BasementEventType.CopInjury) * settings.GetCrimeSentence(BasementEventType.CopInjury);

        // The total is the three products summed and floored: 3 drug sales at 2.5 plus 1 injury at
        // 4 gives 11.5, shown as 11.
        int jailDays = (int)Mathf.Floor(StatisticsTracker.GetOccurancies(BasementEventType.DrugSell) * settings.GetCrimeSentence(BasementEventType.DrugSell)
            + StatisticsTracker.GetOccurancies(BasementEventType.IllegalLandOccupation) * settings.GetCrimeSentence(BasementEventType.IllegalLandOccupation)
            + StatisticsTracker.GetOccurancies(BasementEventType.CopInjury) * settings.GetCrimeSentence(BasementEventType.CopInjury));

        judgementLabel.text = jailDays + " " + "years".Localize();
    }

    public void Hide()
    {
        TimeManager.UnfreezeTime();
        view.SetActive(false);
    }

}
