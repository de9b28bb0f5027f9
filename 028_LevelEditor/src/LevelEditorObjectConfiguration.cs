/*
 * Switches an object between named setups, each listing components and game objects to turn off
 * and on. SetConfiguration finds a setup by case-insensitive name, logs an error and changes
 * nothing when none matches, and otherwise applies all disables before all enables.
 */
using MIVAREX.Utility;
using UnityEngine;

public class LevelEditorObjectConfiguration : MonoBehaviour 
{
	// Types

	[System.Serializable]
	public class Configuration
	{
		public string Name;
		public MonoBehaviour[] DisableComponents;
		public GameObject[] DisableObjects;
		public MonoBehaviour[] EnableComponents;
		public GameObject[] EnableObjects;
	}


	// Members

	public Configuration[] Configs;


	// Functions

	public void SetConfiguration(string cname)
	{
		Configuration c = GetConfigByName(cname);

		if (c == null) {
			GDbg.DebugLogError ("Unable to find config " + cname + " in object " + this.name, this);
			return;
		}

		foreach(MonoBehaviour mb in c.DisableComponents) {
			mb.enabled = false;
		}

		foreach(GameObject go in c.DisableObjects) {
			go.SetActive (false);
		}

		// Enables run after disables, so an item listed in both ends up enabled.
		foreach(MonoBehaviour mb in c.EnableComponents) {
			mb.enabled = true;
		}

		foreach(GameObject go in c.EnableObjects) {
			go.SetActive (true);
		}
	}

	private Configuration GetConfigByName(string cname)
	{
		cname = cname.ToLower ();
		foreach (Configuration c in Configs) {
			if (c.Name.ToLower () == cname)
				return c;
		}
		return null;
	}
}
