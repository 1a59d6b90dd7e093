/*
 * One dialogue line: who says it and the text.
 */
using UnityEngine;
namespace SpaceFarm
{
    [System.Serializable]
    public class DialogueInfo
    {
        public WhoSaid whoSaid; 
        public string sayWhat;
    }
}
