/*
 * A step holds its CItem list, an optional background sound, and a table of COrder entries keyed
 * by order number. After loading, callers run OnDeserialize so that each item and order can finish
 * setting itself up. Character checks resolve an item's ItemId through IOManager's table of
 * instantiated objects. An object counts as a character when its Animator has a humanoid avatar.
 * Items are grouped by their OrderNo. The order table is extended by AddOrder or rebuilt with four
 * entries by ResetOrderNos.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class CStep
{
    public CStep()
    {
        Items = new List<CItem>();
        BackgroundSound = null;
        OrderTable = new Dictionary<int, COrder>();
    }


	public List<CItem> Items { get; set; }

    public CSound BackgroundSound { get; set; }

    public Dictionary<int, COrder> OrderTable { get; set; }


    /// <summary>
    /// Tolerates null collections, while the other methods assume Items is set.
    /// </summary>
    public void OnDeserialize()
    {
        if (Items != null)
        {
            foreach (CItem item in Items)
                item.OnDeserialize();
        }
        if (OrderTable != null)
        {
            foreach (COrder o in OrderTable.Values)
                o.OnDeserialize();
        }
    }

    public bool IsCharacter(CItem item)
    {
        bool result = false;

        // An unknown id is logged by IOManager and returns null, so an item without a live object
        // is not a character.
        CObject obj = IOManager.GetInstantiatedObject(item.ItemId);
        if (obj != null)
        {
            var anim = obj.gameObject.GetComponent<Animator>();
            result = anim != null && anim.avatar != null && anim.avatar.isHuman;
        }

        return result;
    }

    /// <summary>
    /// Looks each character up twice, once inside IsCharacter and once here. The result keeps the
    /// order of Items.
    /// </summary>
    public CObject[] GetCharacters()
    {
        List<CObject> retVal = new List<CObject>();

        foreach (CItem item in Items)
        {
            if (IsCharacter(item))
            {
                CObject obj =
                IOManager.GetInstantiatedObject(item.ItemId);

                retVal.Add(obj);
            }
        }

        return retVal.ToArray();
    }

	public CStep Add (CItem item)
	{
		Items.Add(item);
        return this;
	}

    public int FindIndex(CItem item)
    {
        return Items.IndexOf(item);
    }
	
	/// <summary>
	/// Linear search that returns the first item with this id, or null when none matches.
	/// </summary>
	public CItem FindItem(int itemId)
	{
		CItem result = null;
		
		foreach(CItem item in Items)
		{
			if (item.ItemId == itemId)
			{
				result = item;
				break;
			}
		}
		
		return result;
	}
	
	public bool ExistsItem (int itemId)
	{
		return FindItem (itemId) != null;
	}

    public bool CharacterExists()
    {
       bool result = false;
       foreach (CItem item in Items)
       {
            if (IsCharacter(item))
            {
                result = true;
                break;
            }
       }
       return result;
    }

	public void RemoveItem (CItem item)
	{
		Items.Remove (item);
	}

    /// <summary>
    /// Returns an empty array when no item has this order number.
    /// </summary>
    public CItem[] FindItemsAtOrder(int pOrderNo)
    {
        List<CItem> items = new List<CItem>();
        foreach(CItem item in Items)
        {
            if(item.OrderNo == pOrderNo)
            {
                items.Add(item);
            }
        }

        return items.ToArray();
    }

    /// <summary>
    /// The new key equals the current count, so contiguous keys 0 to 3 get 4 next. If that key
    /// already exists, Add throws and the exception is only logged.
    /// </summary>
    public void AddOrder()
    {
        try
        {
            int count = OrderTable.Count;
            OrderTable.Add(count, new COrder(count));
        }
        catch (Exception ex)
        {
            Debug.LogError(ex);
        }
    }

    /// <summary>
    /// Every item goes back to order 0, and the table is replaced by a new one holding exactly four
    /// orders, keyed 0 to 3.
    /// </summary>
    public void ResetOrderNos()
    {
        foreach (CItem item in Items) item.OrderNo = 0;
        OrderTable.Clear();
        OrderTable = null;
        OrderTable = new Dictionary<int, COrder>();
        for (int i = 0; i < 4;i++ )
            OrderTable.Add(i, new COrder(i));
    }

    /// <summary>
    /// Returns 0 for an empty list or when no item has a positive order number.
    /// </summary>
    public int GetMaxOrderNo()
    {
        int result = 0;
        foreach (CItem item in Items)
        {
            if (item.OrderNo > result)
                result = item.OrderNo;
        }
        return result;
    }

    public static implicit operator bool(CStep pStep)
    {
        return !(pStep == null);
    }
}
