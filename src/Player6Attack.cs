/*
 * Fires a ship's bullets as a short staggered burst. Each attack starts a coroutine that uses the
 * slots of the current bullet level in random order across _numberTimeFire volleys spaced
 * _eachStep apart. When there is at least one volley, every slot fires exactly once. Each bullet
 * gets a random sprite, and enabling or disabling the ship shows or hides its weapon trail and
 * clears both trail renderers.
 */
using System.Collections;
using System.Collections.Generic;
using Sydelio.Common;
using UnityEngine;
using Xft;

public class Player6Attack : PlayerAttack
{
    [Header("MODIFIED FIRE")]
    [SerializeField] private Sprite[] _Bullets;
    public XWeaponTrail Trail;
    [SerializeField] private TrailRenderer _leftRenderer;
    [SerializeField] private TrailRenderer _rightRenderer;
    [SerializeField] private float _eachStep = 0.1f;
    [SerializeField] private int _numberTimeFire = 3;
    [SerializeField] private int _maximumFire = 2;

    public override void OnEnable()
    {
        base.OnEnable();
        if (Trail && Trail.mMeshObj != null)
        {
            Trail.mMeshObj.gameObject.SetActive(true);
        }
    }

    public override void OnDisable()
    {
        base.OnDisable();
        if (Trail && Trail.mMeshObj != null)
        {
            Trail.mMeshObj.gameObject.SetActive(false);
        }

        // Clearing keeps old trail segments from streaking across when the ship is enabled again
        // at another position.
        _leftRenderer.Clear();
        _rightRenderer.Clear();
    }

    public override void AttackByButtlet()
    {
        StartCoroutine(Fire());
    }

    private IEnumerator Fire()
    {
        var step = Yielders.Get(_eachStep);
        var level = BulletLevelsPositionData.LevelPositionInfors[BulletLevel].Infors;

        FireRate = BulletLevelsPositionData.LevelPositionInfors[BulletLevel].FireRate;
        var allIndex = new List<int>();
        for (int i = 0; i < level.Count; i++)
        {
            allIndex.Add(i);
        }
        for (int i = 0; i < _numberTimeFire; i++)
        {
            // Integer Random.Range excludes its maximum, so with _maximumFire 2 each early volley
            // fires exactly one bullet. The final volley fires whatever remains, so 5 slots over 3
            // volleys gives 1, 1, 3.
            int number = i == _numberTimeFire-1 ? allIndex.Count : Random.Range(1, _maximumFire);

            for (int j = 0; j < number; j++)
            {
                if (allIndex.Count <= 0)
                    break;
                var random = Random.Range(0, allIndex.Count);

                var theElement = allIndex[random];

                Bullet = Singleton<BulletPool>.Instance.Pool.Spawn(BulletPrefab, AttackTrans.position + level[theElement].Offset, Quaternion.Euler(level[theElement].Angle)).transform;

                // Per-bullet damage is Damage times the slot's DamScale times RatIncrease.
                Bullet.GetComponent<PlayerBullet>().InitBullet(Damage * level[theElement].DamScale * RatIncrease, PlayerIndex,_Bullets[Random.Range(0,_Bullets.Length)]);

                Bullet.localScale = Vector3.one * level[theElement].SizeScale;

                // Removing the chosen index keeps a slot from firing twice in one burst.
                allIndex.RemoveAt(random);
            }
            yield return step;
        }
    }
}
