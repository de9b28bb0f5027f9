/*
 * Holds one CMS localised text in a Unity-serialized field and converts implicitly to a plain
 * string.
 */
using System;
using Rennelor.Tools.ParsingUtils;
using UnityEngine;

namespace FG.Common.CMS
{
	[Serializable]
	[CMSGroup("localised_strings", false)]
	public class LocalisedString : CMSDataGroup
	{
		[SerializeField] private string _text;
		[CMSField("text")]
		public string Text {
			get => _text;
			private set => _text = value;
		}

		public static LocalisedString CreateInstanceForUGC(string text)
		{
			var ret = new LocalisedString();
			ret.Text = text;
			return ret;
		}

		public static implicit operator string(LocalisedString localisedString)
		{
			// A null instance and a null Text both yield an empty string, never null.
			return localisedString?.Text ?? "";
		}
	}
}
