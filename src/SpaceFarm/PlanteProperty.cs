/*
 * Serializable definition of one plant. It holds sprite lists per growth stage, stage durations
 * and max values per mud type, weather modifiers, and seed and sale numbers. The Get methods
 * choose the value matching a MudType and return 0 for any type other than A or B. Weather is read
 * from UIManager at call time.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
namespace SpaceFarm
{
    [System.Serializable]
    public class PlanteProperty
    {
        public string Name;
        public Sprite ItemIcon;
        public List<Sprite> Seed;
        public List<Sprite> Grown;
        public List<Sprite> Mature;

        public bool CanLoop; // 是否永动

        /// <summary>
        /// The A and B suffixes pair each value with MudType.A or MudType.B, as GetSeedTime,
        /// GetGrownTime and GetMaxHp show.
        /// </summary>
        public float SeedTimeA;
        public float SeedTimeB;
        public float GrownTimeA;
        public float GrownTimeB;
        public float WeatherSun;
        public float WeatherRain;
        public float WeatherSnow;

        public float MaxA;
        public float MaxB;

        public int SeedProbability;

        public int PlantePrice; // 种子价格
        public int SingleMoney;
        public int BaseOutput;
        public bool IsLocked = true;
        

        public float GetSeedTime(MudType type)
        {
            switch (type)
            {
                case MudType.A:
                    return this.SeedTimeA;
                case MudType.B:
                    return this.SeedTimeB;
            }
            return 0;
        }
        public float GetGrownTime(MudType type)
        {
            switch (type)
            {
                case MudType.A:
                    return this.GrownTimeA;
                case MudType.B:
                    return this.GrownTimeB;
            }
            return 0;
        }
        /// <summary>
        /// Picks the mud type with the shorter grown time, and ties go to A: GrownTimeA 30 against
        /// GrownTimeB 45 gives A.
        /// </summary>
        public MudType GetBestMudType()
        {
            if( this.GrownTimeA <= this.GrownTimeB)
            {
                return MudType.A;
            }
            else
            {
                return MudType.B;
            }
        }

        /// <summary>
        /// Returns the modifier for the current weather. A negative rain or snow value becomes 100
        /// when buildingEffect holds the matching protection: WeatherRain -20 with ProtectRain
        /// gives 100. Non-negative values pass through unchanged, and any other weather gives 0.
        /// buildingEffect is only read for negative rain or snow values.
        /// </summary>
        public float GetWeatherDelta(MudType type, HashSet<BuildingType> buildingEffect)
        {
            switch (UIManager.Instance.NowWeather)
            {                
                case Weather.Sun:
                    return this.WeatherSun;
                case Weather.Rain:
                    if( this.WeatherRain < 0)
                    {
                        if( buildingEffect.Contains(BuildingType.ProtectRain))
                        {
                            return 100;
                        }
                    }
                    return this.WeatherRain;
                case Weather.Snow:
                    if( this.WeatherSnow < 0)
                    {
                        if( buildingEffect.Contains(BuildingType.ProtectSnow))
                        {
                            return 100;
                        }
                    }
                    return this.WeatherSnow;
            }
            return 0;
        }
        /// <summary>
        /// Same mud-type selection as GetSeedTime, over MaxA and MaxB.
        /// </summary>
        public float GetMaxHp(MudType type)
        {
            switch (type)
            {
                case MudType.A:
                    return this.MaxA;
                case MudType.B:
                    return this.MaxB;
            }
            return 0;
        }
    }
}
