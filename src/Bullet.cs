using DG.Tweening;
using UnityEngine;

/// <summary>
/// Flies straight up from where it stands to past the top of the screen in a second, then hands
/// itself back.
/// </summary>
public class Bullet : MonoBehaviour
{
    public void Shot()
    {
        Sequence flySequence = DOTween.Sequence();
        flySequence.Append(((RectTransform)transform).DOAnchorPos(new Vector2(transform.localPosition.x, 700), 1f));
        flySequence.AppendCallback(() =>
        {
            MainPlay.Instance.removeBulletObj(gameObject);
        });
    }
}
