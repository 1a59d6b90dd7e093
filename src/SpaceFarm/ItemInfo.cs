/*
 * Serializable record of an item's type, name and count.
 */
using System;

namespace SpaceFarm
{
    [Serializable]
    public class ItemInfo
    {
        public ItemType Type;
        public string ItemName;
        public int ItemCount;
    }
}
