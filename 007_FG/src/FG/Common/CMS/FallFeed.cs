/*
 * Serializable data group for fall_feeds whose settings field fills an array of FallFeedHook
 * entries. The array lives in a SerializeField backing field so Unity serialization keeps it
 * alongside the CMS-loaded value.
 */
using Rennelor.Tools.ParsingUtils;
using System;
using UnityEngine;

namespace FG.Common.CMS
{
    #region CMS GROUP SCHEMA ---------------------------------------------------

    [Serializable]
    [CMSGroup("fall_feeds", false)]
    public class FallFeed : CMSDataGroup
    {
        [SerializeField]
        private FallFeedHook[] _hooks;

        [CMSField("settings")]
        public FallFeedHook[] Hooks
        {
            get { return _hooks; }
            private set { _hooks = value; }
        }
    }
    #endregion CMS GROUP SCHEMA ------------------------------------------------
}
