/*
 * Defines one shared constant: the first stage index, which is 1.
 */
namespace FG.Common
{
    public class EpisodeStateConstant
    {
        public const int FirstStageIndex = 1;
    }
}
