/*
 * Nickname cosmetic item definition whose GroupId matches its CMS group key cosmetics_nicknames.
 */
using System;
using Rennelor.Tools.ParsingUtils;
using UnityEngine;

namespace FG.Common.CMS
{
	[Serializable]
	[CMSGroup("cosmetics_nicknames", false)]
	public class Nickname : CMSItemDefinition
	{
		public override string GroupId => "cosmetics_nicknames";
	}
}
