/*
 * Sets fixed colours on the round-over images once at Awake: the big bar dark, the small bar and
 * large pills pink, the small pills blue and the crown a lighter dark.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class TweenRoundOver : MonoBehaviour
{
    [SerializeField] Image _barBig;
    [SerializeField] Image _barSmall;
    [SerializeField] Image _pillSmallL;
    [SerializeField] Image _pillLargeL;
    [SerializeField] Image _pillSmallR;
    [SerializeField] Image _pillLargeR;
    [SerializeField] Image _crown;
    
    /// <summary>
    /// Color32 takes 0–255 channels and converts to Color's 0–1 range, so 255 becomes 1.
    /// </summary>
    readonly Color pink = new Color32(255, 066, 158, 255);
    readonly Color blue = new Color32(000, 182, 254, 255);
    readonly Color black = new Color32(040, 054, 058, 255);
    readonly Color lightBlack = new Color32(061, 074, 078, 255);
    readonly Color lightPink = new Color32(255, 110, 190, 255);
    
    void Awake()
    {
        _barBig.color = black;
        _barSmall.color = pink;
        _pillSmallL.color = blue;
        _pillSmallR.color = blue;
        _pillLargeL.color = pink;
        _pillLargeR.color = pink;
        _crown.color = lightBlack;
    }

    private void RoundOverEnd()
    {
    }
}
