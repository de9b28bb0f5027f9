using System;

namespace FG.Common.LevelEditor.Serialization.Versioning
{
    public static class UGCLegacySchemaUtils
    {
        /// <summary>
        /// calculates a hash value based off a json structure with the thumbnail and other legacy data removed
        /// </summary>
        /// <param name="node">the json node to generate the hash (typically the root node, or head of the json) from</param>
        /// <param name="inset">inset value to start checking at</param>
        /// <returns>returns a legacy hash-string of the json structure after filtering out thumbnail and other legacy data that doesn't represent real changes in the data structure</returns>
        [Obsolete]
        public static string CreateHashFromLegacyJson(JSONNode node, int inset)
        {
            // hack to remove the button thumbnail from the hash generation (don't want to rebuild the object version, or versions, just to remove extraery data like that)
            string thumbnail = null;
            // Any node found here is blanked, not removed, so the key stays in the structure and
            // only its value drops out of the hash.
            JSONNode nThumb = node.getNode("Button Thumbnail", true);
            if (nThumb != null)
            {
                thumbnail = nThumb.getString();
                nThumb.set("");
            }

            // hack to remove the possiblity of a dynamic node being introduced (used for default settings)
            JSONNode nBeanMsg = node.getNode("What does the bean say", true);
            // This entry is removed outright and not restored afterwards, so the caller's node is
            // left without it once the hash is made.
            if (nBeanMsg != null)
                node.remove("What does the bean say");

            // build a string of the json structure
            string jsonStr = node.getOutput(null);

            // also remove all spaces, tabs, newlines and escaped quotes (this could break logic if words in this node aren't formatted correctly)
            jsonStr = jsonStr.Replace(" ",  "").Replace("\t",  "").Replace("\\t",  "");
            // Both real line breaks and the escaped two-character forms are stripped, so
            // formatting written either way hashes the same.
            jsonStr = jsonStr.Replace("\n", "").Replace("\r",  "").Replace("\\n",  "").Replace("\\r", "");
            // This runs after whitespace removal, so an escaped quote inside a value becomes a
            // bare quote; two outputs that differ only in that escaping give the same hash.
            jsonStr = jsonStr.Replace("\\\"", "\"");
			
            // The hash is taken while the thumbnail is still blank; restoring it must stay after
            // this call.
            string hash = UGCHashUtils.GetHashFromString(jsonStr, inset);

            // restore button thumbnail, if it was destroyed
            if (thumbnail != null)
                nThumb.set(thumbnail);

            // An empty thumbnail value is not null, so it is written back as empty; only a missing
            // node skips the restore.
            return hash;
        }
    }
}
