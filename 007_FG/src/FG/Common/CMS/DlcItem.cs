/*
 * Defines a list entry of three strings read from the path, version and base fields, none with a
 * CMSDefault. Its Version is a string, whereas DlcLevelsSchema keeps an integer version.
 */
using System;
using Rennelor.Tools.ParsingUtils;

namespace FG.Common.CMS
{
    #region CMS LIST SCHEMA -----------------------------------------------------

    public class DlcItem : CMSDataCollection
    {
        [CMSField("path")]
        public string Path { get; private set; }
        [CMSField("version")]
        public string Version { get; private set; }
        [CMSField("base")]
        public string Base { get; private set; }
    }

    #endregion CMS LIST SCHEMA --------------------------------------------------
}
