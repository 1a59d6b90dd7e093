/*
 * Each frame shows or hides a floating panel that describes GameManager.Instance.NowSelectCube.
 * For a planted cube it grades plant health against the maximum for the cube's mud type and shows
 * the output value and weather reactions. For a building it grades BuildingTimer against
 * BuildingTime and shows which weather the building shields against. Both cases fill a bar whose
 * width is interpolated within ValueRange and place the panel beside the cube's screen position.
 * Any other cube state, or no selection, hides the panel.
 */
using UnityEngine;
using UnityEngine.UI;

namespace SpaceFarm
{
    public class CubeInfoViewUI : MonoBehaviour
    {
        public RectTransform MoveRect;
        public Text Title;
        public Text State;
        public Text OutputCount;
        public RectTransform HpValue;
        /// <summary>
        /// Bar widths for an empty and a full value; the ratio picks a width between them.
        /// </summary>
        public Vector2 ValueRange;
        /// <summary>
        /// Screen-space offsets added to the cube's projected position; which one applies depends
        /// on the cube's world x.
        /// </summary>
        public Vector3 RightOffset;
        public Vector3 LeftOffset;
        public Image HealthImage;
        public Sprite Green;
        public Sprite Yellow;
        public Sprite Red;
        public Image SunType;
        public Image RainType;
        public Image SnowType;
        public Sprite Good;
        public Sprite Balance;
        public Sprite Bad;
        public Sprite Protect;
        public Sprite NoEffect;

        private void Update()
        {
            // Recomputed every frame, so the panel follows the selected cube and its changing
            // values without any event.
            if (GameManager.Instance.NowSelectCube != null)
            {
                // The cube's planteProperty and mudProperty are read below, so both must be set
                // for a planted cube.
                if (GameManager.Instance.NowSelectCube.gridState == CubeState.Plante)
                {
                    MoveRect.gameObject.SetActive(true);
                    Title.text = GameManager.Instance.NowSelectCube.Plante;
                    // Thresholds are 80% and 40% of the maximum. Example: with a maximum of 100,
                    // hp 85 gives green, 50 gives yellow and 30 gives red.
                    if (GameManager.Instance.NowSelectCube.PlanteHp >= GameManager.Instance.NowSelectCube.planteProperty.GetMaxHp(GameManager.Instance.NowSelectCube.mudProperty.Type) * 0.8f)
                    {
                        State.text = "状态：健康";
                        HealthImage.sprite = Green;
                    }
                    else if (GameManager.Instance.NowSelectCube.PlanteHp >= GameManager.Instance.NowSelectCube.planteProperty.GetMaxHp(GameManager.Instance.NowSelectCube.mudProperty.Type) * 0.4f)
                    {
                        State.text = "状态：一般";
                        HealthImage.sprite = Yellow;
                    }
                    else
                    {
                        State.text = "状态：不佳";
                        HealthImage.sprite = Red;
                    }
                    OutputCount.text = string.Format("价值：{0}", GameManager.Instance.NowSelectCube.OutputMoney);
                    // Health ratio for the bar, clamped to 0..1 below before it is mapped into
                    // ValueRange.
                    float one = GameManager.Instance.NowSelectCube.PlanteHp / GameManager.Instance.NowSelectCube.planteProperty.GetMaxHp(GameManager.Instance.NowSelectCube.mudProperty.Type);
                    one = Mathf.Min(1, one);
                    one = Mathf.Max(0, one);
                    // Example: ValueRange (0, 200) and a ratio of 0.5 give a width of 100; the
                    // height stays 19.
                    one = Mathf.Lerp(ValueRange.x, ValueRange.y, one);
                    HpValue.sizeDelta = new Vector2(one, 19);
                    // Cubes with world x above 10 take LeftOffset, and all others take
                    // RightOffset.
                    if (GameManager.Instance.NowSelectCube.transform.position.x > 10)
                    {
                        // The projection uses Camera.main, so the panel tracks the main camera's
                        // view of the cube.
                        MoveRect.position = Camera.main.WorldToScreenPoint(GameManager.Instance.NowSelectCube.transform.position) + LeftOffset;
                    }
                    else
                    {
                        MoveRect.position = Camera.main.WorldToScreenPoint(GameManager.Instance.NowSelectCube.transform.position) + RightOffset;
                    }
                    // Each weather value maps to a sprite: 100 or more shows Good, 0 up to below
                    // 100 shows Balance, and negative values show Bad.
                    if (GameManager.Instance.NowSelectCube.planteProperty.WeatherSun >= 100)
                    {
                        SunType.sprite = Good;
                    }
                    else if (GameManager.Instance.NowSelectCube.planteProperty.WeatherSun >= 0)
                    {
                        SunType.sprite = Balance;
                    }
                    else
                    {
                        SunType.sprite = Bad;
                    }
                    if (GameManager.Instance.NowSelectCube.planteProperty.WeatherRain >= 100)
                    {
                        RainType.sprite = Good;
                    }
                    else if (GameManager.Instance.NowSelectCube.planteProperty.WeatherRain >= 0)
                    {
                        RainType.sprite = Balance;
                    }
                    else
                    {
                        RainType.sprite = Bad;
                    }
                    if (GameManager.Instance.NowSelectCube.planteProperty.WeatherSnow >= 100)
                    {
                        SnowType.sprite = Good;
                    }
                    else if (GameManager.Instance.NowSelectCube.planteProperty.WeatherSnow >= 0)
                    {
                        SnowType.sprite = Balance;
                    }
                    else
                    {
                        SnowType.sprite = Bad;
                    }
                    // Resizes each icon to its new sprite's native size.
                    SunType.SetNativeSize();
                    RainType.SetNativeSize();
                    SnowType.SetNativeSize();
                }
                else if (GameManager.Instance.NowSelectCube.gridState == CubeState.Building)
                {
                    MoveRect.gameObject.SetActive(true);
                    Title.text = GameManager.Instance.NowSelectCube.Building;
                    // Same 80% and 40% thresholds as for plants, applied to BuildingTimer against
                    // BuildingTime.
                    if (GameManager.Instance.NowSelectCube.BuildingTimer>=GameManager.Instance.NowSelectCube.buildingProperty.BuildingTime * 0.8f)
                    {
                        State.text = "状态：崭新";
                        HealthImage.sprite = Green;
                    }
                    else if (GameManager.Instance.NowSelectCube.BuildingTimer >= GameManager.Instance.NowSelectCube.buildingProperty.BuildingTime * 0.4f)
                    {
                        State.text = "状态：破损";
                        HealthImage.sprite = Yellow;
                    }
                    else
                    {
                        State.text = "状态：严重破损";
                        HealthImage.sprite = Red;
                    }
                    // Buildings show no output value, so the text is cleared.
                    OutputCount.text = "";
                    float one = GameManager.Instance.NowSelectCube.BuildingTimer / GameManager.Instance.NowSelectCube.buildingProperty.BuildingTime;
                    one = Mathf.Min(1, one);
                    one = Mathf.Max(0, one);
                    one = Mathf.Lerp(ValueRange.x, ValueRange.y, one);
                    HpValue.sizeDelta = new Vector2(one, 19);
                    if (GameManager.Instance.NowSelectCube.transform.position.x > 10)
                    {
                        MoveRect.position = Camera.main.WorldToScreenPoint(GameManager.Instance.NowSelectCube.transform.position) + LeftOffset;
                    }
                    else
                    {
                        MoveRect.position = Camera.main.WorldToScreenPoint(GameManager.Instance.NowSelectCube.transform.position) + RightOffset;
                    }
                    // Sun always shows Balance for buildings. ProtectSnow marks snow as protected
                    // and rain as unaffected, and every other building type shows the reverse.
                    SunType.sprite = Balance;
                    if (GameManager.Instance.NowSelectCube.buildingProperty.Type==BuildingType.ProtectSnow)
                    {
                        SnowType.sprite = Protect;
                        RainType.sprite = NoEffect;
                    }
                    else
                    {
                        SnowType.sprite = NoEffect;
                        RainType.sprite = Protect;
                    }
                    SunType.SetNativeSize();
                    RainType.SetNativeSize();
                    SnowType.SetNativeSize();
                }
                else
                {
                    // Cube states other than Plante and Building hide the panel.
                    MoveRect.gameObject.SetActive(false);
                }
            }
            else
            {
                MoveRect.gameObject.SetActive(false);
            }
        }
    }
}
