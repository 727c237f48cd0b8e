/*
 * Modal dialog for an encounter with a troup in a district, offering to pay its bribe or fight it.
 * Setup must run before OnBribe or OnFight, which use the stored troup and district. Open freezes
 * game time and Close unfreezes it.
 */
using System.Collections.Generic;
using Torretix.UI;
using UnityEngine;
using UnityEngine.UI;

public class BasementEncounterDialogWindow : BlockInteractionWindow
{
    private Troup troup;
    private District district;

    [SerializeField]
    private Text bribeLabel;

    [SerializeField]
    private GameObject view;

    [SerializeField]
    private Button bribeButton;

    public void Setup(Troup t, District d)
    {
        district = d;
        troup = t;
        bribeLabel.text = "$" + troup.bribeAmount;

        // The bribe is passed as a negative amount, i.e. a spend; the button is disabled when the
        // profile cannot cover it.
        bribeButton.interactable = Profile.Instance.CanProcessTransaction(-troup.bribeAmount);
    }

    public override void Open()
    {
        base.Open();
        TimeManager.FreezeTime();
        view.SetActive(true);
    }

    public override void Close()
    {
        TimeManager.UnfreezeTime();
        view.SetActive(false);
        base.Close();
    }

    public void OnBribe()
    {
        // If the payment fails the dialog stays open; on success it closes and the district's
        // alarm is cleared.
        if (Profile.Instance.TryProcessTransaction(-troup.bribeAmount, false))
        {
            Close();
            NavigationBar.Instance.SetAlarm(district.cityIndex, false);
        }
    }

    public void OnFight()
    {
        CharacterSettings settings = Settings.GetSettings<CharacterSettings>();
        List<CharacterData> cd = new List<CharacterData>();
        // Each troup entry names a character config; a randomized clone of each entry joins the
        // opposing side.
        foreach (string charName in troup.characters)
        {
            cd.Add(settings.GetCharData(charName).CloneRandomized());
        }

        // The fight starts before Close, which unfreezes time.
        district.fightingManager.StartFight(cd);
        Close();
    }
}
