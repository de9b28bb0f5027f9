/*
 * Gives each balloon a random tint from RandomColorOptions through shared MaterialPropertyBlocks.
 * The blocks are static and built once, by the first instance's Awake. Every later instance
 * therefore picks from that first colour list. GetHTMLColor returns the chosen colour as a
 * #RRGGBBAA string.
 */
using UnityEngine;
public class COMMON_WaterBalloonColourTint : MonoBehaviour
{
    [SerializeField] private Renderer _renderer;
    [SerializeField] private Color[] RandomColorOptions;

    private static MaterialPropertyBlock[] _randomColourPropertyBlocks;
    private static bool _haveBlocksBeenCreated;

    private int _randomColorSelect;

    private void SetColour()
    {
        _randomColorSelect = Random.Range(0, RandomColorOptions.Length);
        _renderer.SetPropertyBlock(_randomColourPropertyBlocks[_randomColorSelect]);
    }

    private void Awake()
    {
        if (!_haveBlocksBeenCreated) CreateColourPropertyBlocks();
        SetColour();
    }

    private void CreateColourPropertyBlocks()
    {
        _randomColourPropertyBlocks = new MaterialPropertyBlock[RandomColorOptions.Length];
        for (int i = 0; i < RandomColorOptions.Length; i++)
        {
            Color c = RandomColorOptions[i];

            MaterialPropertyBlock propertyBlock = new MaterialPropertyBlock();
            propertyBlock.SetColor("_Color", c);
            _randomColourPropertyBlocks[i] = propertyBlock;
        }
        _haveBlocksBeenCreated = true;
    }

    public string GetHTMLColor()
    {
        // The colour is read back from the same shared block that was applied, so the string
        // matches what is drawn.
        return $"#{ColorUtility.ToHtmlStringRGBA(_randomColourPropertyBlocks[_randomColorSelect].GetColor("_Color"))}";
    }
}
