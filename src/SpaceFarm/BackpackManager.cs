/*
 * Keeps the player's money and three counted inventories, for mud, plants and buildings, each a
 * name-to-count dictionary, and keeps the money label in step. Awake builds the dictionaries and
 * the popup pool and shows 0; Start then grants StartMoney and StartItems through the same change
 * methods used during play. Every item change refreshes the UI, and every item or money change
 * asks MissionManager to recheck missions. The buy methods price a request from GameManager's
 * property tables and check the balance. They add the item first and only then deduct the money.
 * Money gains show a MoneyUp popup drawn from a stack-based pool.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace SpaceFarm
{
    public class BackpackManager : MonoBehaviour
    {
        /// <summary>
        /// Set in Awake; if several instances awake, the last one wins, and other scripts reach
        /// this manager through it.
        /// </summary>
        public static BackpackManager Instance;
        //组件
        [Header("组件")]
        public Text MoneyText;
        //数值
        [HideInInspector]
        public int Money;
        /// <summary>
        /// Item name to count. An entry that reaches exactly 0 is removed, so a present key means a
        /// nonzero count; the same holds for the two dictionaries below.
        /// </summary>
        public Dictionary<string,int> MudDic;
        public Dictionary<string,int> PlanteDic;
        public Dictionary<string,int> BuildingDic;
        [Header("初始携带物品")]
        public int StartMoney;
        public List<ItemInfo> StartItems;
        [Header("加钱")]
        public GameObject MoneyUpPrefab;
        public Transform MoneyUpParent;
        /// <summary>
        /// Pool of inactive popups: UseMoneyUp pops from it and MoneyUpBack pushes onto it.
        /// </summary>
        public Stack<MoneyUp> MoneyUpStack;

        void Awake()
        {
            Instance = this;
            //集合存储各个物品的数量
            MudDic = new Dictionary<string, int>();
            PlanteDic = new Dictionary<string, int>();
            BuildingDic = new Dictionary<string, int>();
            // Runs in Awake so the label shows 0 before Start adds StartMoney.
            SetMoney(0);
            MoneyUpStack = new Stack<MoneyUp>();
        }


        private void Start()
        {
            //抛出初始携带物品（测试时使用，实际设置为0）
            ChangeMoney(StartMoney);
            if (StartItems != null)
            {
                // Each starting item goes through the same change method as a purchase, so it also
                // refreshes the UI and checks missions; an item whose Type matches no case is
                // skipped.
                foreach(var item in StartItems)
                {
                    switch(item.Type)
                    {
                        case ItemType.Mud:ChangeMud(item.ItemName,item.ItemCount);break;
                        case ItemType.Plante:ChangePlante(item.ItemName,item.ItemCount);break;
                        case ItemType.Building:ChangeBuilding(item.ItemName,item.ItemCount);break;
                    }
                }
            }
        }

        //金钱值
        public void SetMoney(int count)
        {
            Money = count;
            MoneyText.text = $"{Money}";    //由于会被GameManager调用，Money变化需要调用这个方法，货币变化UI被封装
        }

        //改变金钱值(只在购买时使用,并触发从小数点分出数字的动画效果)
        public void ChangeMoney(int delta)
        {
            Money += delta;
            // A negative delta, as in a purchase, changes the number with no popup; e.g.
            // ChangeMoney(-60) from 100 shows 40 and nothing else.
            if(delta > 0) UseMoneyUp(delta);        //只有增加的时候需要有分出的效果
            MoneyText.text = $"{Money}";
            MissionManager.Instance.CheckMission();
        }

        //改变土地的数量
        //如果参数是负数，直接会有BUG，所以统一策略只有1和-1
        public bool ChangeMud(string name,int count)
        {
            // Returns false only when this call drops an existing count to exactly 0 and removes
            // the entry. Example: MudDic["a"] is 1, ChangeMud("a",-1) gives 0, removes "a" and
            // returns false; a name not yet present is stored with the count as given and returns
            // true.
            bool result = true;     //默认物品还有剩余，枚举到的时候会更改为FALSE
            if(MudDic.ContainsKey(name))
            {
                MudDic[name] += count;
                if(MudDic[name] == 0)
                {
                    MudDic.Remove(name);    //土地的数量为0
                    result = false;
                }
            }
            else
            {
                MudDic[name] = count;
            }
            UIManager.Instance.Refresh();
            MissionManager.Instance.CheckMission();
            return result;
        }

        //改变植物的数量
        public bool ChangePlante(string name,int count)
        {
            // Same rules as ChangeMud, applied to PlanteDic.
            bool result = true;
            if(PlanteDic.ContainsKey(name))
            {
                PlanteDic[name] += count;
                if(PlanteDic[name] == 0)
                {
                    PlanteDic.Remove(name);
                    result = false;
                }
            }
            else
            {
                PlanteDic[name] = count;
            }
            UIManager.Instance.Refresh();
            MissionManager.Instance.CheckMission();
            return result;
        }

        //改变建筑的数量
        public bool ChangeBuilding(string name, int count)
        {
            // Same rules as ChangeMud, applied to BuildingDic.
            bool result = true;
            if(BuildingDic.ContainsKey(name))
            {
                BuildingDic[name] += count;
                if(BuildingDic[name] == 0)
                {
                    BuildingDic.Remove(name);
                    result = false;
                }
            }
            else
            {
                BuildingDic[name] = count;
            }
            UIManager.Instance.Refresh();
            MissionManager.Instance.CheckMission();
            return result;
        }

        //购买土壤，需要判断钱数量对不对
        public bool BuyMud(string name,int count)
        {
            // Total cost is unit price times count; e.g. price 30 and count 2 give 60, so with
            // Money 50 nothing changes and false is returned. A name missing from GameManager's
            // table makes the dictionary indexer throw.
            int price = GameManager.Instance.MudProperties[name].MudPrice * count;
            if(Money >= price) 
            {
                // The item is added before the money is taken, so missions are checked once after
                // the item change and again inside ChangeMoney.
                ChangeMud(name,count);
                ChangeMoney(-price);
                return true;
            }
            return false;
        }

        //购买植物，需要判断钱数量对不对
        public bool BuyPlante(string name,int count)
        {
            // Same flow as BuyMud, priced from the plant table.
            int price = GameManager.Instance.PlanteProperties[name].PlantePrice * count;
            if(Money >= price) 
            {
                ChangePlante(name,count);
                ChangeMoney(-price);
                return true;
            }
            return false;
        }

        //购买建筑，需要判断钱数量对不对
        public bool BuyBuilding(string name,int count)
        {
            // Same flow as BuyMud, priced from the building table.
            int price = GameManager.Instance.BuildingProperties[name].BuildingPrice * count;
            if(Money >= price)
            {
                ChangeBuilding(name,count);
                ChangeMoney(-price);
                return true;
            }
            return false;
        }


        /// <summary>
        /// Reuses a pooled popup when one is available, otherwise instantiates MoneyUpPrefab under
        /// MoneyUpParent; either way it is activated and initialised with the gained amount.
        /// </summary>
        public void UseMoneyUp(int money)
        {
            MoneyUp script = null;
            if(MoneyUpStack.Count > 0){
                script = MoneyUpStack.Pop();
            }
            else{
                script = Instantiate(MoneyUpPrefab,MoneyUpParent).GetComponent<MoneyUp>();
            }
            script.gameObject.SetActive(true);
            script.Init(money);
        }

        /// <summary>
        /// Returns a popup to the pool: it is deactivated and pushed, so the next UseMoneyUp takes
        /// it instead of instantiating a new one.
        /// </summary>
        public void MoneyUpBack(MoneyUp script)
        {
            script.gameObject.SetActive(false);
            MoneyUpStack.Push(script);
        }
   }
}
