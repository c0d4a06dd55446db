using DG.Tweening;
using Sydelio.Common;
using UnityEngine;

namespace Sydelio
{
    public class CameraService : Service<CameraService>
    {
        private CameraService()
        {
        }

        /// <summary>
        /// Half the width the main camera sees, in world units: the x of its right edge.
        /// </summary>
        public float GetWidth()
        {
            return Camera.main.orthographicSize * Camera.main.aspect;
        }

        public void ShakeCamera(float duration, float strength)
        {
            Camera.main.DOShakePosition(duration, strength);
        }
    }
}
