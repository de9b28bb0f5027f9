/*
 * A MonoBehaviour that records frame rate into an FPSStats object every frame from Awake onward.
 * Until RecordLength frames are reached, it shows the frames left in the Output text. It then
 * stops recording and shows the quartiles and the total frame count once.
 */
using UnityEngine.UI;
using UnityEngine;

/// <summary>
/// Monobehaviour counting the fps at run time, used for benchmarking performance. 
/// </summary>
public class FPSCounter : MonoBehaviour
{
    [Range(0, 10000)]
    public int RecordLength;
    public Text Output;

    private FPSStats _stats;
    private bool _shouldRecord = false;

    private void Awake()
    {
        // Recording starts at once. A RecordLength of 0 ends it on the first Update, after a
        // single frame has been recorded.
        _stats = new FPSStats(100);

        _shouldRecord = true;
    }

    private void Update()
    {
        if(_shouldRecord)
        {
            _stats.RecordFps();
            if (_stats.TotalFrames >= RecordLength)
            {
                _shouldRecord = false;

                int lQ, med, uQ;
                _stats.CalcQuartilesFromArray(out lQ, out med, out uQ);

                Output.text =
                    $"Upper Quartile : {uQ}" +
                    $"\nMedian : {med}" +
                    $"\nLower Quartile : {lQ}" +
                    $"\nTotal Frames : {_stats.TotalFrames}";
            }
            else
            {
                Output.text = $"{RecordLength - _stats.TotalFrames}";
            }
        }
    }
}
