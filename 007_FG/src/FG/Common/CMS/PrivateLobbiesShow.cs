/*
 * Private lobby show entry linking a show to its tab, with an active flag that defaults to false.
 */
using System;
using Rennelor.Tools.ParsingUtils;
using UnityEngine;

namespace FG.Common.CMS
{
	[Serializable]
	[CMSGroup("private_lobbies_shows", false)]
	public class PrivateLobbiesShow : CMSDataGroup
	{
		/// <summary>
		/// Only _isActive carries SerializeField. The show and tab references live in plain private
		/// fields, which Unity does not serialize.
		/// </summary>
		Show _showRef;
		[CMSField("show")]
		[CMSReference]
		public Show ShowRef {
			get => _showRef;
			set => _showRef = value;
		}

		PrivateLobbiesShowTab _tab;

		[CMSReference]
		[CMSField("tab")]
		public PrivateLobbiesShowTab Tab
		{
			get => _tab;
			set => _tab = value;
		}

		[SerializeField] private bool _isActive;
		[CMSField("is_active")]
		[CMSDefault(false)]
		public bool IsActive
		{
			get => _isActive;
			private set => _isActive = value;
		}
	}
}
