/*
 * Scrolls a horizontal strip of reward icons endlessly and lets the player fling it. GetReward
 * fills the icons with the cards a treasure type can give and turns the layout group on so they
 * are laid out. Update then moves every child, moves a cell that passes the edge to the opposite
 * end, and adjusts speed. Pointer handlers set _speed and _direct from drag distance over drag
 * time, CheckStop halts the strip while a held pointer stays still, and SpeedDown eases it back to
 * a crawl of 1 after release. _lefty and _righty hold the current end cells and must be refreshed
 * after any wrap or re-layout.
 */
using System.Collections.Generic;
using Sydelio.Common;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ShowTreasureReward : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IDragHandler
{
    #region Param
    [SerializeField] private float _speed;
    [SerializeField] private List<GameObject> _lsReward;
    [SerializeField] private List<TreasureRewardIcon> _lsRewardIcon;
    [SerializeField] private GameObject _lefty;
    [SerializeField] private GameObject _righty;
    [SerializeField] private List<StarType> _lsCard;
    [SerializeField] private List<int> _lsCardIndex = new List<int>();
    [SerializeField] private HorizontalLayoutGroup _layout;
    [SerializeField] private bool _isActive;
    [SerializeField] private Direct _direct;
    [SerializeField] private float _spacing;
    /// <summary>
    /// Width in local units of one cell. It is added to _spacing to get the step between neighbours
    /// when a cell wraps; with spacing 10 the step is 135.
    /// </summary>
    private const int cellSize = 125;

    private enum Direct
    {
        Left = -1,
        Right = 1
    }

    private Vector2 _startPos;
    [SerializeField] private Vector2 _lastPos;
    [SerializeField] private Vector2 _curPos;
    private bool _isDragging;
    private float _dragTime;
    public float limitX;
    public float maxSpeed;
    public float speedDown;

    #endregion


    #region Init

    /// <summary>
    /// Editor-time defaults. Both ends start at the first child, so GetPoint or ResetPoint must run
    /// before wrapping compares against them.
    /// </summary>
    private void Reset()
    {
        _speed = 1f;
        _lsReward = GameHelper.GetAllChilds(transform);
        GetLsRewardIcon();
        _lefty = _lsReward[0];
        _righty = _lsReward[0];
        limitX = 800f;
        _layout = GetComponent<HorizontalLayoutGroup>();
        _spacing = _layout.spacing;
        maxSpeed = 20f;
        speedDown = 15f;
    }

    /// <summary>
    /// Takes the first Count - 3 children as icons, so the last three children of the strip are
    /// never filled with rewards. The list is appended to, not cleared.
    /// </summary>
    private void GetLsRewardIcon()
    {
        for (int i = 0; i < _lsReward.Count - 3; i++)
        {
            _lsRewardIcon.Add(transform.GetChild(i).GetComponent<TreasureRewardIcon>());
        }
    }

    private void Start()
    {
        GetReward((int)TreasureType.Bad);
    }

    public void GetReward(int treasureType)
    {
        _layout.enabled = true;
        FindCardShow(treasureType);
        for (int i = 0; i < _lsRewardIcon.Count; i++)
        {
            _lsRewardIcon[i].gameObject.SetActive(false);
        }

        // Each found card index fills the icon at the same position, so _lsRewardIcon needs at
        // least as many entries as _lsCardIndex. Icons beyond the found cards stay hidden.
        for (int i = 0; i < _lsCardIndex.Count; i++)
        {
            _lsRewardIcon[i].gameObject.SetActive(true);
            CardInfo cardInfo = MonoService<GameData>.Instance.CardData.GetInfo(_lsCardIndex[i]);
            _lsRewardIcon[i].icon.sprite = cardInfo.IconShow;
            // Star types start at 1, so star minus one indexes the frame sprites.
            _lsRewardIcon[i].frame.sprite =
                DataConfig.Instance.BoundRewardIconCards[
                    (int)MonoService<GameData>.Instance.CardData.GetStarType(_lsCardIndex[i]) - 1];
            _lefty = _lsReward[0];
            _righty = _lsReward[_lsReward.Count - 1];
        }
    }

    /// <summary>
    /// For each star type the treasure can reward, collects every card type that has a card of that
    /// star. HasCard returns -1 for no match and is called again to fetch the index to store. A
    /// reward list of two stars across three card types can yield up to six indices.
    /// </summary>
    private void FindCardShow(int treasureType)
    {
        _lsCardIndex.Clear();
        _lsCard = MonoService<GameData>.Instance.TreasureData.lsTreasureInfor[treasureType].lsTreasureReward();
        for (int i = 0; i < _lsCard.Count; i++)
        {
            foreach (CardType cardType in System.Enum.GetValues(typeof(CardType)))
            {
                if (MonoService<GameData>.Instance.CardData.HasCard(cardType, _lsCard[i]) != -1)
                {
                    _lsCardIndex.Add(MonoService<GameData>.Instance.CardData.HasCard(cardType, _lsCard[i]));
                }
            }
        }
    }

    #endregion

    #region Moving

    /// <summary>
    /// Shifts each child along world x by _speed per second in the sign of _direct, so Left (-1)
    /// moves the strip left.
    /// </summary>
    private void Move()
    {
        for (int i = 0; i < _lsReward.Count; i++)
        {
            _lsReward[i].transform.position += Vector3.right * _speed * (int) _direct * Time.deltaTime;
        }
    }

    /// <summary>
    /// Only widens the ends: a visible cell replaces _lefty or _righty when it lies further out,
    /// and hidden cells are ignored. After a wrap, the moved cell is both the old end and the new
    /// far edge, so one pass corrects both ends.
    /// </summary>
    private void GetPoint()
    {
        for (int i = 0; i < _lsReward.Count; i++)
        {
            if (_lsReward[i].gameObject.activeInHierarchy)
            {
                if (_lsReward[i].transform.position.x < _lefty.transform.position.x)
                {
                    _lefty = _lsReward[i];
                }

                if (_lsReward[i].transform.position.x > _righty.transform.position.x)
                {
                    _righty = _lsReward[i];
                }
            }
        }
    }
    public void ResetPoint()
    {
        _lefty = _lsReward[0];
        _righty = _lsReward[_lsReward.Count - 1];
    }

    /// <summary>
    /// With _direct Left the bound is -limitX. With the default 800, a cell whose local x drops
    /// below -800 jumps one step right of the rightmost cell.
    /// </summary>
    private void ResetPosWhenLeft()
    {
        if (_lefty.transform.localPosition.x < limitX * (int)_direct)
        {
            _lefty.transform.localPosition = _righty.transform.localPosition +
                                             Vector3.right * (cellSize + _spacing);
            GetPoint();
        }
    }

    /// <summary>
    /// Mirror of the left wrap, tested against +limitX, placing the cell one step left of the
    /// leftmost cell.
    /// </summary>
    private void ResetPosWhenRight()
    {
        if (_righty.transform.localPosition.x > limitX)
        {
            _righty.transform.localPosition = _lefty.transform.localPosition +
                                              Vector3.left * (cellSize + _spacing);
            GetPoint();
        }
    }

    /// <summary>
    /// Only the leading edge can leave the bounds, so the direction picks which end to test.
    /// </summary>
    private void ResetPos()
    {
        if (_direct == Direct.Left)
        {
            ResetPosWhenLeft();
        }
        else
        {
            ResetPosWhenRight();
        }
    }

    /// <summary>
    /// The layout is off while paused. On resume it re-lays out the cells, and the ends fall back
    /// to the first and last child until the next wrap calls GetPoint.
    /// </summary>
    private void OnApplicationPause(bool pauseStatus)
    {
        _layout.enabled = !pauseStatus;
        if (_layout.enabled)
        {
            ResetPoint();
        }
    }

    #endregion

    #region Drag

    /// <summary>
    /// Stops the strip on touch. SpeedDown raises it back to 1 on the next frame, until OnDrag
    /// marks dragging.
    /// </summary>
    public void OnPointerDown(PointerEventData eventData)
    {
        _startPos = Input.mousePosition;
        _speed = 0f;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        _isDragging = false;
        _dragTime = 0f;
        _lastPos = _curPos = Vector2.zero;
    }

    /// <summary>
    /// After release, speed decays by speedDown per second to a floor of 1. With the defaults, a
    /// speed of 20 falls to 1 in about 1.3 seconds.
    /// </summary>
    private void SpeedDown()
    {
        if (!_isDragging)
        {
            if (_speed > 1f)
            {
                _speed -= Time.deltaTime * speedDown;
            }
            else
            {
                _speed = 1f;
            }
        }
    }

    /// <summary>
    /// Speed is the total horizontal distance from the touch point divided by accumulated drag
    /// time, over 100, and capped at maxSpeed: 300 pixels in 0.5 s gives 6. A delta of zero picks
    /// Right.
    /// </summary>
    public void OnDrag(PointerEventData eventData)
    {
        _isDragging = true;
        _dragTime += Time.deltaTime;
        var delta = Input.mousePosition.x - _startPos.x;

        _speed = Mathf.Abs(delta) / _dragTime / 100;
        if (_speed > maxSpeed)
        {
            _speed = maxSpeed;
        }

        _direct = delta < 0 ? Direct.Left : Direct.Right;
    }

    /// <summary>
    /// While the pointer is held, a mouse x change of 0.1 or less since the last frame sets speed
    /// to 0. A held but still finger therefore stops the strip.
    /// </summary>
    private void CheckStop()
    {
        if (_isDragging)
        {
            _lastPos = _curPos;
            _curPos = Input.mousePosition;
            var delta = _curPos.x - _lastPos.x;
            if (Mathf.Abs(delta) <= 0.1f)
            {
                _speed = 0;
            }
        }
    }

    #endregion


    #region Update

    /// <summary>
    /// Wrapping runs right after moving, so a cell that crosses the edge is moved before the frame
    /// is drawn. CheckStop and SpeedDown then set the speed used on the next frame.
    /// </summary>
    private void Update()
    {
        Move();
        ResetPos();
        CheckStop();
        SpeedDown();
    }

    #endregion
}
