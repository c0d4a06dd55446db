/*
 * Recycling scroller that splits DataShow into chunks of _itemPerGroup items and shows a window of
 * them on a fixed ring of GroupRecycle rows. OnDrag records a direction and a clamped speed,
 * Update decays that speed and moves every row, and CheckChangeItem watches the middle row. Once
 * the middle row crosses zero in the drag direction, RecyleGroup moves the row at one end to the
 * other, shifts CurrentIndex and loads the chunk two steps beyond it. GetSize must be run from the
 * context menu first, because it sets the sizes, spacing and _limitPosition used for layout and
 * end stops. Rows 0 to 4 are indexed directly in several places, so GroupOfItem is expected to
 * hold five rows.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class ScrollRecycleController : MonoBehaviour, IDragHandler
{
	public enum Direction
	{
		None, Left, Right, Up, Down,
	}

	public enum TypeMovement
	{
		Horizontal, Vertical, Both,
	}

	[Header("Ref of scroll")]
	[SerializeField] float _increase = 5f;
	List<IItemShowable> _dataShow;
	public List<IItemShowable> DataShow
	{
		get { return _dataShow; }
		set
		{
			// FillData fills the rows for chunk 0, then the setter moves CurrentIndex to 1 without
			// refilling them.
			_dataShow = value;
			FillData();
			CurrentIndex = 1;
		}
	}

	public Direction Dir
	{
		get { return _dir; }
		set
		{
			_dir = value;
			switch (_dir)
			{
				case Direction.Left:
					break;
				case Direction.Right:
					break;
			}
		}
	}

	[Header("Status of current scroll")]
	[SerializeField] Direction _dir;
	[SerializeField] TypeMovement _type;
	[SerializeField] Vector2 _speed;
	[SerializeField] Vector2 _limitSpeed;
	[Header("Size data")]
	[SerializeField] Vector2 _sizeMaskShow;
	[SerializeField] Vector2 _sizeGroup;
	[SerializeField] Vector2 _distanceBetweenGroup;
	/// <summary>
	/// Set by GetSize; it bounds how far the middle row may travel at the first and last chunks.
	/// </summary>
	[SerializeField] float _limitPosition;
	[Header("Data child group")]
	[SerializeField] int _itemPerGroup;
	[SerializeField] int _currentIndex;
	[SerializeField] int _indexGroupTarget;
	[SerializeField] Vector2 _spacePerContent;
	/// <summary>
	/// Entry i is the i-th run of _itemPerGroup consecutive items from DataShow.
	/// </summary>
	List<List<IItemShowable>> _groupData = new List<List<IItemShowable>>();
	int CurrentIndex
	{
		get { return _currentIndex; }
		set
		{
			// Also toggles the arrows, showing next only while a later chunk exists and previous
			// only above index 0; for example, with 3 chunks, index 2 hides next.
			_currentIndex = value;
			if (_nextButton)
			{
				_nextButton.SetActive(_currentIndex < NumberTabGroup - 1);
			}
			if (_previousButton)
			{
				_previousButton.SetActive(_currentIndex > 0);
			}
		}
	}
	public int NumberTabGroup
	{
		get
		{
			return _groupData.Count;
		}
	}

	[SerializeField] GameObject _nextButton;
	[SerializeField] GameObject _previousButton;

	public GroupRecycle GroupUse;
	public List<GroupRecycle> GroupOfItem;
	bool _isHoldHand;

	private void Awake()
	{

	}

	private void OnEnable()
	{
		// The rows are laid out again every time the object is enabled, which also resets
		// CurrentIndex to 1.
		InitPositionVertical();
	}

	private void Update()
	{
		// Speed shrinks toward zero by deltaTime each frame, so a drag glides on briefly.
		_speed = Vector2.MoveTowards(_speed, Vector2.zero, Time.deltaTime);
		// This is the end stop: at the first chunk moving down, or the last moving up, motion
		// halts once row 2 passes the ±_limitPosition bound.
		if ((_currentIndex <= 0 && ((GroupOfItem[2]).transform.localPosition.y <= _limitPosition && _dir == Direction.Down))
			|| (_currentIndex >= _groupData.Count - 1 && ((GroupOfItem[2]).transform.localPosition.y >= -_limitPosition && _dir == Direction.Up)))
			return;

		for (int i = 0; i < GroupOfItem.Count; i++)
		{
			GroupOfItem[i].transform.Translate(_speed);
		}
		// (Count - 1) / 2 is the middle row, index 2 for five rows.
		CheckChangeItem(GroupOfItem[(GroupOfItem.Count - 1) / 2].transform);
	}

	public void SetupShowData(Action<IItemShowable> showDataFunc)
	{
		for (int i = 0; i < GroupOfItem.Count; i++)
		{
			GroupOfItem[i].SetupShowData(showDataFunc);
		}
	}

	private void CheckChangeItem(Transform group)
	{
		bool check = false;

		switch (Dir)
		{
			case Direction.Right:
				// Left and Down trigger when the middle row goes below epsilon, and Right and Up
				// when it goes above.
				check = group.localPosition.x > float.Epsilon;
				break;
			case Direction.Left:
				check = group.localPosition.x < float.Epsilon;
				break;
			case Direction.Down:
				check = group.localPosition.y < float.Epsilon;
				break;
			case Direction.Up:
				check = group.localPosition.y > float.Epsilon;
				break;
			default:
				break;
		}

		if (check)
		{
			RecyleGroup();
			// Recurses because one fast frame can carry rows past several slots; each pass
			// recycles one row and then tests the new middle row.
			CheckChangeItem(GroupOfItem[(GroupOfItem.Count - 1) / 2].transform);
		}
	}

	public void UpdateAllItem()
	{
		GroupOfItem.ForEach(group => group.UpdateAllItem());
	}

	[ContextMenu("Size")]
	public void GetSize()
	{
		Rect maskRect = GetComponent<RectTransform>().rect;
		Rect groupRect = (GroupUse).GetComponent<RectTransform>().rect;
		_sizeMaskShow = maskRect.size;
		_sizeGroup = groupRect.size;
		// Spacing is group size plus padding; for example, a group 200 high with 20 padding gives
		// 220.
		_distanceBetweenGroup = _sizeGroup + _spacePerContent;
		// Example: a 600 mask, a 200 group and 220 spacing give 300 + 100 - 220 = 180.
		_limitPosition = _sizeMaskShow.y / 2 + _sizeGroup.y / 2 - _distanceBetweenGroup.y;
	}

	[ContextMenu("Init Position Horizontal")]
	public void InitPositionHorizontal()
	{
		Vector2 posGroup = Vector2.zero;
		// Centres the rows on x = 0; for example, five rows 220 apart start at -440.
		posGroup.x = -_distanceBetweenGroup.x * (GroupOfItem.Count - 1) / 2;
		GroupOfItem[0].transform.localPosition = posGroup;
		for (int indexButton = 1; indexButton < GroupOfItem.Count; indexButton++)
		{
			posGroup.x += _distanceBetweenGroup.x;
			GroupOfItem[indexButton].transform.localPosition = posGroup;
		}
	}

	[ContextMenu("Init Position Vertical")]
	private void InitPositionVertical()
	{
		Vector2 posGroup = Vector2.zero;
		CurrentIndex = 1;
		// The first row sits half a mask plus half a group above the centre, and each later row is
		// one spacing lower.
		posGroup.y = _sizeMaskShow.y / 2 + _sizeGroup.y / 2;
		GroupOfItem[0].transform.localPosition = posGroup;
		for (int indexButton = 1; indexButton < GroupOfItem.Count; indexButton++)
		{
			posGroup.y -= _distanceBetweenGroup.y;
			GroupOfItem[indexButton].transform.localPosition = posGroup;
		}
	}

	void IncreasementIndex()
	{
		switch (_dir)
		{
			case Direction.Left:
			case Direction.Up:
				// Left and Up advance to later chunks, while Right and Down go back.
				CurrentIndex++;
				break;
			case Direction.Right:
			case Direction.Down:
				CurrentIndex--;
				break;
		}
	}

	[ContextMenu("Change position group")]
	public void RecyleGroup()
	{
		IncreasementIndex();
		int max = GroupOfItem.Count;
		GroupRecycle neighbourGroup = null;
		Vector3 vecTarget = Vector3.zero;
		switch (_dir)
		{
			case Direction.Left:
			case Direction.Up:
				// Moving forward, the first row goes to the end and is placed one spacing past the
				// old last row.
				GroupRecycle firstGroup = GroupOfItem[0];
				GroupOfItem.RemoveAt(0);
				GroupOfItem.Add(firstGroup);
				neighbourGroup = GroupOfItem[max - 2];
				vecTarget = neighbourGroup.transform.localPosition;
				switch (_type)
				{
					case TypeMovement.Horizontal:
						vecTarget.x += _distanceBetweenGroup.x;
						break;
					case TypeMovement.Vertical:
						vecTarget.y -= _distanceBetweenGroup.y;
						break;
				}
				firstGroup.transform.localPosition = vecTarget;
				{
					// The recycled row takes the chunk two after the new CurrentIndex, for example
					// chunk 5 at index 3; out of range, null hides all its slots.
					int indexTemp = CurrentIndex + 2;
					if (0 <= indexTemp && indexTemp < _groupData.Count)
					{
						firstGroup.ChangeItem(_groupData[indexTemp], indexTemp);
					}
					else
					{
						firstGroup.ChangeItem(null, -1);
					}
				}
				break;

			case Direction.Right:
			case Direction.Down:
				// Moving back mirrors this: the last row moves to the front, one spacing before
				// the old first row, and loads chunk CurrentIndex - 2.
				GroupRecycle lastGroup = GroupOfItem[max - 1];
				GroupOfItem.RemoveAt(max - 1);
				GroupOfItem.Insert(0, lastGroup);
				neighbourGroup = GroupOfItem[1];
				vecTarget = neighbourGroup.transform.localPosition;
				switch (_type)
				{
					case TypeMovement.Horizontal:
						vecTarget.x -= _distanceBetweenGroup.x;
						break;
					case TypeMovement.Vertical:
						vecTarget.y += _distanceBetweenGroup.y;
						break;
				}
				lastGroup.transform.localPosition = vecTarget;
				{
					int indexTemp = CurrentIndex - 2;
					if (0 <= indexTemp && indexTemp < _groupData.Count)
					{
						lastGroup.ChangeItem(_groupData[indexTemp], indexTemp);
					}
					else
					{
						lastGroup.ChangeItem(null, -1);
					}
				}
				break;
		}
	}

	public void FillData()
	{
		ClearData();
		CreateGroup();
		CurrentIndex = 0;
		_indexGroupTarget = CurrentIndex;
		FillDataToGroup();
	}

	void ClearData()
	{
		if (_groupData == null)
		{
			_groupData = new List<List<IItemShowable>>();
		}
		else
		{
			// Each inner list is emptied before the outer list is cleared.
			_groupData.ForEach(group => group.Clear());
			_groupData.Clear();
		}
	}

	void CreateGroup()
	{
		// j counts within the current chunk and k is the chunk index, and a chunk starts whenever
		// j is 0; for example, 7 items with 3 per group give chunks of 3, 3 and 1.
		for (int i = 0, j = 0, k = -1; i < _dataShow.Count; i++)
		{
			if (j == 0)
			{
				k++;
				_groupData.Add(new List<IItemShowable>());
			}
			_groupData[k].Add(_dataShow[i]);
			if ((j + 1) % _itemPerGroup == 0)
			{
				j = -1;
			}
			j++;
		}
	}

	void FillDataToGroup()
	{
		// At index 0 or below, the rows show chunks -1 to 3 with row 0 blank. At the last chunk,
		// rows 0 to 3 take the last four chunks in descending order and row 4 is blank. Otherwise,
		// the rows show CurrentIndex - 2 to CurrentIndex + 2.
		if (CurrentIndex <= 0)
		{
			ShowItem(0, -1);
			ShowItem(1, 0);
			ShowItem(2, 1);
			ShowItem(3, 2);
			ShowItem(4, 3);
		}
		else if (CurrentIndex >= _groupData.Count - 1)
		{
			ShowItem(0, _groupData.Count - 1);
			ShowItem(1, _groupData.Count - 2);
			ShowItem(2, _groupData.Count - 3);
			ShowItem(3, _groupData.Count - 4);
			ShowItem(4, -1);
		}
		else
		{
			ShowItem(0, CurrentIndex - 2);
			ShowItem(1, CurrentIndex - 1);
			ShowItem(2, CurrentIndex);
			ShowItem(3, CurrentIndex + 1);
			ShowItem(4, CurrentIndex + 2);
		}
	}

	void ShowItem(int indexGroup, int index)
	{
		// An out-of-range index passes an empty list, which hides every slot in that row.
		if (_groupData.Count > index && index >= 0)
			GroupOfItem[indexGroup].ChangeItem(_groupData[index], index);
		else
			GroupOfItem[indexGroup].ChangeItem(new List<IItemShowable>(), index);
	}

	public void OnDrag(PointerEventData eventData)
	{
		// A drag is ignored once the index has passed either end in the last recorded direction.
		if (((_dir == Direction.Down || _dir == Direction.Right) && _currentIndex <= -1)
			|| ((_dir == Direction.Up || _dir == Direction.Left) && _currentIndex >= _groupData.Count))
			return;
		// The drag delta is scaled by the fixed step; for example, a 50 pixel delta with a 0.02
		// step gives a speed of 1.
		Vector2 speedTemp = eventData.delta * Time.fixedDeltaTime;
		switch (_type)
		{
			case TypeMovement.Horizontal:
				// Only the axis set by _type is kept and clamped to _limitSpeed; with Both, the
				// direction stays as it was and the speed is not clamped.
				Dir = speedTemp.x < 0 ? Direction.Left : Direction.Right;
				speedTemp.x = Mathf.Clamp(speedTemp.x, -_limitSpeed.x, _limitSpeed.x);
				speedTemp.y = 0;
				break;
			case TypeMovement.Vertical:
				Dir = speedTemp.y < 0 ? Direction.Down : Direction.Up;
				speedTemp.y = Mathf.Clamp(speedTemp.y, -_limitSpeed.y, _limitSpeed.y);
				speedTemp.x = 0;
				break;
			default:
				break;
		}
		_speed = speedTemp;
		// Checked immediately so a drag can recycle rows before the next Update.
		CheckChangeItem(GroupOfItem[(GroupOfItem.Count - 1) / 2].transform);
	}
}
