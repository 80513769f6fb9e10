using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System;
using UnityEngine.UI;

/// <summary>
/// Manages a row of slots whose items can be dragged to reorder them; order[i] holds the ID of the
/// item now in slot i.
/// </summary>
public class SlotsController : MonoBehaviour {

    public string itemPrefab;
    GameObject itemPrototype;

    public List<int> order;
    public GameObject slotsContainer;
    public List<GameObject> slots;
    public List<GameObject> itemsInSlots;
    public List<GameObject> itemsInFixedDefaultOrder;
    public Transform tempSlot;

    public Button btnReset;
    public Button btnShuffle;

    int nSlots;
    public event Action<int> ItemAdded;

    public event Action ListOrderChanged;

    void Awake()
    {
        if (itemPrefab != null)
        {
            itemPrototype = Resources.Load<GameObject>(itemPrefab);
        }

        nSlots = 0;
        if (slots != null)
        {
            nSlots = slots.Count;
        }

        itemsInSlots = new List<GameObject>();
        order = new List<int>();

        for (int i = 0; i < nSlots; i++)
        {
            slots[i].GetComponent<ObjectItemSlot>().ItemDropHandler += OnItemDropped;
            // itemsInFixedDefaultOrder must have at least as many entries as slots, or this
            // indexing throws.
            itemsInFixedDefaultOrder[i].GetComponent<ObjectItemDragHandler>().BeginDragHandler += OnBeginDrag;
            itemsInFixedDefaultOrder[i].GetComponent<ObjectItemDragHandler>().DropOutsideSlotHandler += OnItemDropOutsideSlots;
            // Each slot is expected to already contain its item as its first child.
            itemsInSlots.Add(slots[i].transform.GetChild(0).gameObject);
            order.Add(i);
        }

        if (btnReset != null)
        {
            btnReset.onClick.AddListener(ResetObjectOrder);  // for simple debugging
        }

        if (btnShuffle != null)
        {
            btnShuffle.onClick.AddListener(Shuffle);  // for simple debugging
        }
        
    }

    void OnItemDropped()
    {

        if (ObjectItemDragHandler.objDragged != null)
        {
            int srcTransID = ObjectItemSlot.srcSlotID;
            int destTransID = ObjectItemSlot.dropSlotID;

            if (destTransID != -1)
            {
                // progresse the direction of movemetn from and to
                int moveDir = Math.Sign(destTransID - srcTransID);

                // all the empty slot is going to be filled with content in the adjecaent immediate slot with the order 
                // strictly in the increasing or decreasing sequence

                    int iterator = srcTransID;
                    int j = srcTransID;

                    // Each item between source and destination moves one slot toward the source to
                    // fill the gap; for example dragging from 1 to 3 moves item 2 into slot 1 and
                    // item 3 into slot 2.
                    while (j != destTransID)
                    {
                        j = iterator + moveDir;
                        itemsInSlots[j].transform.SetParent(slots[iterator].transform);
                        LeanTween.move(itemsInSlots[j], slots[iterator].transform.position, 0.2f);
                        iterator = iterator + moveDir;
                    }

                // need to be separated since outside has different parent container
                LeanTween.move(ObjectItemDragHandler.objDragged, slots[destTransID].transform.position, 0.2f);
                SetParentDelayed(ObjectItemDragHandler.objDragged.transform, slots[destTransID].transform, 0.0f);

                // The delays start just after the 0.2 s tweens so children are in their final
                // slots when scanned; the order is rebuilt before the object list.
                ReorderList(0.21f);
                RefreshItemObjectArray(0.22f);
                
            }
        }
    }

    void SetParentDelayed(Transform objTransform, Transform slotTransform, float delay)
    {
        StartCoroutine(Cor_SetParentDelayed(objTransform, slotTransform, delay));
    }

    IEnumerator Cor_SetParentDelayed(Transform objTransform, Transform slotTransform, float delay)
    {
        yield return new WaitForSeconds(delay);
        objTransform.transform.SetParent(slotTransform);
    }

    void RefreshItemObjectArray(float delay)
    {
        StartCoroutine(Cor_RefreshItemObjectArray(delay));
    }

    IEnumerator Cor_RefreshItemObjectArray(float delay)
    {
        yield return new WaitForSeconds(delay);

        for (int i = 0; i < nSlots; i++)
        {
            // GetComponentInChildren returns null for an empty slot, and .gameObject would then
            // throw.
            GameObject item = slots[i].GetComponentInChildren<ObjectItemDragHandler>().gameObject; // it is possile to be null after the object is destroyed - careful!
            itemsInSlots[i] = item;
        }
    }

    void ReorderList(float delay)
    {
        StartCoroutine(Cor_UpdateTurnOrderList(delay));
    }

    IEnumerator Cor_UpdateTurnOrderList(float delay)
    {
        yield return new WaitForSeconds(delay);

        // reorder by scanning the transform of each item of each slot
        for (int i = 0; i < nSlots; i++)
        {
            int id = slots[i].GetComponentInChildren<ObjectItemDragHandler>().ID;
            order[i] = id;
        }

        // trigger an event
        OnListOrderChanged();
    }

    void ResetObjectOrder()
    {
        for (int i = 0; i < nSlots; i++)
        {
            itemsInFixedDefaultOrder[i].transform.SetParent(slots[i].transform);
            LeanTween.move(itemsInFixedDefaultOrder[i], slots[i].transform.position, 0.2f);
        }

        ReorderList(0.21f);
        RefreshItemObjectArray(0.22f); // cahsed objects 29.04.2018
    }

    void OnBeginDrag()
    {
        // While dragging, the item sits under tempSlot so that slot scans don't count it.
        ObjectItemDragHandler.objDragged.transform.SetParent(tempSlot); // this will be destroied if touching another slot as a drop target
    }

    void OnItemDropOutsideSlots()
    {
       // Need to resetting the object
        // This is done in the ItemDragHandler EndDrag function
    }

    public void AddItem(Sprite img, string itemName)
    {

        GameObject _slot = Instantiate(itemPrototype);
        GameObject _item = _slot.transform.Find("Item").gameObject;

        _slot.transform.SetParent(slotsContainer.transform);
        _slot.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        if (_slot.transform.Find("SlotNumber"))
        {
            // Shown numbers are one-based, while IDs are zero-based.
            _slot.transform.Find("SlotNumber").GetComponent<Text>().text = (nSlots + 1).ToString();
        }

        _item.transform.Find("Image").GetComponent<Image>().sprite = img;
        _item.transform.Find("Text").GetComponent<Text>().text = itemName; // for debug

        // register the events 
        ObjectItemSlot itemSlot = _slot.GetComponent<ObjectItemSlot>();

        // The ID equals the default position; SetItemNameAndImage and order depend on this.
        itemSlot.ID = nSlots; // - debugging
        itemSlot.ItemDropHandler += OnItemDropped; // public event Action ItemDropHandler

        ObjectItemDragHandler odh = _item.GetComponentInChildren<ObjectItemDragHandler>();
        odh.ID = nSlots; // for debugging 
        odh.BeginDragHandler += OnBeginDrag;
        odh.DropOutsideSlotHandler += OnItemDropOutsideSlots; // object drop outside slots

        slots.Add(_slot);
        itemsInSlots.Add(_item);
        itemsInFixedDefaultOrder.Add(_item);
        order.Add(nSlots);
        OnItemAdded(nSlots); // raise an event
        // Incremented last so the event and IDs above use the new item's zero-based index.
        nSlots++;
    }


    void OnItemAdded(int i)
    {
        if (ItemAdded != null)
        {
            ItemAdded(i);
        }
    }

    /// <summary>
    /// Always produces an order that differs from the current one; needs at least two items,
    /// otherwise no different permutation exists and the loop would never end.
    /// </summary>
    public void Shuffle()
    {
        // only execute this when the items count more than 1
        if (nSlots > 1)
        {
            // caching the current order - for comparison
            List<int> newOrder = new List<int>(order);

            // we shall loop until the new order is not equal to the old order
            // note that, when inited, the items are in ascending order
            while (order.SequenceEqual(newOrder))
            {
                
                // The pool is drawn without replacement, so newOrder is a permutation of the
                // current order.
                List<int> leftOut = new List<int>(order);

                for (int i = 0; i < nSlots; i++)
                {
                    // stochastic shuffling
                    int n = leftOut.Count;
                    int randSlotnum = UnityEngine.Random.Range(0, n);
                    int randSlot = leftOut[randSlotnum];
                    leftOut.RemoveAt(randSlotnum); // pop the taken out item order instantly

                    // replace the new order 
                    newOrder[i] = randSlot;
                }
            }

            // reorganize the item objects 
            for (int i = 0; i < nSlots; i++)
            {
                int nid = newOrder[i];

                // Item newOrder[i], in default order, is sent to slot i, so order becomes newOrder.
                LeanTween.move(itemsInFixedDefaultOrder[nid], slots[i].transform.position, 0.2f);
                itemsInFixedDefaultOrder[nid].transform.SetParent(slots[i].transform);

            }

            ReorderList(0.21f);
            RefreshItemObjectArray(0.22f); // cahsed objects 29.04.2018
        }
    }

    public void ResetSlots()
    {
        foreach (GameObject s in slots)
        {
            Destroy(s);
        }

        // the objects in itemsInFixedDefaultOrder and itemsInSlots are actually the same ones
        slots.Clear();
        itemsInSlots.Clear();
        itemsInFixedDefaultOrder.Clear();
        order.Clear();
        Debug.Log("Order Cleared");

        nSlots = 0;

    }

    void OnListOrderChanged()
    {
        if (ListOrderChanged != null)
        {
            ListOrderChanged();
        }
    }

    public void SetItemNameAndImage(int defOrder, Sprite img, string itemName)
    {
        //fetch the item object 
        GameObject _item = itemsInFixedDefaultOrder[defOrder]; // defOrder = original position when initialized
        _item.transform.Find("Image").GetComponent<Image>().sprite = img;
        _item.transform.Find("Text").GetComponent<Text>().text = itemName; // for debug
    }
}
