/*
 * Gift box of a GiftBox wave (tag "G", spawned by the enemy pool). It crosses the screen; bullets,
 * bombs and skills hit it through OnHitBullet, and once its hit points are gone it opens: it pays
 * its score and drops its item. Opened or gone off screen, it tells the wave loader and goes back
 * to the enemy pool one frame later.
 */
using System;
using System.Collections;
using Sydelio;
using Sydelio.Common;
using UnityEngine;

public class GiftBox : MonoBehaviour
{
    [SerializeField] private float _hp = 20f;
    [SerializeField] private int _score = 50;

    private float _curHp;
    private float _speed;
    private int _itemId;
    private bool _isRemoved;
    private bool _isFlying;
    private Vector3 _direct;
    private Action _onRemove;
    private Transform _trans;

    private void Awake()
    {
        _trans = transform;
    }

    private void OnEnable()
    {
        _curHp = _hp;
        _isRemoved = false;
        _isFlying = false;
        _onRemove = null;
    }

    /// <summary>
    /// Sets the flight and the dropped item; onRemove runs once, when the box opens or leaves.
    /// </summary>
    public void Init(Vector3 direct, float speed, int itemId, Action onRemove)
    {
        _direct = direct.normalized;
        _speed = speed;
        _itemId = itemId;
        _onRemove = onRemove;
        _isFlying = true;
    }

    public void OnHitBullet(float damage)
    {
        if (_isRemoved || !gameObject.activeInHierarchy)
        {
            return;
        }

        _curHp -= damage;
        if (_curHp <= 0)
        {
            Open();
        }
    }

    private void Update()
    {
        if (_isRemoved || !_isFlying)
        {
            return;
        }

        _trans.position += _direct * (_speed * Time.deltaTime);
        var limitX = Service<CameraService>.Instance.GetWidth() + 1.5f;
        var limitY = GameConfig.Instance.BulletMoveRangY + 1.5f;
        if (Mathf.Abs(_trans.position.x) > limitX || Mathf.Abs(_trans.position.y) > limitY)
        {
            Remove();
        }
    }

    private void Open()
    {
        Service<GamePlayState>.Instance.AddInGameScore(_score);
        var scorePool = Singleton<ScoreJumpPool>.Instance;
        if (_score > 0 && scorePool)
        {
            scorePool.SpawnScore().ViewScore(_trans.position, _score);
        }

        var item = Singleton<ItemPool>.Instance.SpawnItem();
        item.transform.position = _trans.position;
        item.SetItem(_itemId);
        Remove();
    }

    private void Remove()
    {
        _isRemoved = true;
        var onRemove = _onRemove;
        _onRemove = null;
        if (onRemove != null)
        {
            onRemove();
        }
        StartCoroutine(DespawnNextFrame());
    }

    private IEnumerator DespawnNextFrame()
    {
        yield return null;
        Singleton<EnemyPool>.Instance.Despawn(_trans);
    }
}
