/*
 * Holds scene-wide tuning values and effect prefab lists behind a static Instance set in Awake. It
 * also turns grid cells into world positions centred on the LevelManager transform, and reuses
 * pooled components. Center is computed in Awake, so GetRowCollPosition gives the intended layout
 * only after Awake has run.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameConfig : MonoBehaviour
{
    public static GameConfig Instance;

    public const string PageShowAnim = "Show";
    public const string PageHideAnim = "Hide";

    public float BulletMoveRangX = 3f;
    public float BulletMoveRangY = 3f;
    public float DistanceX = 1f;
    public float DistanceY = 1f;
    public static int MoveMode = 1;
    public int NumLevelOfGame = 20;
    public int NumBossOffGame = 3;
    public int NumShipOfGame = 5;
    public int NumDroneOfGame = 5;

    [HideInInspector] public Vector3 Center;

    public Transform LevelManager;

    [Header("PLAYER BULLET HIT EFFECT")]
    public List<GameObject> PlayerBulletHitEffects;

    [Header("PLAYER FIRE EFFECT")]
    public List<GameObject> PlayerFireEffects;

    [Header("PLAYER TAIL EFFECT")]
    public List<GameObject> PlayerTailEffects;

    [Header("ENEMY DIE EFFECT")]
    public List<GameObject> EnemyDieEffects;

    [Header("GET COIN EFFTECT")]
    public GameObject GetCoinEffects;

    public static float Sensitive
    {
        get { return PlayerPrefs.GetFloat("Sensitive", 1f); }
        set { PlayerPrefs.SetFloat("Sensitive", value); }
    }

    private void Awake()
    {
        Instance = this;
        // Center assumes a grid seven cells wide: with DistanceX 1, Center.x = 3.5 - 0.5 = 3, so
        // columns 0..6 map to x -3..3 around the LevelManager.
        Center.x = DistanceX * 7 / 2f - DistanceX / 2f;
        // With DistanceY 1, Center.y = -3.5, so row 0 lands 3.5 above the LevelManager (0 -
        // (-3.5)), and each later row steps down by DistanceY.
        Center.y = -DistanceY * 7 / 2f;
    }

    public Vector3 GetRowCollPosition(Cell cell)
    {
        return new Vector3(cell.Coll * DistanceX - Center.x + LevelManager.position.x,
            -cell.Row * DistanceY - Center.y + LevelManager.position.y);
    }

    public T ItemPool<T>(T item, List<T> lsItem, Transform parent) where T : MonoBehaviour
    {
        // Reuses the first inactive entry; only when every entry is active does it instantiate and
        // append, so the list grows to the peak number active at once.
        for (var i = 0; i < lsItem.Count; i++)
            if (!lsItem[i].gameObject.activeInHierarchy)
            {
                lsItem[i].gameObject.SetActive(true);
                return lsItem[i];
            }

        var created = Instantiate(item, parent);
        created.gameObject.SetActive(true);

        lsItem.Add(created);

        return created;
    }
}
