/*
 * Singleton holding one public UI Text reference and no behaviour of its own.
 */
using UnityEngine;
using UnityEngine.UI;
using MIVAREX.Utility;
using Rewired;

public class SwitchInputFallback : Singleton<SwitchInputFallback>
{
	public Text textComponent;
}
