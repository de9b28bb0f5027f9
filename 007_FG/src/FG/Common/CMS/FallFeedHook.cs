/*
 * Defines a serializable list entry inside a fall feed that names one Hook value, read from the
 * hook field into a Unity-serialized backing field.
 */
using System;
using Rennelor.Tools.ParsingUtils;
using UnityEngine;

namespace FG.Common.CMS
{
    #region CMS LIST SCHEMA -----------------------------------------------------

    [Serializable]
    public class FallFeedHook : CMSDataCollection
    {
        /// <summary>
        /// Unity serializes enums by integer value, so inserting or reordering members changes what
        /// existing serialized _hookType data means.
        /// </summary>
        public enum Hook
        {
            qualification,
            qualification_first,
            elimination,
            special_jinx,
            special_tail_tag,
            special_score_fallball,
            special_score_hoop,
            disconnect
        };

        [SerializeField]
        private Hook _hookType;

        [CMSField("hook")]
        public Hook HookType
        {
            get { return _hookType; }
            private set { _hookType = value; }
        }
    }

    #endregion CMS LIST SCHEMA --------------------------------------------------
}
