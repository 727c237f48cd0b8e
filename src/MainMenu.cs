using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The main menu's "new game" and "continue". Continue is offered only when a save of this version
/// exists.
/// </summary>
public class MainMenu : MonoBehaviour
{
	[SerializeField] private Button newGame;
	[SerializeField] private Button continueGame;

	private void Start()
	{
		continueGame.gameObject.SetActive(PersistanceManager.HasSavedGame());
		newGame.onClick.AddListener(NewGame);
		continueGame.onClick.AddListener(Continue);
	}

	/// <summary>
	/// The game scene's saved objects then run Init instead of Load.
	/// </summary>
	public void NewGame()
	{
		PersistanceManager.isLoadingFromSave = false;
		SceneManager.LoadScene(GameUtilities.gameSceneName);
	}

	public void Continue()
	{
		PersistanceManager.LoadFromSave();
		SceneManager.LoadScene(GameUtilities.gameSceneName);
	}
}
