/*
 * Each frame, reads named entries from Unity's legacy Input manager and writes their current
 * values into three text labels. The first label gets a fixed list of named controller entries,
 * the second Joy1Axis1 to Joy1Axis29, and the third Joy1Button0 to Joy1Button16. Nothing is kept
 * between frames; each label's string is rebuilt from empty on every Update.
 */
using UnityEngine;
using TMPro;

public class LevelEditorPadInputTester : MonoBehaviour
{
    /// <summary>
    /// Each of the three labels must be assigned in the Inspector, since Update writes to all of
    /// them with no null check.
    /// </summary>
    public TextMeshProUGUI m_text1;
    public TextMeshProUGUI m_text2;
    public TextMeshProUGUI m_text3;

    // Start is called before the first frame update
    private void Start()
    {
    }

    // Update is called once per frame
    private void Update()
    {
        string s = "";

        // The spaces after each name pad it to 36 characters, so the values start at the same
        // column. Every name here must be defined in the Input Manager, or GetAxis throws and the
        // rest of Update is skipped that frame.
        s += "LevelEditorDS4LeftStickHorizontal   " + Input.GetAxis("LevelEditorDS4LeftStickHorizontal").ToString() + "\n";
        s += "LevelEditorDS4LeftStickVertical     " + Input.GetAxis("LevelEditorDS4LeftStickVertical").ToString() + "\n";
        s += "LevelEditorDS4RightStickHorizontal  " + Input.GetAxis("LevelEditorDS4RightStickHorizontal").ToString() + "\n";
        s += "LevelEditorDS4RightStickVertical    " + Input.GetAxis("LevelEditorDS4RightStickVertical").ToString() + "\n";
        s += "LevelEditorDS4DPadLeft              " + Input.GetAxis("LevelEditorDS4DPadLeft").ToString() + "\n";
        s += "LevelEditorDS4DPadRight             " + Input.GetAxis("LevelEditorDS4DPadRight").ToString() + "\n";
        s += "LevelEditorDS4DPadUp                " + Input.GetAxis("LevelEditorDS4DPadUp").ToString() + "\n";
        s += "LevelEditorDS4DPadDown              " + Input.GetAxis("LevelEditorDS4DPadDown").ToString() + "\n";
        s += "LevelEditorDS4Triangle              " + Input.GetAxis("LevelEditorDS4Triangle").ToString() + "\n";
        s += "LevelEditorDS4Square                " + Input.GetAxis("LevelEditorDS4Square").ToString() + "\n";
        s += "LevelEditorDS4Circle                " + Input.GetAxis("LevelEditorDS4Circle").ToString() + "\n";
        s += "LevelEditorDS4Cross                 " + Input.GetAxis("LevelEditorDS4Cross").ToString() + "\n";
        s += "LevelEditorDS4LeftShoulder          " + Input.GetAxis("LevelEditorDS4LeftShoulder").ToString() + "\n";
        s += "LevelEditorDS4LeftTrigger           " + Input.GetAxis("LevelEditorDS4LeftTrigger").ToString() + "\n";
        s += "LevelEditorDS4RightShoulder         " + Input.GetAxis("LevelEditorDS4RightShoulder").ToString() + "\n";
        s += "LevelEditorDS4RightTrigger          " + Input.GetAxis("LevelEditorDS4RightTrigger").ToString() + "\n";
        s += "LevelEditorDS4Share                 " + Input.GetAxis("LevelEditorDS4Share").ToString() + "\n";
        s += "LevelEditorDS4Options               " + Input.GetAxis("LevelEditorDS4Options").ToString() + "\n";
        s += "LevelEditorDS4LStickIn              " + Input.GetAxis("LevelEditorDS4LStickIn").ToString() + "\n";
        s += "LevelEditorDS4RStickIn              " + Input.GetAxis("LevelEditorDS4RStickIn").ToString() + "\n";
        s += "LevelEditorDS4PSButton              " + Input.GetAxis("LevelEditorDS4PSButton").ToString() + "\n";
        s += "LevelEditorDS4TouchPadPress         " + Input.GetAxis("LevelEditorDS4TouchPadPress").ToString() + "\n";
        m_text1.text = s;

        // The string is reset here so the second label does not repeat the first label's lines.
        s = "";
        // The loop starts at 1 and stops before 30, so it reads 29 entries, Joy1Axis1 to
        // Joy1Axis29.
        for (int i = 1; i < 30; i++)
        {
            s += "Joy1Axis" + i.ToString() + "   " + Input.GetAxis("Joy1Axis" + i.ToString()).ToString() + "\n";
        }
        m_text2.text = s;

        s = "";
        string buttonName;
        for (int i = 0; i < 17; i++)
        {
            buttonName = "Joy1Button" + i.ToString();
            // The same Input Manager entry is read twice: GetAxis gives its numeric value and
            // GetButton gives True or False.
            s += "Joy1Button" + i.ToString() + "   " + Input.GetAxis(buttonName).ToString() + " " + Input.GetButton(buttonName).ToString() + "\n";
        }
        m_text3.text = s;
    }
}
