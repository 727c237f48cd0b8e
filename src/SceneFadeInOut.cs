using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Fades the scene in from black when it starts. The camera takes no input while the fade runs.
/// </summary>
public class SceneFadeInOut : SingletonMonoBehaviour<SceneFadeInOut>
{
    [SerializeField] private Image fadeImage;
    [SerializeField] private float fadeTime = 0.5f;

    private float fadeTimeLeft;

    protected override void Awake()
    {
        base.Awake();
        fadeTimeLeft = fadeTime;
        fadeImage.gameObject.SetActive(true);
        fadeImage.color = new Color(0, 0, 0, 1);
    }

    public bool IsInSceneTransition()
    {
        return fadeTimeLeft > 0;
    }

    /// <summary>
    /// The black image grows transparent over fadeTime, then is hidden so it no longer covers the
    /// scene.
    /// </summary>
    private void Update()
    {
        if (!IsInSceneTransition())
        {
            return;
        }
        fadeTimeLeft -= Time.deltaTime;
        fadeImage.color = new Color(0, 0, 0, Mathf.Clamp01(fadeTimeLeft / fadeTime));
        if (!IsInSceneTransition())
        {
            fadeImage.gameObject.SetActive(false);
        }
    }
}
