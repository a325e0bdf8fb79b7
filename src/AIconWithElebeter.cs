/*
 * Fades the attached Image in on every enable: it goes fully transparent, waits 0.3 real-time
 * seconds, then tweens to opaque over 0.6 seconds.
 */
using System.Collections;
using UnityEngine.UI;
using UnityEngine;
using DG.Tweening;
public class AIconWithElebeter : MonoBehaviour
{
    Image AIcon;
    void OnEnable()
    {
        if (AIcon == null)
            AIcon = GetComponent<Image>();

        StartCoroutine(FadeInIcon(AIcon));
    }

    IEnumerator FadeInIcon(Image icon)
    {
        icon.color = new Color(1, 1, 1, 0);
        yield return new WaitForSecondsRealtime(0.3f);
        icon.DOFade(1, 0.6f);
    }
}
