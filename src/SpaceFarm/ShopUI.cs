/*
 * Drives the shop panel. It lists every unlocked plant, soil and building as a slot, tracks one
 * selected item with its unit price and wanted quantity, and shows a hover card with that item's
 * weather and soil effects. Init and Refresh rebuild the slots from GameManager's three property
 * tables in the same order, reusing pooled slots before creating new ones. Select fixes the item
 * and price and resets the quantity to 1; the count methods then keep it at 1 or more and, where
 * capped, within what the money covers. Buy passes name and quantity to BackpackManager.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace SpaceFarm
{
    public class ShopUI : MonoBehaviour
    {
        /// <summary>
        /// Set in Awake; UIManager reaches the shop through it, and the last ShopUI to wake
        /// replaces it.
        /// </summary>
        public static ShopUI Instance;
        //物品槽
        public GameObject SlotPrefab;
        public Transform SlotParent;
        /// <summary>
        /// Pool of slot instances kept across Init and Refresh calls; entries beyond the current
        /// unlocked count are hidden, not destroyed.
        /// </summary>
        List<ShopGoods> slots;
        //购买界面
        public InputField inputField;
        public Text TotalPriceText;
        public Text NowItemName;
        public Text NowItemCount;
        /// <summary>
        /// BuyType and BuyName together pick the property table and entry; an empty BuyName means
        /// nothing is selected, and Buy and the count controls then return at once.
        /// </summary>
        public ItemType BuyType;
        public string BuyName;
        /// <summary>
        /// Wanted quantity: 1 or more once an item is selected, and 0 only when the shop has no
        /// unlocked items.
        /// </summary>
        public int BuyCount;
        /// <summary>
        /// Unit price copied from the selected item's property in Select; every total shown is
        /// BuyCount times this.
        /// </summary>
        public int BuyPrice;
        public AudioSource BuyEndAudio;
        //物品描述
        [Header("物品信息")]
        public Vector3 Offset;
        public GameObject InfoGO;
        public GameObject MudGO;
        public GameObject WeatherGO;
        public GameObject NoMudGO;
        public GameObject NoWeatherGO;
        public Text ItemName;
        public Image MudA;
        public Image MudB;
        public Image SunType;
        public Image RainType;
        public Image SnowType;
        /// <summary>
        /// Marks used by OpenInfo: Good, Balance and Bad rate a plant's weather values and soils,
        /// while Protect and NoEffect show which weather a building shields.
        /// </summary>
        public Sprite Good;
        public Sprite Balance;
        public Sprite Bad;
        public Sprite Protect;
        public Sprite NoEffect;

        private void Awake()
        {
            Instance = this;
            slots = new List<ShopGoods>();
        }
        //初始化物品
        public void Init()
        {
            // Runs on every shop opening and, unlike Refresh, always selects the first visible
            // slot, so any earlier choice and quantity are dropped; any leftover info card is
            // hidden first.
            CloseInfo();
            // Hide every pooled slot first; the loops below switch back on only as many as there
            // are unlocked items, so items that became locked disappear.
            foreach(var slot in this.slots)
            {
                slot.gameObject.SetActive(false);
            }
            // Next pool position to fill; it runs across all three loops, so plants come first,
            // then soils, then buildings, e.g. 2 plants, 1 soil and 1 building fill positions 0 to
            // 3.
            int slotindex = 0;
            foreach(var plante in GameManager.Instance.PlanteProperties.Values)
            {
                if (!plante.IsLocked)
                {
                    ShopGoods slot;
                    // Reuse a pooled slot while one is left; e.g. with 3 pooled slots and 4
                    // unlocked items, the fourth is instantiated under SlotParent and added to the
                    // pool.
                    if (slotindex < slots.Count)
                    {
                        slots[slotindex].gameObject.SetActive(true);
                        slot = slots[slotindex];
                    }
                    else
                    {
                        // SlotPrefab must carry a ShopGoods component for this lookup to return a
                        // slot.
                        slot = GameObject.Instantiate(SlotPrefab, SlotParent).GetComponent<ShopGoods>();
                        slots.Add(slot);
                    }
                    slotindex++;
                    // Select later looks the item up in PlanteProperties by a name string, so this
                    // Name has to work as that table's key; the same holds for soils and buildings
                    // below.
                    slot.SetSlot(ItemType.Plante, plante.Name);
                }
            }
            foreach (var mud in GameManager.Instance.MudProperties.Values)
            {
                if (!mud.IsLocked)
                {
                    ShopGoods slot;
                    if (slotindex < slots.Count)
                    {
                        slots[slotindex].gameObject.SetActive(true);
                        slot = slots[slotindex];
                    }
                    else
                    {
                        slot = GameObject.Instantiate(SlotPrefab, SlotParent).GetComponent<ShopGoods>();
                        slots.Add(slot);
                    }
                    slotindex++;
                    slot.SetSlot(ItemType.Mud, mud.Name);
                }
            }
            foreach (var building in GameManager.Instance.BuildingProperties.Values)
            {
                if (!building.IsLocked)
                {
                    ShopGoods slot;
                    if (slotindex < slots.Count)
                    {
                        slots[slotindex].gameObject.SetActive(true);
                        slot = slots[slotindex];
                    }
                    else
                    {
                        slot = GameObject.Instantiate(SlotPrefab, SlotParent).GetComponent<ShopGoods>();
                        slots.Add(slot);
                    }
                    slotindex++;
                    slot.SetSlot(ItemType.Building, building.Name);
                }
            }
            // slotindex counts the slots shown now, so hidden pooled slots are never selected.
            if (slotindex > 0)
                Select(slots[0].itemType, slots[0].itemName);
            else
            {
                // No unlocked items: clear the selection so Buy and the count controls do nothing,
                // and show zero owned and a zero total.
                BuyName = "";
                BuyCount = 0;
                NowItemName.text = BuyName;
                NowItemCount.text = "0";
                inputField.text = BuyCount.ToString();
                TotalPriceText.text = "<color=#D78B3C>0</color>";
            }
        }
        //更新刷新物品
        public void Refresh()
        {
            //查看是否有物品被解锁
            foreach (var slot in this.slots)
            {
                // Same slot rebuild as Init, called by UIManager.Refresh only while the shop is
                // open; the difference comes after the loops, where the current selection is kept
                // instead of jumping to the first slot.
                slot.gameObject.SetActive(false);
            }
            int slotindex = 0;
            foreach (var plante in GameManager.Instance.PlanteProperties.Values)
            {
                if (!plante.IsLocked)
                {
                    ShopGoods slot;
                    if (slotindex < slots.Count)
                    {
                        slots[slotindex].gameObject.SetActive(true);
                        slot = slots[slotindex];
                    }
                    else
                    {
                        slot = GameObject.Instantiate(SlotPrefab, SlotParent).GetComponent<ShopGoods>();
                        slots.Add(slot);
                    }
                    slotindex++;
                    slot.SetSlot(ItemType.Plante, plante.Name);
                }
            }
            foreach (var mud in GameManager.Instance.MudProperties.Values)
            {
                if (!mud.IsLocked)
                {
                    ShopGoods slot;
                    if (slotindex < slots.Count)
                    {
                        slots[slotindex].gameObject.SetActive(true);
                        slot = slots[slotindex];
                    }
                    else
                    {
                        slot = GameObject.Instantiate(SlotPrefab, SlotParent).GetComponent<ShopGoods>();
                        slots.Add(slot);
                    }
                    slotindex++;
                    slot.SetSlot(ItemType.Mud, mud.Name);
                }
            }
            foreach (var building in GameManager.Instance.BuildingProperties.Values)
            {
                if (!building.IsLocked)
                {
                    ShopGoods slot;
                    if (slotindex < slots.Count)
                    {
                        slots[slotindex].gameObject.SetActive(true);
                        slot = slots[slotindex];
                    }
                    else
                    {
                        slot = GameObject.Instantiate(SlotPrefab, SlotParent).GetComponent<ShopGoods>();
                        slots.Add(slot);
                    }
                    slotindex++;
                    slot.SetSlot(ItemType.Building, building.Name);
                }
            }
            //选择
            if (!string.IsNullOrEmpty(BuyName))
            {
                // Select resets BuyCount to 1, so the wanted quantity is saved here and restored
                // after it.
                int nownum = BuyCount;
                // Re-selecting re-reads the unit price and the owned count, which may have changed
                // since the last purchase.
                Select(BuyType ,BuyName);
                BuyCount = nownum;
                // Cap is money divided by unit price in integer division, but never below 1: 250
                // money at price 60 gives 4, so a saved 7 drops to 4; 30 money at price 60 gives
                // 0, raised to 1.
                int maxcount = Mathf.Max(BackpackManager.Instance.Money / BuyPrice, 1);
                if (BuyCount > maxcount)
                    BuyCount = maxcount;
                else if (BuyCount < 1)
                    BuyCount = 1;
                inputField.text = BuyCount.ToString();
                TotalPriceText.text = string.Format("<color=#D78B3C>{0}</color>", BuyCount * BuyPrice);
            }
            else
            {
                // No earlier choice: fall back to the first visible slot, or to the empty state if
                // nothing is unlocked.
                if (slotindex > 0)
                    Select(slots[0].itemType, slots[0].itemName);
                else
                {
                    BuyName = "";
                    BuyCount = 0;
                    NowItemName.text = BuyName;
                    NowItemCount.text = "0";
                    inputField.text = BuyCount.ToString();
                    TotalPriceText.text = "<color=#D78B3C>0</color>";
                }
            }
        }
        //关闭
        public void Close()
        {
            // Only hides the info card; UIManager.OpenCloseShop calls this and then hides the
            // panel itself.
            CloseInfo();
        }
        //选择具体物品
        public void Select(ItemType type,string name)
        {
            // Called by Init and Refresh; sets type, name and price from the property table for
            // that type, and always starts the quantity at 1.
            BuyType = type;
            BuyName = name;
            BuyCount = 1;
            // Owned amount of this item in the backpack, shown in NowItemCount.
            int nownum = 0;
            switch (BuyType)
            {
                case ItemType.Plante:
                    // The name must be present in the property table for this type.
                    PlanteProperty plante = GameManager.Instance.PlanteProperties[name];
                    BuyPrice = plante.PlantePrice;
                    // A missing backpack entry means none owned, shown as 0.
                    if (string.IsNullOrEmpty(name) || !BackpackManager.Instance.PlanteDic.TryGetValue(name, out nownum))
                    {
                        nownum = 0;
                    }
                    break;
                case ItemType.Mud:
                    MudProperty mud = GameManager.Instance.MudProperties[name];
                    BuyPrice = mud.MudPrice;
                    if (string.IsNullOrEmpty(name) || !BackpackManager.Instance.MudDic.TryGetValue(name, out nownum))
                    {
                        nownum = 0;
                    }
                    break;
                case ItemType.Building:
                    BuildingProperty building = GameManager.Instance.BuildingProperties[name];
                    BuyPrice = building.BuildingPrice;
                    if (string.IsNullOrEmpty(name) || !BackpackManager.Instance.BuildingDic.TryGetValue(name, out nownum))
                    {
                        nownum = 0;
                    }
                    break;
            }
            NowItemName.text = BuyName;
            NowItemCount.text = nownum.ToString();
            inputField.text = BuyCount.ToString();
            // Right after Select the total equals the unit price, since the quantity is 1.
            TotalPriceText.text = string.Format("<color=#D78B3C>{0}</color>", BuyCount * BuyPrice);
        }
        //购买按钮
        public void Buy()
        {
            // With no item selected nothing is bought and no sound plays.
            if (string.IsNullOrEmpty(BuyName))
                return;
            // Passes the selected name and BuyCount to the BackpackManager method for that item
            // kind.
            switch (BuyType)
            {
                case ItemType.Plante:
                    BackpackManager.Instance.BuyPlante(BuyName, BuyCount);
                    break;
                case ItemType.Mud:
                    BackpackManager.Instance.BuyMud(BuyName, BuyCount);
                    break;
                case ItemType.Building:
                    BackpackManager.Instance.BuyBuilding(BuyName, BuyCount);
                    break;

            }
            // The confirmation sound plays after the call for any selected item.
            BuyEndAudio.Play();
        }
        //设置购买数量
        public void SetBuyCount()
        {
            // Handler for the typed quantity: parse, fall back to 1 on failure, clamp, then write
            // the clamped value back so the field shows what will be bought.
            if (string.IsNullOrEmpty(BuyName))
                return;
            try
            {
                // Convert.ToInt32 throws on text such as "abc", an empty string or a number beyond
                // int range; each lands in the catch and becomes 1.
                BuyCount = System.Convert.ToInt32(inputField.text);
            }
            catch
            {
                BuyCount = 1;
            }
            // Same cap as Refresh: money 100 at price 30 gives 3, so typing 10 shows 3, and typing
            // 0 or -5 shows 1.
            int maxcount = Mathf.Max(BackpackManager.Instance.Money / BuyPrice, 1);
            if (BuyCount > maxcount)
                BuyCount = maxcount;
            else if (BuyCount < 1)
                BuyCount = 1;
            inputField.text = BuyCount.ToString();
            TotalPriceText.text = string.Format("<color=#D78B3C>{0}</color>", BuyCount * BuyPrice);

        }
        //增加按钮
        public void AddBuyCount()
        {
            // Plus button: steps up by one but stops at the affordable maximum; at 3 with money
            // 100 and price 30 it stays 3.
            if (string.IsNullOrEmpty(BuyName))
                return;
            BuyCount++;
            int maxcount = Mathf.Max(BackpackManager.Instance.Money / BuyPrice, 1);
            if (BuyCount > maxcount)
                BuyCount = maxcount;
            inputField.text = BuyCount.ToString();
            TotalPriceText.text = string.Format("<color=#D78B3C>{0}</color>", BuyCount * BuyPrice);
        }
        //减少按钮
        public void ReduceBuyCount()
        {
            // Minus button: steps down by one with a floor of 1; no upper cap is applied because
            // the count only falls.
            if (string.IsNullOrEmpty(BuyName))
                return;
            BuyCount--;
            if (BuyCount < 1)
                BuyCount = 1;
            inputField.text = BuyCount.ToString();
            TotalPriceText.text = string.Format("<color=#D78B3C>{0}</color>",BuyCount * BuyPrice);
        }
        //启用介绍
        public void OpenInfo(ItemType type,string name,Vector3 pos)
        {
            // Places the card at pos plus Offset. Plants rate each weather and both soils,
            // buildings rate weather only, and any other kind hides both panels and shows the
            // placeholders.
            InfoGO.SetActive(true);
            ItemName.text = name;
            if (type == ItemType.Plante)
            {
                MudGO.SetActive(true);
                WeatherGO.SetActive(true);
                NoMudGO.SetActive(false);
                NoWeatherGO.SetActive(false);
                PlanteProperty prop = GameManager.Instance.PlanteProperties[name];
                // Each weather value maps to a mark: 100 or more is Good, 0 up to below 100 is
                // Balance, below 0 is Bad; WeatherSun 120, WeatherRain 40 and WeatherSnow -20 give
                // Good, Balance and Bad.
                if (prop.WeatherSun >= 100)
                    SunType.sprite = Good;
                else if (prop.WeatherSun >= 0)
                    SunType.sprite = Balance;
                else
                    SunType.sprite = Bad;
                if (prop.WeatherRain >= 100)
                    RainType.sprite = Good;
                else if (prop.WeatherRain >= 0)
                    RainType.sprite = Balance;
                else
                    RainType.sprite = Bad;
                if (prop.WeatherSnow >= 100)
                    SnowType.sprite = Good;
                else if (prop.WeatherSnow >= 0)
                    SnowType.sprite = Balance;
                else
                    SnowType.sprite = Bad;
                // Only the soil returned by GetBestMudType is marked Good; the other gets Balance,
                // never Bad.
                if (prop.GetBestMudType() == MudType.A)
                {
                    MudA.sprite = Good;
                    MudB.sprite = Balance;
                }
                else
                {
                    MudA.sprite = Balance;
                    MudB.sprite = Good;
                }
                // Resizes each icon to the pixel size of its newly assigned sprite.
                SunType.SetNativeSize();
                RainType.SetNativeSize();
                SnowType.SetNativeSize();
            }
            else if(type == ItemType.Building)
            {
                MudGO.SetActive(false);
                WeatherGO.SetActive(true);
                NoMudGO.SetActive(true);
                NoWeatherGO.SetActive(false);
                BuildingProperty prop = GameManager.Instance.BuildingProperties[name];
                // Sun is always shown as Balance for buildings, and exactly one of rain or snow
                // gets Protect: ProtectSnow marks snow, any other type marks rain.
                SunType.sprite = Balance;
                if (prop.Type == BuildingType.ProtectSnow)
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
                // Soils: neither panel applies, so the placeholders show and the icon sprites are
                // left as they were.
                MudGO.SetActive(false);
                WeatherGO.SetActive(false);
                NoMudGO.SetActive(true);
                NoWeatherGO.SetActive(true);
            }
            InfoGO.transform.position = pos + Offset;
        }
        //关闭介绍
        public void CloseInfo()
        {
            // Called at the start of Init and from Close, so a card left from the last session is
            // hidden whenever the shop opens or closes.
            InfoGO.SetActive(false);
        }
    }
}
