using UnityEngine;

/// <summary>
/// Enemy whose Awake, OnEnable and hit damping are empty, so none of the base setup runs.
/// </summary>
public class BossShield : Enemy
{
    public override void Awake()
    {
    }

    public override void OnEnable()
    {
        //Don't want this for boss.
    }

    public override void DampingEffect()
    {
    }
}
