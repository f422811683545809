// Stand-in for the InfiniteScroll asset (global namespace): a recycling list on the content RectTransform of
// a scroll view. It clones its item prototype as many times as the visible area needs (at most
// instantateItemCount), lets the components on its object that implement the game's IInfiniteScrollSetup
// (src/GlobalTypes.cs) hook onUpdateItem, and as the content scrolls moves the items that leave one end to
// the other end, raising onUpdateItem(index, item) for each.
using System;
using System.Collections.Generic;
using UnityEngine;

public class InfiniteScroll : MonoBehaviour
{
    public enum Direction { Vertical, Horizontal }

    // onUpdateItem(index, item): the item now shows entry `index` of the list.
    public class OnItemPositionChange
    {
        readonly List<Action<int, GameObject>> _listeners = new List<Action<int, GameObject>>();

        public void AddListener(Action<int, GameObject> call) => _listeners.Add(call);
        internal void RemoveAllListeners() => _listeners.Clear();
        internal void Invoke(int index, GameObject item)
        {
            foreach (Action<int, GameObject> call in _listeners.ToArray()) call(index, item);
        }
    }

    [SerializeField] private RectTransform itemPrototype;
    [SerializeField, Range(0, 30)] private int instantateItemCount = 9;
    [SerializeField] private Direction direction = Direction.Vertical;

    public OnItemPositionChange onUpdateItem = new OnItemPositionChange();
    public LinkedList<RectTransform> itemList = new LinkedList<RectTransform>();

    private int _first_index;

    public float itemScale => direction == Direction.Vertical ? itemPrototype.sizeDelta.y : itemPrototype.sizeDelta.x;

    private RectTransform content => transform as RectTransform;

    // How far the content has scrolled from its start, along the list's axis.
    private float ScrollOffset()
    {
        Vector2 position = content.anchoredPosition;
        return direction == Direction.Vertical ? position.y : -position.x;
    }

    // (Re)builds the list: makes the items once, lets the setup components hook onUpdateItem and size the
    // content for their entry count, scrolls back to the start and shows entries 0.. in the items.
    public void Init()
    {
        if (itemList.Count == 0) CreateItems();

        onUpdateItem.RemoveAllListeners();
        foreach (MonoBehaviour behaviour in GetComponents<MonoBehaviour>())
        {
            // IInfiniteScrollSetup is declared by the game (src/GlobalTypes.cs), which this library cannot name.
            Type setup = behaviour.GetType().GetInterface("IInfiniteScrollSetup");
            if (setup != null) ((Action)Delegate.CreateDelegate(typeof(Action), behaviour, setup.GetMethod("OnPostSetupItems")))();
        }

        Vector2 position = content.anchoredPosition;
        if (direction == Direction.Vertical) position.y = 0f; else position.x = 0f;
        content.anchoredPosition = position;

        _first_index = 0;
        int index = 0;
        foreach (RectTransform item in itemList) Place(item, index++);
    }

    private void CreateItems()
    {
        RectTransform view = transform.parent as RectTransform;
        float view_size = view == null ? 0f : direction == Direction.Vertical ? view.sizeDelta.y : view.sizeDelta.x;
        int count = instantateItemCount;
        if (view_size > 0f && itemScale > 0f) count = Mathf.Min(count, Mathf.CeilToInt(view_size / itemScale) + 1);

        itemPrototype.gameObject.SetActive(false);
        for (int i = 0; i < count; i++)
        {
            RectTransform item = Instantiate(itemPrototype, transform, false);
            item.name = itemPrototype.name + i;
            item.gameObject.SetActive(true);
            itemList.AddLast(item);
        }
    }

    private void Place(RectTransform item, int index)
    {
        float offset = itemScale * index;
        item.anchoredPosition = direction == Direction.Vertical ? new Vector2(0f, -offset) : new Vector2(offset, 0f);
        onUpdateItem.Invoke(index, item.gameObject);
    }

    private void Update()
    {
        if (itemList.Count == 0 || itemScale <= 0f) return;
        int first = Mathf.Max(0, Mathf.FloorToInt(ScrollOffset() / itemScale));
        while (_first_index < first)
        {
            RectTransform item = itemList.First.Value;
            itemList.RemoveFirst();
            itemList.AddLast(item);
            _first_index++;
            Place(item, _first_index + itemList.Count - 1);
        }
        while (_first_index > first)
        {
            RectTransform item = itemList.Last.Value;
            itemList.RemoveLast();
            itemList.AddFirst(item);
            _first_index--;
            Place(item, _first_index);
        }
    }
}
