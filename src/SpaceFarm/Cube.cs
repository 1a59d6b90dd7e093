/* 脚本功能说明：
    Cube是挂载在地图上每个Cube预制上的脚本，用于处理格子的相关方法
*/

using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Utils;

namespace SpaceFarm
{
    /// <summary>
    /// One map cell. Through the create methods, gridState goes from WaitCreate to OnlyMud and then
    /// Plante, or from WaitCreate to Building, so a cell holds either a plant on mud or a building,
    /// not both, and animState serves whichever is present. DestroySth steps these states back.
    /// Update advances the timers each frame, and the Update*Sprite methods turn animTimer into
    /// frame indexes at 30 frames per second.
    /// </summary>
    public class Cube : MonoBehaviour
    {
        //组件
        [Header("组件")]
        public PolygonCollider2D CubeCollider;      //格子上的碰撞体，在选择时和删除时进行开启，其余状态下会关闭
        public GameObject AlphaMudGO;
        public SpriteRenderer MudSprite;
        public SpriteRenderer PlanteSprite;
        public List<SpriteRenderer> PlanteOutlineSprites;
        public SpriteRenderer BuildingSprite;
        public List<SpriteRenderer> BuildingOutlineSprites;
        public SpriteRenderer SmokeSprite;
        public AudioSource AudioPlayer;

        public SpriteRenderer CanPutCube;     //鼠标是否可以在这个格子放置东西的显示Sprite
        //音效
        [Header("音效")]
        public AudioClip CreatePlanteClip;
        public AudioClip CreateMudClip;
        public AudioClip HarvestClip;
        public AudioClip ShovelClip;
        
        //植物阴影和菌丝
        [Header("阴影描边")]
        public SpriteRenderer ShadowRenderer;
        public SpriteRenderer WeedRenderer;
        public SpriteRenderer MudForward;
        public SpriteRenderer MudBack;
        public GameObject PlanteOutlineGO;
        public GameObject BuildingOutlineGO;
        public List<Sprite> ShadowSprites;
        public List<Sprite> WeedSprites;
        //状态
        [Header("状态")]
        public CubeState gridState;  //记录格子的状态和对象
        public AnimState animState;
        /// <summary>
        /// Seconds since the current animation phase began, summed from GameManager.DeltaTime;
        /// (int)(animTimer*30) is the frame index, so 0.5 s shows frame 15. Setting it to 999 pins
        /// any sequence shorter than 29970 frames on its last frame; phase changes reset it to 0.
        /// </summary>
        private float animTimer = 0f;
        /// <summary>
        /// Item names of the current layers; an empty string means the layer is absent. The
        /// matching property fields below are looked up from GameManager by these names when a
        /// layer is created and set to null when it is removed.
        /// </summary>
        public string Mud;
        public string Plante;
        public string Building;
        public MudProperty mudProperty;
        public PlanteProperty planteProperty;
        public BuildingProperty buildingProperty;
        public Dictionary<Int2Id,BuildingType> PosBuildingEffect;       //记录了哪些位置的建筑会对我造成效果，这是计算植物生长度的依据
        /// <summary>
        /// Rebuilt from PosBuildingEffect on every change, so two nearby buildings of the same type
        /// give one entry; Update passes it to GetWeatherDelta each frame.
        /// </summary>
        public HashSet<BuildingType> NowBuildingEffect;     //记录了当前植物受到的建筑种类，防止重复调用计算方法
        /// <summary>
        /// Counts up in Plante state. Below GetSeedTime the plant is a seed, below GetGrownTime it
        /// is growing, and at or above it the plant is mature and harvestable; both limits depend
        /// on the mud type.
        /// </summary>
        public float PlanteTimer;       //计算植物的生长
        /// <summary>
        /// Starts at 100 in CreatePlante and is kept between 0 and GetMaxHp for the mud type.
        /// </summary>
        public float PlanteHp;        //血量为0就植物死了
        /// <summary>
        /// Counts down from BuildingTime; at 0 the building starts its removal animation.
        /// </summary>
        public float BuildingTimer;        //计算建筑的存在时间

        //合计产出和合计金钱
        public int OutputCount{
            // Scales BaseOutput by PlanteHp read as a percentage, rounds it and never goes below
            // 1. Example: PlanteHp 80 and BaseOutput 5 give 0.8*5 = 4; PlanteHp 10 and BaseOutput
            // 3 give 0.3, which rounds to 0 and is raised to 1. With no plant property BaseOutput
            // counts as 0, so the result is 1.
            get{ return Mathf.Max(1,Mathf.RoundToInt(PlanteHp / 100 *  (planteProperty?.BaseOutput ?? 0)));}
        }
        public int OutputMoney{
            // Unlike OutputCount this reads planteProperty directly, so it needs a plant in the
            // cell; e.g. 4 units at SingleMoney 25 pay 100.
            get{ return OutputCount * planteProperty.SingleMoney;}
        }

        public bool CanHarvest
        {
            get{
                // Only a live plant in Plante state can be harvested; a dead plant in
                // PlanteDestroy cannot, however long it grew.
                if(gridState == CubeState.Plante && PlanteTimer >= planteProperty.GetGrownTime(mudProperty.Type))
                {
                    return true;
                }
                return false;
            }
        }
        //位置
        public Vector2Int Pos{get;set;}
        public int XYSum{get{return Pos.x + Pos.y;}}   //x+y 用于制作斜边格式地图

        //初始化
        void Awake()
        {
            PosBuildingEffect = new Dictionary<Int2Id, BuildingType>();
            NowBuildingEffect = new HashSet<BuildingType>();
            gridState = CubeState.WaitCreate;
            animState = AnimState.Seed;
            Mud = "";
            Plante = "";
            Building = "";
            // An empty name clears each sprite layer, so a fresh cell shows only its random weed.
            UpdatePlanteSprite("",Color.white,false);
            UpdateBuildingSprite("",Color.white,false);
            UpdateMudSprite("",Color.white);
            // The collider starts enabled; UpdateCollider later turns it on or off for each mouse
            // mode.
            CubeCollider.enabled = true;
            ShadowRenderer.gameObject.SetActive(false);
            WeedRenderer.sprite = WeedSprites[UnityEngine.Random.Range(0,WeedSprites.Count)];
        }


        /// <summary>
        /// Works in two passes every frame. First the selected cell previews what the current mouse
        /// mode would do, while other cells return to their normal look. Then the cell's state
        /// advances its plant, building or harvest timers. The sprite methods called in the first
        /// pass also step the animations.
        /// </summary>
        void Update()
        {
            //鼠标选中的格子和鼠标状态
            if(GameManager.Instance.NowSelectCube == this)
            {
                switch(GameManager.Instance.NowMouseState) 
                {
                    // Selecting shows the outline of whatever plant or building sits here; other
                    // states look normal.
                    case MouseState.Select:
                        if(gridState == CubeState.Plante)
                        {
                            UpdatePlanteSprite(Plante,Color.white,false);
                            UpdateBuildingSprite(Building,Color.white,false);
                            UpdateMudSprite(this.Mud,Color.white);
                            this.PlanteOutlineGO.SetActive(true);
                        }
                        else if(gridState == CubeState.Building)
                        {
                            UpdatePlanteSprite(Plante,Color.white,false);
                            UpdateBuildingSprite(this.Building,Color.white,false);
                            UpdateMudSprite(this.Mud,Color.white);
                            this.BuildingOutlineGO.SetActive(true);
                        }
                        else
                        {
                            SpriteNormal();
                        }
                        break;
                    case MouseState.Mud:
                        if(gridState == CubeState.WaitCreate)
                        {
                            // Shows the mud the player wants to place as a half-transparent tint,
                            // hides the empty-cell overlays and marks the cell as placeable.
                            UpdateMudSprite(GameManager.Instance.WantCreateMudName,new Color(167f/255.0f,163f/255.0f,197f/255.0f,0.5f));
                            UpdatePlanteSprite(Plante,Color.white,false);
                            UpdateBuildingSprite(Building,Color.white,false);
                            this.AlphaMudGO.gameObject.SetActive(false);
                            WeedRenderer.gameObject.SetActive(false);
                            if(gridState == CubeState.WaitCreate) CanPutCube.sprite = GameManager.Instance.CanPut;
                        }
                        else{
                            SpriteNormal();
                        }
                        break;
                    case MouseState.Plante:
                        if(gridState == CubeState.OnlyMud)
                        {
                            UpdateMudSprite(Mud,Color.white);
                            // Previews the wanted plant on existing mud; isFake makes
                            // UpdatePlanteSprite show that plant's last seed frame instead of
                            // animating.
                            UpdatePlanteSprite(GameManager.Instance.WantCreatePlanteName,new Color(167f/255.0f,163f/255.0f,197f/255.0f,0.5f),true);
                            UpdateBuildingSprite(Building,Color.white,false);
                            if(gridState == CubeState.OnlyMud) CanPutCube.sprite = GameManager.Instance.CanPut;
                        }
                        else{
                            SpriteNormal();
                        }
                        break;
                    case MouseState.Building:
                        if(gridState == CubeState.WaitCreate)
                        {
                            UpdateMudSprite(Mud,Color.white);
                            UpdatePlanteSprite(Plante,Color.white,false);
                            // Previews the wanted building on an empty cell with the last frame of
                            // its create animation.
                            UpdateBuildingSprite(GameManager.Instance.WantCreateBuildingName,new Color(167f/255.0f,163f/255.0f,197f/255.0f,0.5f),true);
                            this.AlphaMudGO.gameObject.SetActive(false);
                            WeedRenderer.gameObject.SetActive(false);
                            if(gridState == CubeState.WaitCreate) CanPutCube.sprite = GameManager.Instance.CanPut;
                        }
                        else{
                            SpriteNormal();
                        }
                        break;
                    // Tints red the layer a shovel would remove: bare mud, a living or dead plant,
                    // or a building. Cells in other states, such as mid-harvest or mid-removal,
                    // are drawn normally.
                    case MouseState.Delete:
                        if(gridState == CubeState.OnlyMud)
                        {
                            UpdatePlanteSprite(Plante,Color.white,false);
                            UpdateBuildingSprite(Building,Color.white,false);
                            UpdateMudSprite(Mud,Color.red);
                        }
                        else if(gridState == CubeState.Plante || gridState == CubeState.PlanteDestroy)
                        {
                            UpdatePlanteSprite(Plante,Color.red,false);
                            UpdateBuildingSprite(Building,Color.white,false);
                            UpdateMudSprite(Mud,Color.white);
                        }
                        else if(gridState == CubeState.Building)
                        {
                            UpdatePlanteSprite(Plante,Color.white,false);
                            UpdateBuildingSprite(Building,Color.red,false);
                            UpdateMudSprite(Mud,Color.white);
                        }
                        else{
                            SpriteNormal();
                        }
                        break;
                    default :
                        SpriteNormal();
                        WeedRenderer.gameObject.SetActive(true);
                        if(GameManager.Instance.NowMouseState == MouseState.Mud && gridState == CubeState.WaitCreate)
                        {
                            AlphaMudGO.gameObject.SetActive(true);
                        }
                        else{
                            AlphaMudGO.gameObject.SetActive(false);
                        }
                        break;
                }
            }
            else
            {
                // Unselected cells return to the normal look; while mud is being placed, each
                // empty cell shows AlphaMudGO as a hint of where mud can go.
                SpriteNormal();
                WeedRenderer.gameObject.SetActive(true);
                if(GameManager.Instance.NowMouseState == MouseState.Mud && gridState == CubeState.WaitCreate)
                {
                    AlphaMudGO.gameObject.SetActive(true);
                }
                else{
                    AlphaMudGO.gameObject.SetActive(false);
                }
            }
            // Smoke belongs only to the harvest animation, so every other state clears it each
            // frame.
            if(gridState != CubeState.PlanteHarvest)
            {
                SmokeSprite.sprite = null;
            }
            if(gridState == CubeState.Plante)
            {
                // Plant timers and HP advance only while the plant is alive in Plante state.
                PlanteTimer += GameManager.Instance.DeltaTime;
                animTimer += GameManager.Instance.DeltaTime;
                // GetWeatherDelta is a change per day, scaled by the share of a day this frame
                // covers. Example: delta -50, DayDuration 60 and DeltaTime 0.5 give -50/60*0.5 ≈
                // -0.42 HP, so a plant at 100 HP lasts 120 seconds, or two days.
                PlanteHp += planteProperty.GetWeatherDelta(mudProperty.Type,NowBuildingEffect) / GameManager.Instance.DayDuration * GameManager.Instance.DeltaTime;
                PlanteHp = Mathf.Max(0,PlanteHp);
                PlanteHp = Mathf.Min(planteProperty.GetMaxHp(mudProperty.Type),PlanteHp);
                if(PlanteHp <= 0) {
                    // PlanteDestroy has no branch below, so the dead plant stays until DestroySth
                    // removes it.
                    gridState = CubeState.PlanteDestroy;
                }
            }     
            else if(gridState == CubeState.Building)
            {
                BuildingTimer -= GameManager.Instance.DeltaTime;
                animTimer += GameManager.Instance.DeltaTime;
                // When time runs out the building switches to BuildingDestroy with animTimer
                // reset, so UpdateBuildingSprite plays its create frames backwards and then calls
                // DestroySth(false).
                if(BuildingTimer <= 0)
                {
                    animTimer = 0f;
                    animState = AnimState.BuildingDestroy;
                    gridState = CubeState.BuildingDestroy;
                }
            }
            else if(gridState == CubeState.BuildingDestroy)
            {
                animTimer += GameManager.Instance.DeltaTime;
            }
            else if(gridState == CubeState.PlanteHarvest)
            {
                animTimer += GameManager.Instance.DeltaTime;
                //PlanteDestroy只能在Plante状态下变化，所以只需要判断有没有达到MudBack状态，它是菌丝消失后的下一个动画效果
                if(animState == AnimState.MudBack)
                {
                    UpdatePlanteSprite("",Color.white,false);
                    bool end1 = false,end2 = false,end3 = false;
                    //烟雾动画
                    int index = (int)(animTimer * 30);
                    if(index < GameManager.Instance.SmokeSprites.Count)
                    {
                        SmokeSprite.sprite = GameManager.Instance.SmokeSprites[index];
                    }
                    else 
                    {
                        SmokeSprite.sprite = null;
                        end1 = true;
                    }
                    if(index < mudProperty.ForwardMud.Count)
                    {
                        MudForward.sprite = mudProperty.ForwardMud[mudProperty.ForwardMud.Count - 1 - index];
                    }
                    else 
                    {
                        MudForward.sprite = null;
                        end3 = true;
                    }
                    if(index < mudProperty.BackMud.Count)
                    {
                        MudBack.sprite = mudProperty.BackMud[mudProperty.BackMud.Count - 1 - index];
                    }
                    else 
                    {
                        MudBack.sprite = null;
                        end2 = true;
                    }
                    //在土壤动画结束时，销毁它
                    if(end1 && end3 && end2)
                    {
                        // Called with fromShovel false, so DestroySth's PlanteHarvest case clears
                        // the plant and leaves the mud as OnlyMud.
                        DestroySth(false);
                    }
                }
            }
        }
        //调整菌丝和植物之间的层级
        public void SetOrderInLayer(int count)
        {
            // Every layer takes the same base order. Outlines sit one below so they draw behind
            // the plant and building, and MudForward sits one above so the front mud covers the
            // plant's base.
            MudSprite.sortingOrder = count;
            PlanteSprite.sortingOrder = count;
            foreach(var item in PlanteOutlineSprites) item.sortingOrder = count - 1;
            BuildingSprite.sortingOrder = count;
            foreach(var item in BuildingOutlineSprites) item.sortingOrder = count - 1;
            ShadowRenderer.sortingOrder = count;
            WeedRenderer.sortingOrder = count;
            MudForward.sortingOrder = count + 1;
            MudBack.sortingOrder = count;
            CanPutCube.sortingOrder = count;
            SmokeSprite.sortingOrder = count;
        }

        //鼠标按下时执行对应的逻辑
        public void SelectPress()
        {
            // Only a harvestable plant reacts to a press; every other state just falls through to
            // SpriteNormal.
            switch(this.gridState)
            {
                case CubeState.Plante:
                    if(CanHarvest)
                    {
                        // Pays OutputMoney, then reports the harvest to missions by plant name.
                        BackpackManager.Instance.ChangeMoney(OutputMoney);
                        MissionManager.Instance.HarvestPlante(Plante);
                        // Random.Range with ints excludes the upper bound, so it yields 0 to 98;
                        // SeedProbability 33 returns a seed in 33 of 99 cases, one in three.
                        if(UnityEngine.Random.Range(0,99) < planteProperty.SeedProbability)
                        {
                            BackpackManager.Instance.ChangePlante(planteProperty.Name,1);
                        }
                        // A looping plant stays planted. PlanteTimer jumps back to the end of the
                        // seed phase, and animState Grown keeps UpdatePlanteSprite's seed-to-grown
                        // switch from firing again, while the grown-to-mature switch fires when
                        // the plant matures again.
                        if(planteProperty.CanLoop)
                        {
                            UpdatePlanteSprite(Plante,Color.white,false);       //调整图片亮度
                            PlanteTimer = planteProperty.GetSeedTime(mudProperty.Type);
                            animState = AnimState.Grown;
                            gridState = CubeState.Plante;
                        }
                        else
                        {
                            // A one-time plant goes to PlanteHarvest with the MudBack animation,
                            // which Update plays and then finishes through DestroySth(false).
                            gridState = CubeState.PlanteHarvest;
                            animTimer = 0f;
                            animState = AnimState.MudBack;
                        }
                        PlayAudioClip(0.4f,HarvestClip);
                    }
                    break;
            }
            //更新以下精灵图是为了解决两个问题：
            //1.当前格子选择土壤、植物、建筑时，鼠标抬起，显示的是Plante的亮色调图片(这个逻辑正确，需要修正为原样)
            //2.当前格子是土壤时，鼠标抬起，显示的是Plante的原色调图片形态，需要修正为原样
            SpriteNormal();
        }

        //创建土壤
        public bool CreateMud(string name)
        {
            // Mud only goes on an empty cell; false tells the caller nothing was placed.
            if(gridState != CubeState.WaitCreate) return false;
            gridState = CubeState.OnlyMud;
            Mud = name;
            mudProperty = GameManager.Instance.MudProperties[name];
            SpriteNormal();
            // A random shadow replaces the weed under the new layer.
            ShadowRenderer.gameObject.SetActive(true);
            ShadowRenderer.sprite = ShadowSprites[UnityEngine.Random.Range(0,ShadowSprites.Count)];
            WeedRenderer.sprite = null;
            PlayAudioClip(0.6f,CreateMudClip);
            return true;
        }

        //种植植物，只允许在土壤上种植
        public bool CreatePlante(string name)
        {
            // Plants only go on bare mud.
            if(gridState!= CubeState.OnlyMud) return false;
            gridState = CubeState.Plante;
            Plante = name;
            planteProperty = GameManager.Instance.PlanteProperties[name];
            PlanteTimer = 0;
            // Every new plant starts at 100 HP, the level OutputCount treats as full output.
            PlanteHp = 100f;
            // The front and back mud layers show only while a plant is present; DestroySth hides
            // them again.
            MudForward.gameObject.SetActive(true);
            MudBack.gameObject.SetActive(true);
            animState = AnimState.Seed;
            animTimer = 0f;
            PlayAudioClip(0.8f,CreatePlanteClip);
            return true;
        }

        //创造建筑，只允许空地上创造
        public bool CreateBuilding(string name)
        {
            if(gridState!= CubeState.WaitCreate) return false;
            //State和Sprite调整
            gridState = CubeState.Building;
            Building = name;
            buildingProperty = GameManager.Instance.BuildingProperties[name];
            ShadowRenderer.gameObject.SetActive(true);
            ShadowRenderer.sprite = ShadowSprites[UnityEngine.Random.Range(0,ShadowSprites.Count)];
            WeedRenderer.sprite = null;
            // Lifetime counted down in Update.
            BuildingTimer = buildingProperty.BuildingTime;
            animState = AnimState.BuildingCreate;
            animTimer = 0f;
            PlayAudioClip(0.8f,CreatePlanteClip);

            //在3*3 Cube上添加效果
            for(int i = -1;i < 2;i++)
            {
                for(int j = -1;j < 2;j++)
                {
                    Cube cube;
                    // Registers this building's type on itself and its eight neighbours, with i
                    // and j each running from -1 to 1; e.g. at (4,7) it reaches x 3 to 5 and y 6
                    // to 8. Positions with no cube in CubeMap are skipped, so cells at the map
                    // edge affect fewer neighbours.
                    if(GameManager.Instance.CubeMap.TryGetValue(new Int2Id(Pos.x + i,Pos.y + j),out cube))
                    {
                        cube.AddPosBuildingEffect(Pos,buildingProperty.Type);
                    }
                }
            }
            return true;
        }

        //铲子销毁
        public void DestroySth(bool fromShovel)
        {
            // Removes only the topmost layer: a plant leaves its mud, while mud or a building
            // leaves an empty cell.
            switch(gridState)
            {
                case CubeState.OnlyMud:
                    Mud = "";
                    gridState = CubeState.WaitCreate;
                    mudProperty = null;
                    ShadowRenderer.gameObject.SetActive(false);
                    break;
                case CubeState.Plante:
                case CubeState.PlanteDestroy:
                    Plante = "";
                    gridState = CubeState.OnlyMud;
                    PlanteTimer = 0;
                    planteProperty = null;
                    MudForward.gameObject.SetActive(false);
                    MudBack.gameObject.SetActive(false);
                    break;
                case CubeState.PlanteHarvest:
                    // A shovel cannot cut short the harvest animation of a one-time plant; that
                    // animation ends by calling this with fromShovel false.
                    if(fromShovel && !planteProperty.CanLoop) return;
                    Plante = "";
                    gridState = CubeState.OnlyMud;
                    PlanteTimer = 0;
                    planteProperty = null;
                    MudForward.gameObject.SetActive(false);
                    MudBack.gameObject.SetActive(false);
                    break;
                case CubeState.Building:
                    Building = "";
                    gridState = CubeState.WaitCreate;
                    buildingProperty = null;
                    ShadowRenderer.gameObject.SetActive(false);
                    // Undoes the 3x3 effect registration done in CreateBuilding, keyed by this
                    // cell's position.
                    for(int i = -1;i < 2;i++)
                    {
                        for(int j = -1;j < 2;j++)
                        {
                            Cube cube;
                            if(GameManager.Instance.CubeMap.TryGetValue(new Int2Id(Pos.x + i,Pos.y + j),out cube))
                            {
                                cube.RemovePosBuildingEffect(Pos);
                            }
                        }
                    }
                    break;
                case CubeState.BuildingDestroy:
                    // A building already being removed ignores the shovel; only the end of its
                    // animation finishes it.
                    if(fromShovel) return;
                    Building = "";
                    gridState = CubeState.WaitCreate;
                    buildingProperty = null;
                    ShadowRenderer.gameObject.SetActive(false);
                    for(int i = -1;i < 2;i++)
                    {
                        for(int j = -1;j < 2;j++)
                        {
                            Cube cube;
                            if(GameManager.Instance.CubeMap.TryGetValue(new Int2Id(Pos.x + i,Pos.y + j),out cube))
                            {
                                cube.RemovePosBuildingEffect(Pos);
                            }
                        }
                    }
                    break;
            };
            // Refreshes the sprites and collider for the new state; the shovel sound plays only
            // for player removals.
            SpriteNormal();
            UpdateCollider();
            if(fromShovel) PlayAudioClip(0.5f,ShovelClip);
        }


        //增加或清除位置会给自己带来的变化
        public void AddPosBuildingEffect(Int2Id pos,BuildingType buildingType)
        {
            // Keyed by source position, so adding the same building again overwrites its entry
            // instead of duplicating it; the type set is then rebuilt from all sources.
            PosBuildingEffect[pos] = buildingType;
            NowBuildingEffect.Clear();
            foreach(var item in PosBuildingEffect.Values)
            {
                NowBuildingEffect.Add(item);
            }
        }

        /// <summary>
        /// The set is rebuilt rather than the type removed, because another building of that type
        /// may still be in range: with two type-X buildings nearby, removing one leaves X in the
        /// set.
        /// </summary>
        public void RemovePosBuildingEffect(Int2Id pos)
        {
            PosBuildingEffect.Remove(pos);
            NowBuildingEffect.Clear();
            foreach(var item in PosBuildingEffect.Values)
            {
                NowBuildingEffect.Add(item);
            }
        }


        //为了应对Plante状态的不同阶段，Plante自己内部有动画变换，所以需要写这些方法
        public void UpdatePlanteSprite(string name,Color color,bool isFake)
        {
            // 没有种下植物时是null
            if(string.IsNullOrEmpty(name))
            {
                PlanteSprite.sprite = null;
            }
            // 虚影显示图片
            else if(isFake)
            {
                PlanteProperty newPlanteProperty = GameManager.Instance.PlanteProperties[name];
                PlanteSprite.sprite = newPlanteProperty.Seed.Last();
            }
            else      //更新植物的时候
            {
                // A real plant animates by phase from PlanteTimer. In states other than Plante and
                // PlanteDestroy the sprite is left as it is, and Update's harvest branch clears it
                // itself.
                if(gridState == CubeState.Plante)
                {
                    if(PlanteTimer < planteProperty.GetSeedTime(mudProperty.Type))     //种子图片
                    {
                        // Seed phase: the seed and mud frames play forward together at 30 per
                        // second. Past the last seed frame animTimer is pinned at 999, so later
                        // frames stay on the last frame of each.
                        int index = (int)(animTimer * 30);
                        if(index < planteProperty.Seed.Count)
                        {
                            PlanteSprite.sprite = planteProperty.Seed[index];
                        }
                        else 
                        {
                            animTimer = 999f;       //i.e.以后一直显示最后一张
                            PlanteSprite.sprite = planteProperty.Seed.Last();
                        }
                        if(index < mudProperty.ForwardMud.Count)
                        {
                            MudForward.sprite = mudProperty.ForwardMud[index]; 
                        }
                        else 
                        {
                            MudForward.sprite = mudProperty.ForwardMud.Last();
                        }
                        if(index < mudProperty.BackMud.Count)
                        {
                            MudBack.sprite = mudProperty.BackMud[index];
                        }
                        else 
                        {
                            MudBack.sprite = mudProperty.BackMud.Last();
                        }
                    }
                    else if(PlanteTimer < planteProperty.GetGrownTime(mudProperty.Type))    //生长中图片
                    {
                        // The first frame of the growing phase resets the timer and plays the
                        // planting sound once, since animState is Grown from then on. If animState
                        // is already Mature, the timer is pinned and the last growing frame shows.
                        if(animState == AnimState.Seed)
                        {
                            animTimer = 0f;
                            animState = AnimState.Grown;
                            PlayAudioClip(0.8f,CreatePlanteClip);
                        }
                        else if(animState == AnimState.Mature)
                        {
                            animTimer = 999f;
                        }
                        int index = (int)(animTimer * 30);
                        if(index < planteProperty.Grown.Count)
                        {
                            PlanteSprite.sprite = planteProperty.Grown[index];
                        }
                        else 
                        {
                            animTimer = 999f;       //i.e.以后一直显示最后一张
                            PlanteSprite.sprite = planteProperty.Grown.Last();
                        }
                        MudForward.sprite = mudProperty.ForwardMud.Last();
                        MudBack.sprite = mudProperty.BackMud.Last();
                    }
                    else    //成熟图片
                    {
                        // Same pattern for maturity: the switch from Grown to Mature restarts the
                        // animation and plays the sound once.
                        if(animState == AnimState.Grown)
                        {
                            animTimer = 0f;
                            animState = AnimState.Mature;
                            PlayAudioClip(0.8f,CreatePlanteClip);
                        }
                        int index = (int)(animTimer * 30);
                        if(index < planteProperty.Mature.Count)
                        {
                            PlanteSprite.sprite = planteProperty.Mature[index];
                        }
                        else 
                        {
                            animTimer = 999f;       //i.e.以后一直显示最后一张
                            PlanteSprite.sprite = planteProperty.Mature.Last();
                        }
                        MudForward.sprite = mudProperty.ForwardMud.Last();
                        MudBack.sprite = mudProperty.BackMud.Last();
                    }
                }
                else if(gridState == CubeState.PlanteDestroy)
                {
                    // A dead plant shows the shared death sprite and loses its mud layers.
                    PlanteSprite.sprite = GameManager.Instance.PlanteDieSprite;
                    MudForward.sprite = null;
                    MudBack.sprite = null;
                }
            }
            // The tint is set after the sprite is chosen, and the outlines copy the final sprite
            // so they match it every frame.
            PlanteSprite.color = color;
            foreach(var item in PlanteOutlineSprites)
            {
                item.sprite = PlanteSprite.sprite;
            }
        }

        public void UpdateBuildingSprite(string name,Color color,bool isFake)
        {
            //没有建筑时是null
            if(string.IsNullOrEmpty(name))
            {
                BuildingSprite.sprite = null;
            }
            else if(isFake)
            {
                //虚影显示图片
                BuildingProperty newBuildingProperty = GameManager.Instance.BuildingProperties[name];
                BuildingSprite.sprite = newBuildingProperty.CreateSprites.Last();       
            }
            else      //更新建筑的时候
            {
                // Create frames play forward, then the building switches to its looping work
                // animation.
                if(animState == AnimState.BuildingCreate)
                {
                    int index = (int)(animTimer * 30);
                    if(index < buildingProperty.CreateSprites.Count)
                    {
                        BuildingSprite.sprite = buildingProperty.CreateSprites[index];
                    }
                    else 
                    {
                        animTimer = 0f;
                        animState = AnimState.BuildingWork;
                        BuildingSprite.sprite = buildingProperty.CreateSprites.Last();
                    }
                }
                else if(animState == AnimState.BuildingWork)
                {
                    int index = (int)(animTimer * 30);
                    if(index < buildingProperty.WorkSprites.Count)
                    {
                        BuildingSprite.sprite = buildingProperty.WorkSprites[index];
                    }
                    else
                    {
                        // Past the last work frame the timer restarts so the loop repeats; the
                        // sprite keeps its last frame for this call.
                        animTimer = 0f;
                    }
                }
                else if(animState == AnimState.BuildingDestroy)
                {
                    // Removal plays the create frames backwards, then DestroySth(false) empties
                    // the cell.
                    int index = (int)(animTimer * 30);
                    if(index < buildingProperty.CreateSprites.Count)
                    {
                        BuildingSprite.sprite = buildingProperty.CreateSprites[buildingProperty.CreateSprites.Count - 1 - index];
                    }
                    else
                    {
                        DestroySth(false);
                    }
                }   
            }    
            BuildingSprite.color = color;
            foreach(var item in BuildingOutlineSprites)
            {
                item.sprite = BuildingSprite.sprite;
            }     
        }

        //菌丝随植物状态的变化而变化
        public void UpdateMudSprite(string name,Color color)
        {
            // The mud sprite comes from the property table by name, and the color tints it for
            // previews and delete highlights.
            if(string.IsNullOrEmpty(name))
            {
                MudSprite.sprite = null;
            }
            else
            {
                MudSprite.sprite = GameManager.Instance.MudProperties[name].Mud;
            }
            MudSprite.color = color;            
        }

        //换回没有图标没有选中的状态
        public void SpriteNormal()
        {
            // Redraws every layer untinted from the cell's own names and hides the outlines and
            // the placeable marker. Because the sprite methods step the animations, calling this
            // each frame also plays them.
            UpdatePlanteSprite(Plante,Color.white,false);
            UpdateBuildingSprite(Building,Color.white,false);
            UpdateMudSprite(Mud,Color.white);
            PlanteOutlineGO.SetActive(false);
            BuildingOutlineGO.SetActive(false);
            CanPutCube.sprite = null;
        }

        //在进行选中(因为可以为删除状态，选中时选中所有不为空的格子方便删除)、创建土壤(选中空格子)、种植(选中土壤格子)、创造(选中空格子)、删除选中(选中所有不为空的格子)时，启用碰撞体
        public void UpdateCollider()
        {
            // Enables the collider only where the current mouse mode could act: filled cells for
            // Select and Delete, empty cells for Mud and Building, and bare mud for Plante. Other
            // modes leave it unchanged.
            switch(GameManager.Instance.NowMouseState)
            {
                case MouseState.Select:
                case MouseState.Delete:
                    if(gridState == CubeState.WaitCreate)
                    {
                        CubeCollider.enabled = false;
                    }
                    else
                    {
                        CubeCollider.enabled = true;
                    }
                    break;
                case MouseState.Mud:
                case MouseState.Building:
                    if(gridState == CubeState.WaitCreate)
                    {
                        CubeCollider.enabled = true;
                    }            
                    else
                    {
                        CubeCollider.enabled = false;
                    }
                    break;
                case MouseState.Plante:
                    if(gridState == CubeState.OnlyMud)
                    {
                        CubeCollider.enabled = true;
                    }
                    else
                    {
                        CubeCollider.enabled = false;
                    }
                    break;
            }
        }

        public void PlayAudioClip(float volume,AudioClip audioClip)
        {
            // Volume is clamped to 0..1 before it is set on the cell's AudioSource; the clip then
            // plays over any sound already playing.
            volume = Mathf.Min(1,volume);
            volume = Mathf.Max(0,volume);
            this.AudioPlayer.volume = volume;
            this.AudioPlayer.PlayOneShot(audioClip);
        }
    }
}
