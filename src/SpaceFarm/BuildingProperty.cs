/*
 * Serializable definition of one building kind: its icon, construction and working sprite lists,
 * price, build time, and a lock flag that finished dialogues clear.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
namespace SpaceFarm
{
    [System.Serializable]
    public class BuildingProperty
    {
        public string Name;
        public BuildingType Type;
        public Sprite ItemIcon;
        public List<Sprite> CreateSprites;
        public List<Sprite> WorkSprites;
        public int BuildingPrice;
        public float BuildingTime;
        public bool IsLocked = true;
    }
}
