using System.Collections.Generic;
using Sydelio.Common;

namespace Sydelio
{
    public class LevelService : Service<LevelService>
    {
        private const string ResourcePath = "Levels/Level";

        private Dictionary<int, LevelData> _levels;

        private LevelService()
        {
        }

        public override void OnAwake()
        {
            _levels = new Dictionary<int, LevelData>();
        }

        /// <summary>
        /// Ids are 0-based: id 0 is "Levels/Level1". Each level loads once and is then shared, as
        /// a Unity asset is.
        /// </summary>
        public LevelData GetById(int id)
        {
            LevelData level;
            if (!_levels.TryGetValue(id, out level))
            {
                level = ResourceLogger.Load<LevelData>(ResourcePath + (id + 1));
                _levels[id] = level;
            }
            return level;
        }
    }
}
