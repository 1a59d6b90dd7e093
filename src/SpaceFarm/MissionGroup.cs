/*
 * Groups up to three aims with a money bonus and an optional completion dialogue. It forwards both
 * kinds of update to all three aims. The group counts as complete when every aim in use is
 * complete.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace SpaceFarm
{
    [System.Serializable]
    public class MissionGroup
    {
        /// <summary>
        /// All three aims are dereferenced directly, so each must be non-null even when UseAim is
        /// false.
        /// </summary>
        public MissionAim Aim1;
        public MissionAim Aim2;
        public MissionAim Aim3;
        public int BonusMoney;
        public bool UseDialogue;
        public Dialogue CompleteDialogue;

        /// <summary>
        /// Unused aims are skipped, so a group with no aims in use is complete immediately.
        /// </summary>
        public bool IsComplete
        {
            get
            {
                if( Aim1.UseAim && Aim1.IsComplete == false)
                {
                    return false;
                }
                if( Aim2.UseAim && Aim2.IsComplete == false)
                {
                    return false;
                }
                if( Aim3.UseAim && Aim3.IsComplete == false)
                {
                    return false;
                }
                return true;
            }
        }

        /// <summary>
        /// Forwards a harvest event to all three aims; each aim filters on its own type and target.
        /// </summary>
        public void CheckAim(string planteName)
        {
            Aim1.CheckAim(planteName);
            Aim2.CheckAim(planteName);
            Aim3.CheckAim(planteName);
        }

        public void CheckAim(Dictionary<string, int> mudCount , int mudSum, Dictionary<string, int> planteCount, int planteSum, Dictionary<string,int> buildingCount, int buildingSum)
        {
            Aim1.CheckAim(mudCount,mudSum,planteCount,planteSum,buildingCount,buildingSum);
            Aim2.CheckAim(mudCount,mudSum,planteCount,planteSum,buildingCount,buildingSum);
            Aim3.CheckAim(mudCount,mudSum,planteCount,planteSum,buildingCount,buildingSum);
        }
    }
}
