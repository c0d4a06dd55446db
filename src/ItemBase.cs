/*
 * Pickup dropped in play (tag "I"). SetItem gives it its id, which ItemCheckRegion reads when the
 * player comes near: 0 super shot, 1 bullet level, 3 Halloween item, any other id a ship (id - 2).
 * Its two ItemsData sprites spin opposite ways. It drifts down the screen, bouncing off the sides,
 * and goes back to the item pool once it falls below the bottom.
 */
using Sydelio.Common;
using UnityEngine;

public class ItemBase : MonoBehaviour
{
    [SerializeField] protected SpriteRenderer _inRotate;
    [SerializeField] protected SpriteRenderer _outRotate;
    [SerializeField] private float _moveSpeed = 1.5f;
    [SerializeField] private float _rotateSpeed = 180f;

    protected Vector3 _direct = Vector3.down;
    protected Transform _trans;
    private int _id;
    private bool _isDropped;

    protected virtual void Awake()
    {
        _trans = transform;
    }

    private void OnEnable()
    {
        _isDropped = false;
    }

    public int GetId()
    {
        return _id;
    }

    /// <summary>
    /// Takes the id and its sprites, then starts drifting down at a random slant.
    /// </summary>
    public virtual void SetItem(int id)
    {
        _id = id;
        var gameData = MonoService<GameData>.Instance;
        if (gameData && gameData.ItemsData != null && id >= 0 && id < gameData.ItemsData.Items.Count)
        {
            _inRotate.sprite = gameData.ItemsData.Items[id].InRotate;
            _outRotate.sprite = gameData.ItemsData.Items[id].OutRotate;
        }
        _direct = new Vector3(UnityEngine.Random.Range(-1f, 1f), -1f).normalized;
        _isDropped = true;
    }

    /// <summary>
    /// Only an item given its id moves.
    /// </summary>
    protected virtual void Update()
    {
        if (!_isDropped)
        {
            return;
        }

        var rotate = _rotateSpeed * Time.deltaTime;
        _inRotate.transform.Rotate(new Vector3(0, 0, rotate));
        _outRotate.transform.Rotate(new Vector3(0, 0, -rotate));

        var position = _trans.position + _direct * (_moveSpeed * Time.deltaTime);
        var rangeX = GameConfig.Instance.BulletMoveRangX;
        if (position.x > rangeX && _direct.x > 0 || position.x < -rangeX && _direct.x < 0)
        {
            _direct.x = -_direct.x;
        }
        _trans.position = position;

        if (position.y < -GameConfig.Instance.BulletMoveRangY - 1)
        {
            Singleton<ItemPool>.Instance.Despawn(_trans);
        }
    }
}
