/*
 * Keeps the HUD for weather, day count and shop visibility. NextDay raises the day and, from day 6
 * on, draws a random weather. ChangeWeather switches the effect objects and label at once and, on
 * a real change, starts an icon animation that Update plays out: slide to DownPos, swap the
 * sprite, then slide in from UpPos to the origin. Escape closes the shop or mission panel, and
 * OpenCloseShop toggles the shop, calling ShopUI.Init on each opening.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Debug = UnityEngine.Debug;


namespace SpaceFarm
{
    public class UIManager : MonoBehaviour
    {
        public static UIManager Instance;
        /// <summary>
        /// Reads the panel's live active state, so it follows any code that shows or hides ShopGO.
        /// </summary>
        public bool ShopIsOpen { get { return ShopGO.activeInHierarchy; } }
        [Header("天气")]
        public Weather NowWeather;
        public GameObject RainGO;
        public GameObject SnowGO;
        public Image WeatherImage;
        public Text WeatherText;
        /// <summary>
        /// x is the icon's y where the entry slide begins and y its y at the end of the exit slide.
        /// </summary>
        public Vector2 ChangePosY;
        public Sprite SunSprite;
        public Sprite RainSprite;
        public Sprite SnowSprite;
        public float Speed;
        /// <summary>
        /// lerpTimer runs 0 to 1 within each phase and is reset to 0 between phases.
        /// </summary>
        LerpState lerpState;//动效状态
        float lerpTimer;
        /// <summary>
        /// Set only by ChangeWeather when the weather differs, cleared by Update when the entry
        /// slide ends.
        /// </summary>
        bool needChangeIcon;
        Vector3 UpPos;
        Vector3 DownPos;
        [Header("日期")]
        public int NowDay;
        public Text DayText;
        [Header("商店")]
        public GameObject ShopGO;


        private void Awake()
        {
            Instance = this;
            // Starts at 0 so the NextDay call in Start shows Day1.
            NowDay = 0;
            // Both slide targets are built once here from the icon's anchored x at wake time and
            // the two ChangePosY values.
            UpPos = new Vector3(WeatherImage.GetComponent<RectTransform>().anchoredPosition.x, ChangePosY.x, 0);
            DownPos = new Vector3(WeatherImage.GetComponent<RectTransform>().anchoredPosition.x, ChangePosY.y, 0);
        }
        private void Start()
        {
            NextDay();
            // Sets the sprite directly, then ChangeWeather gets the same value, so no slide starts
            // and only the effect objects and label are synced.
            switch (NowWeather)
            {
                case Weather.Sun:
                    WeatherImage.sprite = SunSprite;
                    break;
                case Weather.Rain:
                    WeatherImage.sprite = RainSprite;
                    break;
                case Weather.Snow:
                    WeatherImage.sprite = SnowSprite;
                    break;
            }
            ChangeWeather(NowWeather);
        }

        private void Update()
        {
            if (needChangeIcon)
            {
                // Steps by GameManager's DeltaTime times Speed; with Speed 2 each phase lasts half
                // a unit of that time.
                lerpTimer += GameManager.Instance.DeltaTime * Speed;
                lerpTimer = Mathf.Min(1, lerpTimer);
                switch (lerpState)
                {
                    case LerpState.GoDown:
                        // Exit slide: from the origin, wherever the icon sits, to DownPos.
                        WeatherImage.GetComponent<RectTransform>().anchoredPosition = Vector3.Lerp(Vector3.zero, DownPos, lerpTimer);
                        if (lerpTimer == 1)
                        {
                            lerpState = LerpState.GoUp;
                            lerpTimer = 0;
                            // The sprite is swapped only at the end of the exit slide, so the new
                            // one first appears as the entry slide begins.
                            switch (NowWeather)
                            {
                                case Weather.Sun:
                                    WeatherImage.sprite = SunSprite;
                                    break;
                                case Weather.Rain:
                                    WeatherImage.sprite = RainSprite;
                                    break;
                                case Weather.Snow:
                                    WeatherImage.sprite = SnowSprite;
                                    break;
                            }
                        }
                        break;
                    case LerpState.GoUp:
                        // Entry slide: from UpPos back to the origin, after which the animation
                        // flag clears.
                        WeatherImage.GetComponent<RectTransform>().anchoredPosition = Vector3.Lerp(UpPos, Vector3.zero, lerpTimer);
                        if (lerpTimer == 1)
                        {
                            lerpTimer = 0;
                            needChangeIcon = false;
                        }
                        break;
                }
            }

            // Escape closes one panel per press: the shop if it is open, otherwise the mission
            // panel; with neither open it does nothing.
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                if (ShopGO.activeInHierarchy)
                {
                    OpenCloseShop();
                }
                else if (MissionManager.Instance.MissionGO.activeInHierarchy)
                {
                    MissionManager.Instance.MissionGO.SetActive(false);
                }
            }
        }

        public void Refresh()
        {
            // The bottom bar is always refreshed, the shop only while shown, since Init rebuilds
            // it when it next opens.
            BottomUI.Instance.Refresh();
            if (ShopIsOpen)
                ShopUI.Instance.Refresh();
        }

        //UI打开关闭控制
        //商店
        public void OpenCloseShop()
        {
            if (ShopIsOpen)
            {
                // Closing hides the info card first, then the panel.
                ShopUI.Instance.Close();
                ShopGO.SetActive(false);
            }
            else
            {
                // ShopUI's Awake creates the slot list Init uses; showing the panel before Init
                // lets that Awake run first when ShopUI sits under ShopGO.
                GameManager.Instance.CancelWant();
                ShopGO.SetActive(true);
                ShopUI.Instance.Init();
            }
        }

        //每次到下一天，即完成一次结算->变化日期、天气、UI
        public void NextDay()
        {
            // Days 1 to 5 keep the current weather; from day 6 a new one is drawn every day.
            NowDay++;
            DayText.text = string.Format("Day{0}", NowDay);
            if (NowDay > 5)
            {
                // Random.Range with int arguments excludes the upper bound, so index is 0, 1 or 2;
                // drawing the current weather again starts no slide.
                int index = Random.Range(0, 3);
                switch (index)
                {
                    case 0:
                        ChangeWeather(Weather.Sun);
                        break;
                    case 1:
                        ChangeWeather(Weather.Rain);
                        break;
                    case 2:
                        ChangeWeather(Weather.Snow);
                        break;
                }
            }
        }
        //改变天气
        public void ChangeWeather(Weather weather)
        {
            // A redraw of the same weather only re-applies effects and label.
            if (weather != NowWeather)
            {
                needChangeIcon = true;
                lerpState = LerpState.GoDown;
            }
            NowWeather = weather;
            // Rain and Snow each turn on only their own effect object; Sun turns both off.
            switch (NowWeather)
            {
                case Weather.Sun:
                    RainGO.SetActive(false);
                    SnowGO.SetActive(false);
                    WeatherText.text = "晴朗";
                    break;
                case Weather.Rain:
                    RainGO.SetActive(true);
                    SnowGO.SetActive(false);
                    WeatherText.text = "溶酸";
                    break;
                case Weather.Snow:
                    RainGO.SetActive(false);
                    SnowGO.SetActive(true);
                    WeatherText.text = "孢子絮";
                    break;
            }
        }
        //退出游戏
        public void ExitGame()
        {
            // Application.Quit has no effect in the Unity editor, only in a built player.
            Application.Quit();
        }
        //重启
        public void RestartGame()
        {
            // Reloads the active scene by name, recreating its objects; UIManager.Instance is set
            // again by the new copy's Awake.
            SceneManager.LoadScene(SceneManager.GetActiveScene().name);
        }
    }
}
