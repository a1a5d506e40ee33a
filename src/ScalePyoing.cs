using UnityEngine;
using DG.Tweening;

/// <summary>
/// Pops its object from zero to its current scale.
/// </summary>
public class ScalePyoing : MonoBehaviour
{
    public float time = 0.3f;

    public void SetScale()
    {
        Vector3 scale = transform.localScale;
        transform.localScale = Vector3.zero;
        // Unscaled time: the tutorial pauses right after.
        transform.DOScale(scale, time).SetEase(Ease.OutBack).SetUpdate(true);
    }
}
