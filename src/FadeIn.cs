/*
 * Hides a Text and/or Image on this object by zeroing its alpha in Awake, then tweens the alpha up
 * to maxFade over time seconds in Start.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
public class FadeIn : MonoBehaviour
{
    public float time;
    public bool isText;
    public bool isImage;
    Text text;
    Image image;
    public float maxFade = 1;
    void Awake()
    {
        // Awake runs before the first frame, so the element never appears at full alpha before its
        // fade begins.
        if (isText)
        {
            text = this.gameObject.GetComponent<Text>();
            text.color = new Color(text.color.r, text.color.g, text.color.b, 0);
        }
        if (isImage)
        {
            image = this.gameObject.GetComponent<Image>();
            image.color = new Color(image.color.r, image.color.g, image.color.b, 0);
        }
    }

    void Start()
    {
        if (isText)
        {
            text.DOFade(maxFade, time);
        }
        if (isImage)
        {
            image.DOFade(maxFade, time);
        }
    }
}
