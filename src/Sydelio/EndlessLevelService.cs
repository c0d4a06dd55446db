using System.Collections.Generic;
using Sydelio.Common;

namespace Sydelio
{
    /// <summary>
    /// The levels that looping modes go through, in file name order.
    /// </summary>
    public class EndlessLevelService : Service<EndlessLevelService>
    {
        private const string ResourcePath = "EndlessLevels";

        public List<LevelData> Levels;

        private EndlessLevelService()
        {
        }

        public override void OnAwake()
        {
            Levels = new List<LevelData>(ResourceLogger.LoadAll<LevelData>(ResourcePath));
        }
    }
}
