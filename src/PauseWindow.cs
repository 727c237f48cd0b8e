/*
 * Pause window that saves persistent game state each time it opens.
 */
using Torretix.UI;

public class PauseWindow : BlockInteractionWindow {

    public override void Open() {
        base.Open();
        PersistanceManager.Save();
    }
}
