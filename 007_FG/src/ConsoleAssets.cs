/*
 * Holds two text assets for the debug console's header and footer and exposes their contents as
 * strings.
 */
using UnityEngine;

/// <summary>
/// ScriptableObject class to store ConsoleAssets.
/// </summary>
[CreateAssetMenu(menuName = "Fall Guys/Debug/ConsoleAssets")]
public class ConsoleAssets : ScriptableObject
{
	[SerializeField]
	private TextAsset _consoleHeaderText;

	[SerializeField]
	private TextAsset _consoleFooterText;


	public string ConsoleHeaderText { get => _consoleHeaderText.text; }
	public string ConsoleFooterText { get => _consoleFooterText.text; }
}
