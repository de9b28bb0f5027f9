/*
 * Nameplate cosmetic item definition whose GroupId matches its CMS group key cosmetics_nameplates.
 */
using System;
using Rennelor.Tools.ParsingUtils;
using UnityEngine;

namespace FG.Common.CMS
{
	[Serializable]
	[CMSGroup("cosmetics_nameplates", false)]
	public class Nameplate : CMSItemDefinition
	{
		public override string GroupId => "cosmetics_nameplates";
	}
}
