/*
 * Shows a timed alert about a basement encounter in a district. Clicking it, or letting the timer
 * run out, moves the camera to the district and then opens the encounter dialog for the stored
 * troop and district. On timeout, camera interaction is blocked during the move and allowed again
 * once the dialog is opened.
 */
using Torretix.UI;

public class BasementEncounterNotification : TimerInteractiveNotification
{
   private readonly Troup troup;
   private readonly District district;
   private bool            dialogCalled;
   
   public BasementEncounterNotification(District targetDistrict, Troup newTroup, float time) : 
      base("alarm", "basement_encounter_notification".Localize(), time, NotificationStyle.Alert)
   {
      troup    = newTroup;
      district = targetDistrict;
   }

   public override void OnInteraction()
   {
      base.OnInteraction();
      CameraController.Instance.MoveToDistrict(district.cityIndex, OpenEncounterDialog, false);
   }

   private void OpenEncounterDialog()
   {
      // Both the click path and the timeout path can reach this camera callback, so the flag keeps
      // the dialog from opening twice.
      if (!dialogCalled)
      {
         dialogCalled = true;
         Close();
         UIManager.Instance.ToggleWindow<BasementEncounterDialogWindow>().Setup(troup, district);
      }
   }
   
   public override void OnTimeout()
   {
      base.OnTimeout();
      CameraController.Instance.BlockInteraction(true);
      CameraController.Instance.MoveToDistrict(district.cityIndex, () =>
      {
         OpenEncounterDialog();
         CameraController.Instance.AllowInteraction(true);
      }, true);
   }
}
