// Stand-in for DOTween Pro's DOTweenPath component (DG.Tweening): only the waypoint list `wps`,
// which PathManager copies from its children. The path is not played here.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
	public class DOTweenPath : MonoBehaviour
	{
		public List<Vector3> wps = new List<Vector3>();
	}
}
