// Stand-in for the Xft XWeaponTrail component (namespace Xft). Nothing is drawn: like the plug-in,
// it creates its trail mesh object (mMeshObj) when it starts, here as an empty GameObject.
using System;
using UnityEngine;

namespace Xft
{
	public class XWeaponTrail : MonoBehaviour
	{
		[NonSerialized]
		public GameObject mMeshObj;

		private void Start()
		{
			if (mMeshObj == null)
				mMeshObj = new GameObject("_XWeaponTrailMesh: " + gameObject.name);
		}
	}
}
