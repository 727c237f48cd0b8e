/*
 * Shows the end-of-game summary: Show pauses time, multiplies the count of each of three event
 * kinds by its sentence from GameSettings, and writes the per-kind breakdown and the floored total
 * in years. Hide resumes time and closes the panel, so the calls pair up.
 */
using UnityEngine;
using UnityEngine.UI;
public class GameWinScreen : MonoBehaviour {
    public static GameWinScreen instance;
    public GameObject view;
    public Text violationsLabel;
    public Text judgementLabel;

    public void Awake()
    {
        // Each Awake overwrites the static reference, so the last one awakened wins.
        instance = this;
    }
    public void Show() {
        GameSettings settings = Settings.GetSettings<GameSettings>();
        view.SetActive(true);
        TimeManager.FreezeTime();
        violationsLabel.text = "drugs_sold".Localize() + StatisticsTracker.GetOccurancies(BasementEventType.DrugSell) 
            + " : " + StatisticsTracker.GetOccurancies(BasementEventType.DrugSell) * settings.GetCrimeSentence(BasementEventType.DrugSell) + "land_occupation".Localize()
            + StatisticsTracker.GetOccurancies(BasementEventType.IllegalLandOccupation) + " : " + StatisticsTracker.GetOccurancies(BasementEventType.IllegalLandOccupation) * settings.GetCrimeSentence(BasementEventType.IllegalLandOccupation)
            + "officials_injured".Localize() +  StatisticsTracker.GetOccurancies(BasementEventType.CopInjury) 
            + " : " + StatisticsTracker.GetOccurancies(BasementEventType.CopInjury) * settings.GetCrimeSentence(BasementEventType.CopInjury);
        // For example, 3 drug sales at 2 years plus 1 injury at 5 gives 11; any fractional part of
        // the sum is dropped.
        int total = Mathf.FloorToInt(StatisticsTracker.GetOccurancies(BasementEventType.DrugSell) * settings.GetCrimeSentence(BasementEventType.DrugSell) + 
             StatisticsTracker.GetOccurancies(BasementEventType.IllegalLandOccupation) * settings.GetCrimeSentence(BasementEventType.IllegalLandOccupation) + 
             StatisticsTracker.GetOccurancies(BasementEventType.CopInjury) * settings.GetCrimeSentence(BasementEventType.CopInjury));
        judgementLabel.text = total + " " + "years".Localize();
    }
    public void Hide()
    {
        TimeManager.UnfreezeTime();
        view.SetActive(false);
    }

}
