using System;

namespace BrisaRa.VictoryScreen
{
    /// <summary>
    /// The name tags of one squad size's victory layout: index 0 is the winner's, the others the
    /// squadmates' in plinth order.
    /// </summary>
    [Serializable]
    public class NameplateConfig
    {
        public NameTagViewModel[] NameTags;
    }
}
