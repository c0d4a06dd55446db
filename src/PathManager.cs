/*
 * Turns the waypoints of each child's DOTweenPath into a Paths entry, in child order, and
 * precomputes a flipped copy of each entry. The setup runs on singleton awake or from the editor
 * context menu. In play mode the source children are then deleted, so only the Paths data remains.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using Sydelio.Common;
using Sydelio;

public class PathManager : Singleton<PathManager>
{
    public List<Points> Paths;

    public PathManager()
    {
    }

    public override void OnAwake()
    {
        InitPathNormal();
    }

    [ContextMenu("Init Path")]
    public void InitPathNormal()
    {
        // Clearing first lets the context menu rebuild the paths without leaving duplicate entries
        // behind.
        Paths.Clear();
        foreach (Transform child in transform)
        {
            // Stops any tweens running on the child before its waypoints are copied.
            child.DOKill();
            List<Vector3> path = new List<Vector3>();
            path.AddRange(child.GetComponent<DOTweenPath>().wps);
            Paths.Add(new Points()
            {
                Positions = path
            });
        }

        // Children are deleted only while playing, so running the context menu in the editor keeps
        // the source path objects.
        if (Application.isPlaying)
        {
            GameHelper.DeleteImmediateAllChilds(transform);
        }
        foreach (var points in Paths)
        {
            for (int i = 0; i < points.Positions.Count; i++)
            {
                points.FlipXPositions = GameHelper.FlipList(points.Positions);
            }
        }
    }

    [System.Serializable]
    public class Points
    {
        public List<Vector3> Positions;
        public List<Vector3> FlipXPositions;
    }
}
