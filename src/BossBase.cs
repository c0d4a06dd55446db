/*
 * Gives a boss a list of damageable parts and their stored local positions under ViewObj. Part and
 * PositionPart are matched by index: FindPart fills them together, and OnEnable and CountForQuest
 * put each part back under ViewObj at its stored position. GetClosestTran returns the part nearest
 * a point, or RenderTran when there are no parts.
 */
using System.Collections.Generic;
using UnityEngine;

public class BossBase : EnemyBase
{
    public List<EnemyTriggerDam> Part;
    public List<Vector2> PositionPart;

    public override void OnEnable()
    {
        base.OnEnable();
        // Stops at the shorter list, so a part with no stored position is not initialised or shown
        // here.
        for (var i = 0; i < Part.Count && i < PositionPart.Count; i++)
        {
            Part[i].Init();
            Part[i].transform.SetParent(ViewObj);
            Part[i].transform.localPosition = PositionPart[i];
            Part[i].gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Compares only parts whose IsPart is true, using 2D distance, so z is ignored. If none of
    /// them qualifies, idx stays 0 and Part[0] is returned.
    /// </summary>
    public Transform GetClosestTran(Vector2 pos)
    {
        if (Part == null || Part.Count == 0)
        {
            return RenderTran;
        }

        var closestDist = float.MaxValue;
        var idx = 0;
        for (var i = 0; i < Part.Count; i++)
        {
            if (!Part[i].IsPart)
            {
                continue;
            }
            if (closestDist > Vector2.Distance(pos, Part[i].transform.position))
            {
                closestDist = Vector2.Distance(pos, Part[i].transform.position);
                idx = i;
            }
        }
        return Part[idx].transform;
    }

    public override void CountForQuest()
    {
        base.CountForQuest();
        // Unlike OnEnable, this activates and re-parents every part. A part is only moved where a
        // stored position exists for its index.
        for (var i = 0; i < Part.Count; i++)
        {
            Part[i].gameObject.SetActive(true);
            Part[i].transform.SetParent(ViewObj);
            if (i < PositionPart.Count)
            {
                Part[i].transform.localPosition = PositionPart[i];
            }
        }
    }

    /// <summary>
    /// Editor menu action that rebuilds both lists from ViewObj's direct children that carry
    /// EnemyTriggerDam. Adding to both lists in the same step keeps their indexes matched.
    /// </summary>
    [ContextMenu("Load part")]
    public void FindPart()
    {
        Part.Clear();
        PositionPart.Clear();
        for (int i = 0; i < ViewObj.childCount; i++)
        {
            var part = ViewObj.GetChild(i).GetComponent<EnemyTriggerDam>();
            if (part)
            {
                PositionPart.Add(ViewObj.GetChild(i).localPosition);
                Part.Add(part);
            }
        }
    }
}
