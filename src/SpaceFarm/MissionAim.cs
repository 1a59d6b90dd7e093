/*
 * One mission goal: a type, an optional target name, and needed versus current counts. There are
 * two update paths: the harvest overload counts single harvests, and the snapshot overload
 * recomputes NowCount from field counts, money or backpack contents. Field counts and money follow
 * the current value and can fall. Backpack ownership only ever raises NowCount, so the best
 * holding reached counts. An empty TargetName means any item of the kind.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace SpaceFarm
{
    [System.Serializable]
    public class MissionAim
    {
        /// <summary>
        /// Mission and MissionGroup ignore an aim whose UseAim is false; only the snapshot overload
        /// checks it.
        /// </summary>
        public bool UseAim;
        public AimType aimType;
        public string AimInfoText;
        public string TargetName;
        public int NeedCount;
        public int NowCount;
        /// <summary>
        /// Complete once the current count reaches the need: 5 of 5 is complete, and 6 of 5 is also
        /// complete.
        /// </summary>
        public bool IsComplete => NowCount >= NeedCount;

        /// <summary>
        /// Adds one per harvest event for HarvestPlante aims; an empty TargetName counts every
        /// plant.
        /// </summary>
        public void CheckAim(string planteName)
        {
            if( aimType == AimType.HarvestPlante)
            {
                if( string.IsNullOrEmpty(this.TargetName) || this.TargetName.Equals(planteName) )
                {
                    NowCount++;
                }
            }
        }

        public void CheckAim(Dictionary<string, int> mudCount , int mudSum, Dictionary<string, int> planteCount, int planteSum, Dictionary<string,int> buildingCount, int buildingSum)
        {
            if(UseAim == false)
            {
                return;
            }
            switch (aimType)
            {
                // Mirrors the current number of plants in the field, so removing plants lowers
                // progress; a target with no entry gives 0.
                case AimType.PlanteInGame:
                    if( string.IsNullOrEmpty(this.TargetName))
                    {
                        NowCount = planteSum;
                    }
                    else
                    {
                        if( planteCount.TryGetValue(this.TargetName, out int count))
                        {
                            NowCount = count;
                        }
                        else
                        {
                            NowCount = 0;
                        }
                    }
                    return;
                // Same rule as PlanteInGame, using the mud counts.
                case AimType.MudInGame:
                    if( string.IsNullOrEmpty(this.TargetName))
                    {
                        NowCount = mudSum;
                    }
                    else
                    {
                        if( mudCount.TryGetValue(this.TargetName, out int count))
                        {
                            NowCount = count;
                        }
                        else
                        {
                            NowCount = 0;
                        }
                    }
                    return;
                case AimType.HandInMoney:
                    // Tracks the current money, so spending lowers progress.
                    NowCount = BackpackManager.Instance.Money;
                    return;
                case AimType.OwnMud:
                    if( string.IsNullOrEmpty(this.TargetName))
                    {
                        // Sums all mud in the backpack and keeps the higher value: with NowCount 4
                        // and 2 held now, it stays 4.
                        int count = 0;
                        foreach( var it in BackpackManager.Instance.MudDic)
                        {
                            count += it.Value;
                        }
                        if( count > NowCount)
                        {
                            NowCount = count;
                        }
                    }
                    else
                    {
                        // A target not present in the backpack leaves NowCount unchanged.
                        if( BackpackManager.Instance.MudDic.TryGetValue(this.TargetName,out int count))
                        {
                            if( count > NowCount)
                            {
                                NowCount = count;
                            }
                        }
                    }
                    return;
                // Same keep-the-maximum rule as OwnMud, over the backpack plants.
                case AimType.OwnPlante:
                    if( string.IsNullOrEmpty(this.TargetName))
                    {
                        int count = 0;
                        foreach( var it in BackpackManager.Instance.PlanteDic)
                        {
                            count += it.Value;
                        }
                        if( count > NowCount)
                        {
                            NowCount = count;
                        }
                    }
                    else
                    {
                        if( BackpackManager.Instance.PlanteDic.TryGetValue(this.TargetName,out int count))
                        {
                            if( count > NowCount)
                            {
                                NowCount = count;
                            }
                        }
                    }
                    return;
                // Same keep-the-maximum rule as OwnMud, over the backpack buildings.
                case AimType.OwnBuilding: 
                     if( string.IsNullOrEmpty(this.TargetName))
                    {
                        int count = 0;
                        foreach( var it in BackpackManager.Instance.BuildingDic)
                        {
                            count += it.Value;
                        }
                        if( count > NowCount)
                        {
                            NowCount = count;
                        }
                    }
                    else
                    {
                        if( BackpackManager.Instance.BuildingDic.TryGetValue(this.TargetName,out int count))
                        {
                            if( count > NowCount)
                            {
                                NowCount = count;
                            }
                        }
                    }
                    return; 
            }
        }
    }

}
