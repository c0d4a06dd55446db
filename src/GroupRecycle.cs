/*
 * Holds one row of ItemShow slots that a scroller reuses. ChangeItem fills the first slots from a
 * data list and hides the rest, SetupShowData gives every slot the same display callback, and
 * UpdateAllItem refreshes each slot's selection state.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GroupRecycle : MonoBehaviour
{
	[HideInInspector]
	public Transform Trans;
	public ItemShow[] Items;

	RectTransform _rectTrans;
	public RectTransform RectTrans
	{
		// Falls back to GetComponent when Awake has not yet cached the RectTransform.
		get { return _rectTrans ?? GetComponent<RectTransform>(); }
	}
	int _indexGroup;
	public int IndexGroup
	{
		set { _indexGroup = value; }
	}

	private void Reset()
	{
		// In the editor, Reset collects one ItemShow per child in child order; a child without
		// ItemShow leaves a null slot.
		Items = new ItemShow[transform.childCount];
		for (int i = 0; i < transform.childCount; i++)
		{
			Items[i] = transform.GetChild(i).GetComponent<ItemShow>();
		}
	}

	private void Awake()
	{
		Trans = transform;
		_rectTrans = GetComponent<RectTransform>();
	}

	public void UpdateAllItem()
	{
		for (int i = 0; i < Items.Length; i++)
		{
			Items[i].UpdateSelectedOrNot();
		}
	}

	public void ChangeItem(List<IItemShowable> itemShow, int index)
	{
		for (int i = 0; i < Items.Length; i++)
		{
			// Example: four slots and three data items show slots 0 to 2 and hide slot 3, while
			// null data hides every slot.
			bool useData = itemShow != null && i < itemShow.Count;
			Items[i].gameObject.SetActive(useData);
			if (useData)
			{
				Items[i].Data = itemShow[i];
			}
		}
	}

	public void SetupShowData(Action<IItemShowable> itemShow)
	{
		for (int i = 0; i < Items.Length; i++)
		{
			Items[i].SetShowData(itemShow);
		}
	}
}
