/*
 * UI row for one mission aim. It hides when the aim is null or unused. Otherwise it shows the
 * clamped progress percentage, a bar sized to match, the aim text, and the matching complete or
 * not-complete visuals.
 */
using UnityEngine;
using UnityEngine.UI;
namespace SpaceFarm
{
    public class Mission : MonoBehaviour
    {
        public GameObject GO;
        public Text PercentText;
        public GameObject CompleteSliderGO;
        public RectTransform SliderRect;
        public GameObject NotCompleteInfoGO;
        public GameObject CompleteInfoGO;
        public Text InfoText;

        public void SetMission(MissionAim aim)
        {
            if( aim == null || aim.UseAim == false)
            {
                GO.SetActive(false);
                return;
            }
            GO.SetActive(true);            
            // Example: 3 of 8 is 37.5, which rounds to 38; the result is then clamped to 0..100.
            int percent = Mathf.RoundToInt( (float)aim.NowCount / aim.NeedCount * 100);
            percent = Mathf.Max(0, percent);
            percent = Mathf.Min(100, percent);
            // 100 % maps to 482 units of width, with a minimum of 30 so the bar stays visible: 38
            // % gives about 183.
            float sizeX = percent / 100f * 482;
            sizeX = Mathf.Max(30, sizeX);
            this.SliderRect.sizeDelta = new Vector2(sizeX, 30);
            PercentText.text = $"{percent}%";
            InfoText.text = aim.AimInfoText;
            NotCompleteInfoGO.SetActive( !aim.IsComplete);
            CompleteInfoGO.SetActive( aim.IsComplete);
            CompleteSliderGO.SetActive(aim.IsComplete);
        }


        
    }
}
