/*
 * Appends key/value pairs to the Windows title bar of the player window through user32 calls.
 * Instance is created on first access, on its own GameObject that persists across scene loads.
 * SetValue stores a pair and marks the data changed. The title is rewritten only while the
 * application is focused, and only if the active window's title starts with the product name.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;
using UnityEngine;

/// <summary>
/// MONO only, Pc Only, cos win api
/// </summary>
public class StandaloneEditPlayerTitle : MonoBehaviour
{
	[DllImport ("user32.dll")]
	private static extern System.IntPtr GetActiveWindow();

	[DllImport ("user32.dll")]
	private static extern bool GetWindowText (System.IntPtr hWnd, StringBuilder lpString, int nMaxCount);

	[DllImport ("user32.dll")]
	public static extern bool SetWindowText (System.IntPtr hWnd, string lpString);

	public static StandaloneEditPlayerTitle Instance
	{
		get
		{
			if (_instance == null)
			{
				var go = new GameObject ("StandaloneEditPlayerTitle");
				DontDestroyOnLoad (go);
				_instance = go.AddComponent<StandaloneEditPlayerTitle> ();
			}

			return _instance;
		}
	}

	private StringBuilder _windowTextBuilder;
	private readonly Dictionary<string,string> _dataDict = new Dictionary<string, string> (4);
	private bool _dataChanged;
	private static StandaloneEditPlayerTitle _instance;

	private void Awake ()
	{
		var productNameLength = Application.productName.Length;
         
		// [#] 
		var prefixLength = "[#] ".Length;
		var spaceAndOpenSquare = 1;
	
		// This capacity is also the read limit for GetWindowText, which is enough to test the
		// product-name prefix.
		_windowTextBuilder = new StringBuilder (prefixLength + productNameLength + spaceAndOpenSquare);
	}

	/// <summary>
	/// Append key value in window title. If the key already exists, the value will be replaced.
	/// </summary>
	/// <param name="key">Key.</param>
	/// <param name="value">Value.</param>
	public void SetValue (string key, string value)
	{
		string oldValue;
		// Setting an existing key to its current value returns without triggering a title update.
		if (_dataDict.TryGetValue (key, out oldValue) && value == oldValue)
		{
			return;
		}

		_dataDict [key] = value;
		_dataChanged = true;

		CheckToUpdateTitle();
	}

	private void OnApplicationFocus(bool hasFocus)
	{
		if (hasFocus)
		{
			CheckToUpdateTitle();
		}
	}
	
	private void CheckToUpdateTitle()
	{
		// Changes made while unfocused stay pending until OnApplicationFocus reports focus again.
		if (!(Application.isFocused && _dataChanged))
		{
			return;
		}

		_windowTextBuilder.Clear ();
		var windowPtr = StandaloneEditPlayerTitle.GetActiveWindow ();
		GetWindowText (windowPtr, _windowTextBuilder, _windowTextBuilder.Capacity);

		var windowTitleText = _windowTextBuilder.ToString ();
		if (!windowTitleText.StartsWith(Application.productName))
		{
			// not the correct window title - don't update
			return;
		}

		UpdateTitle(windowPtr);
	}

	private void UpdateTitle (System.IntPtr windowPtr)
	{
		string newWindowTitle;

		if (_dataDict.Count == 0)
		{
			newWindowTitle = Application.productName;
		}
		else
		{
			_windowTextBuilder.Clear ();
			_windowTextBuilder.AppendFormat ("{0} [", Application.productName);
			var first = true;
			// Joins the pairs in the dictionary's enumeration order; a product "Game" with
			// debugger 5600 gives "Game [debugger = 5600]".
			foreach (var pair in _dataDict)
			{
				var format = first ? "{0} = {1}" : ", {0} = {1}";

				_windowTextBuilder.AppendFormat (format, pair.Key, pair.Value);

				first = false;
			}

			_windowTextBuilder.Append (']');

			newWindowTitle = _windowTextBuilder.ToString ();
		}

		SetWindowText (windowPtr, newWindowTitle);
		
		// The flag is cleared only after a write, so a skipped update keeps the change pending.
		_dataChanged = false;
	}
}
