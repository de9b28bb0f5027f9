/*
 * Describes a private lobby tab: its localised name, an integer order, and the IsFavourite and
 * IsFraggle flags. Each value is kept in a SerializeField backing field, so Unity serializes it
 * alongside the CMS properties.
 */
using System;
using Rennelor.Tools.ParsingUtils;
using UnityEngine;

namespace FG.Common.CMS
{
	[Serializable]
	[CMSGroup("private_lobbies_shows_tabs", false)]
	public class PrivateLobbiesShowTab : CMSDataGroup
	{
		/// <summary>
		/// Name is a CMS reference, so this field holds the resolved localised string object.
		/// </summary>
		[SerializeField] private LocalisedString _name;

		[CMSReference]
		[CMSField("localised_name")]
		public LocalisedString Name
		{
			get => _name;
			private set => _name = value;
		}


		[SerializeField] private int _order;

		[CMSField("order")]
		public int Order
		{
			get => _order;
			private set => _order = value;
		}

		[SerializeField] private bool _isFavourite;

		[CMSField("is_favourite")]
		public bool IsFavourite
		{
			get => _isFavourite;
			private set => _isFavourite = value;
		}

		[SerializeField] private bool _isFraggle;

		[CMSField("is_fraggle")]
		public bool IsFraggle 
		{
			get => _isFraggle;
			private set => _isFraggle = value;
		}
	}
}
