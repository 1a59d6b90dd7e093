/*
 * Serializable dialogue: ordered lines, plus names of plants, muds and buildings unlocked once all
 * lines are played.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
namespace SpaceFarm
{
    [System.Serializable]
    public class Dialogue
    {
        public List<DialogueInfo> dialogueInfos;
        public List<string> UnlockPlante;
        public List<string> UnlockMud;
        public List<string> UnlockBuilding;
    }
}
