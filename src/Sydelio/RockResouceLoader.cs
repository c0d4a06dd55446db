/*
 * Loads rock prefabs into three size lists from subfolders of Resources/Prefabs/Rocks, where each
 * subfolder is named after a value of the nested Type enum. The lists are filled when the service
 * awakes, and Reload replaces them with newly loaded lists.
 */
using System.Collections.Generic;
using Sydelio.Common;
using UnityEngine;

namespace Sydelio
{
    public class RockResouceLoader : Service<RockResouceLoader>
    {
        private const string ResourcePath = "Prefabs/Rocks";
        public const string FullPath = "Assets/SpaceShooter/Resources/" + ResourcePath;

        public List<GameObject> SmallRock { get; private set; }

        public List<GameObject> NormalRock { get; private set; }

        public List<GameObject> BigRock { get; private set; }

        public RockResouceLoader()
        {
        }

        /// <summary>
        /// The enum value formats as its name, so Type.Small loads everything under
        /// "Prefabs/Rocks/Small".
        /// </summary>
        private List<GameObject> Load(Type type)
        {
            return new List<GameObject>(ResourceLogger.LoadAll<GameObject>(string.Format("{0}/{1}", ResourcePath, type)));
        }

        public void Reload()
        {
            SmallRock = Load(Type.Small);
            NormalRock = Load(Type.Normal);
            BigRock = Load(Type.Big);
        }

        public override void OnAwake()
        {
            Reload();
        }

        public enum Type
        {
            Small, Normal, Big
        }
    }
}
