/*
 * Serializable definition of one mud kind, keyed by Name: icon, tile and side sprite lists, price,
 * and a lock flag.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
namespace SpaceFarm
{
    [System.Serializable]
    public class MudProperty
    {
        public string Name;
        public MudType Type;
        public Sprite ItemIcon;
        public Sprite Mud;    
        public List<Sprite> ForwardMud;
        public List<Sprite> BackMud;

        public int MudPrice;  
        public bool IsLocked = true;  
    }
}
