/*
 * Floating UI text that moves by moveAmount over moveTime and fades out over the same time with
 * the same ease. Only alpha goes to zero; the current RGB is kept.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class UINotification : MonoBehaviour
{
    [SerializeField] private Text textMesh;
    [SerializeField] private Vector3 moveAmount;
    [SerializeField] private float moveTime  = 1.0f;
    [SerializeField] private Ease  easeType = Ease.OutQuad;

    public void Setup(string text)
    {
        textMesh.text = text;
        transform.DOMove(transform.position + moveAmount, moveTime).SetEase(easeType);
        // RGB is read when the fade starts, so a colour from the two-argument Setup stays while
        // only alpha falls.
        DOTween.To(() => textMesh.color, x => textMesh.color = x, new Color(textMesh.color.r, textMesh.color.g, textMesh.color.b, 0), moveTime).SetEase(easeType);
    }

    public void Setup(string text, Color color)
    {
        textMesh.color = color;
        Setup(text);
    }
}
