/*
 * On Setup, tweens its transform by moveAmount over moveTime with the chosen ease, while fading
 * the text toward transparent white over the same time.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class Notification : MonoBehaviour
{
    [SerializeField] private Text notificationText;
    [SerializeField] private Vector3 moveAmount;
    [SerializeField] private float moveTime = 1.0f;
    [SerializeField] private Ease easeType = Ease.OutQuad;

    public void Setup(string text)
    {
        notificationText.text = text;
        transform.DOMove(transform.position + moveAmount, moveTime).SetEase(easeType);
        // The fade target is fixed white with zero alpha, so a colour set by the two-argument
        // Setup also drifts toward white as it fades.
        DOTween.To(()=> notificationText.color, x=> notificationText.color = x, new Color(1f,1f,1f,0), moveTime);
    }

    public void Setup(string text, Color color)
    {
        notificationText.color = color;
        Setup(text);
    }
}
