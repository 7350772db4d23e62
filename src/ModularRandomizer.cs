using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Weighted random picker: items are picked by priority among those still under their cap, and each
/// pick lowers that item's priority by its drop. Initialize after the Adds.
/// </summary>
public class ModularRandomizer<T>
{
    private class Item
    {
        public T value;
        public int maxNumber;
        public int picked;
        public float priority;
        public float probabilityDrop;
    }

    private readonly List<Item> items = new List<Item>();

    public void Add(T item, int maxNumber, float priority, float probabilityDrop)
    {
        items.Add(new Item { value = item, maxNumber = maxNumber, priority = priority, probabilityDrop = probabilityDrop });
    }

    public void Initialize()
    {
        foreach (var item in items)
        {
            item.picked = 0;
            item.priority = Mathf.Max(0f, item.priority);
        }
    }

    /// <summary>
    /// default(T) when no item under its cap has any priority left.
    /// </summary>
    public T GetRandom()
    {
        var available = items.FindAll(i => i.picked < i.maxNumber && i.priority > 0f);
        float sum = 0f;
        foreach (var item in available)
            sum += item.priority;
        if (sum <= 0f)
            return default(T);

        float roll = Random.value * sum;
        var chosen = available[available.Count - 1];
        foreach (var item in available)
        {
            if (roll < item.priority)
            {
                chosen = item;
                break;
            }
            roll -= item.priority;
        }

        chosen.picked++;
        chosen.priority = Mathf.Max(0f, chosen.priority - chosen.probabilityDrop);
        return chosen.value;
    }
}
