/*
 * Central controller of the farm scene. Awake indexes the inspector lists of mud, plant and
 * building definitions by name. Start lays out an isometric grid of Cube objects. Each frame
 * Update finds the hovered cube, picks the cursor, routes left clicks and drags to that cube
 * according to NowMouseState, lets a right click cancel a mode, and advances the day timer.
 * Placement modes are entered through WantCreateMud, WantCreatePlante, WanteCreateBuilding and
 * WanteDelete, and left through CancelWant. The whole Update is skipped while the shop or dialogue
 * panel is open, and DeltaTime is zero in that case.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Utils;
namespace SpaceFarm
{
    public enum MouseState
    {
        Select, // 未选中状态
        Mud,  // 泥土状态
        Plante, // 植物状态
        Building, // 建筑状态
        Delete  // 铲子状态
    }
    public class GameManager : MonoBehaviour
    {
        /// <summary>
        /// Set in Awake; the other managers, the cubes and the UI reach the shared state through
        /// it.
        /// </summary>
        public static GameManager Instance;
        [Header("配置")]
        public bool GameIsStart;
        public GameObject CubePrefab;  
        /// <summary>
        /// Recomputed every frame from the mouse; it is null when nothing is hovered or while the
        /// shop or dialogue is open.
        /// </summary>
        public Cube NowSelectCube;
        /// <summary>
        /// Per-unit screen offsets of the isometric layout; see the position formula in Start.
        /// </summary>
        public Vector2 XYValue;
        /// <summary>
        /// Inclusive range of grid x coordinates, from .x to .y: (0,4) gives 5 columns. YGroundSize
        /// works the same way for y.
        /// </summary>
        public Vector2Int XGroundSize;
        public Vector2Int YGroundSize;
        public Dictionary<Int2Id,Cube> CubeMap;
        [Header("状态")]
        public MouseState NowMouseState;  // 鼠标状态
        /// <summary>
        /// At most one of the three want names is non-empty; each WantCreate method clears the
        /// other two.
        /// </summary>
        public string WantCreateMudName;        // 想创建的土名称
        public string WantCreatePlanteName;
        public string WantCreateBuildingName;
        /// <summary>
        /// Suppresses exactly one bottom-bubble close: the next left mouse-up resets it to false.
        /// </summary>
        public bool DonotCloseBottomBubble;  // 是否不关闭底部气泡
        [Header("时间")]
        public GameObject Speedx1Go;
        public GameObject Speedx2Go;
        public float DayDuration;
        float dayTimer;
        /// <summary>
        /// Game-time step for timers: frame time times NowTimeSpeed, for example 0.016 s at speed 2
        /// gives 0.032. It is zero while the shop or dialogue is open, so anything driven by it
        /// pauses.
        /// </summary>
        public float DeltaTime{
            get
            {
                if( UIManager.Instance.ShopIsOpen || DialogueManager.Instance.DialogueGO.activeInHierarchy)
                {
                    return 0;
                }
                return Time.deltaTime * NowTimeSpeed;
            }
        }
        public float NowTimeSpeed; 
        [Header("铲子")]
        public GameObject FakeShovel;
        [Header("土素材")]
        public List<MudProperty> Mud;
        public List<PlanteProperty> Plante;
        public List<BuildingProperty> Building;
        public Sprite PlanteDieSprite;
        /// <summary>
        /// Built in Awake from the lists above, keyed by Name.
        /// </summary>
        public Dictionary<string,MudProperty> MudProperties;
        public Dictionary<string,PlanteProperty> PlanteProperties;
        public Dictionary<string,BuildingProperty> BuildingProperties;
        public Texture2D SelectCursor;
        public Texture2D HarvestCursor;
        public Texture2D ShovelCursor;
        public Sprite CanPut;

        public List<Sprite> SmokeSprites;

        [Header("倍速")]
        public Text SpeedText;
        
        private void Awake() 
        {
            Application.targetFrameRate = 300; // 将目标帧数设置为300
            Instance = this;
            this.CubeMap = new Dictionary<Int2Id, Cube>();        
            this.PlanteProperties = new Dictionary<string, PlanteProperty>();
            // A later entry with a duplicate Name overwrites the earlier one.
            foreach(var it in Plante)
            {
                this.PlanteProperties[it.Name] = it;
            }
            this.MudProperties = new Dictionary<string, MudProperty>();
            foreach(var it in Mud)
            {
                this.MudProperties[it.Name] = it;
            }
            this.BuildingProperties = new Dictionary<string, BuildingProperty>();
            foreach(var it in Building)
            {
                this.BuildingProperties[it.Name] = it;
            }
        }
        
        private void Start() 
        {
            // Both bounds are inclusive, so the grid has (XGroundSize.y - XGroundSize.x + 1) by
            // (YGroundSize.y - YGroundSize.x + 1) cubes.
            for( int x = XGroundSize.x; x <= XGroundSize.y; x++)
            {
                for(int y = YGroundSize.x; y <= YGroundSize.y; y++)
                {
                    var go = Instantiate(CubePrefab, transform);
                    var cube = go.GetComponent<Cube>();
                    var pos = new Vector2Int(x,y);
                    this.CubeMap[pos] = cube;
                    cube.Pos = pos;                
                    // Cubes with a larger x + y get a lower order and are drawn behind. The factor
                    // 2 leaves a gap between diagonals: (1,2) gets -6 and (2,2) gets -8.
                    cube.SetOrderInLayer((-x-y)*2);
                    go.name = $"({x},{y})";
                    // Screen x comes from x - y and screen y from x + y. With XYValue (0.5, 0.25),
                    // cube (2,1) sits at (0.5, 0.75).
                    go.transform.localPosition = new Vector3((x-y) * XYValue.x, (x+y)* XYValue.y);                                     
                }
            }
            // This runs after the grid is built because ChangeMouseState refreshes every cube in
            // CubeMap.
            CancelWant();
            ChangeTimeSpeed(1);
            dayTimer = 0;
        }

        private void Update() 
        {
            // While a panel is open there is no hover, no click handling and no day progression.
            if(UIManager.Instance.ShopIsOpen || DialogueManager.Instance.DialogueGO.activeInHierarchy)
            {
                NowSelectCube = null;
                return;
            }
            // A zero-length cast from the mouse's world point returns every collider that contains
            // that point.
            RaycastHit2D[] hit2Ds = Physics2D.RaycastAll(Camera.main.ScreenToWorldPoint(Input.mousePosition),Vector2.zero);
            if( hit2Ds.Length > 0)
            {
                // Of the overlapping hits it keeps the cube with the smallest XYSum, the one drawn
                // on top; hits with no cube select nothing.
                NowSelectCube = null;
                int maxNegXYSum = -999999;
                foreach(var hit in hit2Ds)
                {
                    var cube = hit.collider.GetComponentInParent<Cube>();
                    if( cube!= null )
                    {   
                        // Keeping the largest -XYSum is the same as keeping the smallest XYSum: of
                        // sums 3 and 5, the cube with 3 wins.
                        if( maxNegXYSum < -cube.XYSum)
                        {
                            maxNegXYSum = -cube.XYSum;
                            NowSelectCube = cube;
                        }
                    }
                }
            }
            else
            {
                NowSelectCube = null;
            }
            // The harvest cursor appears only in plain selection, over a cube that reports
            // CanHarvest.
            if( NowSelectCube != null && NowSelectCube.CanHarvest && NowMouseState == MouseState.Select)
            {
                Cursor.SetCursor(HarvestCursor, Vector2.zero, CursorMode.Auto);
            }
            else if (NowMouseState == MouseState.Delete)
            {
                Cursor.SetCursor(ShovelCursor, Vector2.zero, CursorMode.Auto);
            }
            else
            {
                Cursor.SetCursor(SelectCursor, Vector2.zero, CursorMode.Auto);
            }
            
            // On the press frame, both GetMouseButtonDown and GetMouseButton are true. The else-if
            // chain routes that frame here and the following held frames to the GetMouseButton
            // branch, so dragging keeps placing.
            if(Input.GetMouseButtonDown(0))
            {
                if( NowSelectCube != null)
                {
                    switch (NowMouseState)
                    {
                        case MouseState.Select:
                            NowSelectCube.SelectPress();
                            break;
                        case MouseState.Mud:
                            // A cube returns true when it accepted the item. One unit is then
                            // taken from the backpack, and a false result from that change ends
                            // the placement mode.
                            if( NowSelectCube.CreateMud(WantCreateMudName))
                            {
                                if( BackpackManager.Instance.ChangeMud(WantCreateMudName, -1) == false)
                                {
                                    CancelWant();
                                }
                            }                            
                            break;
                        case MouseState.Plante:
                            if(NowSelectCube.CreatePlante(WantCreatePlanteName))
                            {
                                if( BackpackManager.Instance.ChangePlante(WantCreatePlanteName,-1) == false)
                                {
                                    CancelWant();
                                }
                            }                            
                            break;
                        case MouseState.Building:
                            if(NowSelectCube.CreateBuilding(WantCreateBuildingName))
                            {
                                if( BackpackManager.Instance.ChangeBuilding(WantCreateBuildingName, -1) == false)
                                {
                                    CancelWant();
                                }
                            }                            
                            break;
                        case MouseState.Delete:
                            // Deleting acts only on the press frame; the held-button branch has no
                            // Delete case.
                            NowSelectCube.DestroySth(true);
                            break;
                    }
                    // Missions are rechecked after every click that lands on a cube, whatever its
                    // result.
                    MissionManager.Instance.CheckMission();
                }

            }
            else if( Input.GetMouseButtonUp(0))
            {
                // Releasing the button over empty space in plain selection closes the bottom
                // bubbles, unless DonotCloseBottomBubble was set. Any other release just clears
                // that flag.
                if( NowSelectCube == null && NowMouseState == MouseState.Select && DonotCloseBottomBubble == false)
                {
                    BottomUI.Instance.CloseAll();
                }
                else
                {
                    DonotCloseBottomBubble = false;
                }
            }
            else if(Input.GetMouseButton(0))
            {
                if( NowSelectCube != null)
                {
                    switch (NowMouseState)
                    {
                        case MouseState.Select:
                            NowSelectCube.SelectPress();
                            break;
                        case MouseState.Mud:
                            if( NowSelectCube.CreateMud(WantCreateMudName))
                            {
                                if( BackpackManager.Instance.ChangeMud(WantCreateMudName, -1) == false)
                                {
                                    CancelWant();
                                }
                            }                            
                            break;
                        case MouseState.Plante:
                            if(NowSelectCube.CreatePlante(WantCreatePlanteName))
                            {
                                if( BackpackManager.Instance.ChangePlante(WantCreatePlanteName,-1) == false)
                                {
                                    CancelWant();
                                }
                            }                            
                            break;
                        case MouseState.Building:
                            if(NowSelectCube.CreateBuilding(WantCreateBuildingName))
                            {
                                if( BackpackManager.Instance.ChangeBuilding(WantCreateBuildingName, -1) == false)
                                {
                                    CancelWant();
                                }
                            }                            
                            break;
                    }
                    MissionManager.Instance.CheckMission();
                }
            }
            else if( Input.GetMouseButtonDown(1))
            {
                // Right click cancels every mode except plain selection, which ignores it.
                switch (NowMouseState)
                {
                    case MouseState.Mud:
                    case MouseState.Plante:
                    case MouseState.Building:
                    case MouseState.Delete:
                        CancelWant();
                        break;
                }
            }
            // Subtracting instead of resetting carries the overshoot: with DayDuration 60, a timer
            // of 60.5 starts the next day at 0.5. At most one day passes per frame.
            dayTimer += DeltaTime;
            if(dayTimer >= DayDuration)
            {
                dayTimer -= DayDuration;
                UIManager.Instance.NextDay();
            }
        }

        /// <summary>
        /// Shows the fake shovel only in Delete mode. Every cube is then told to refresh its
        /// collider for the new state.
        /// </summary>
        public void ChangeMouseState(MouseState state)
        {
            NowMouseState = state;
            switch(NowMouseState)
            {
                case MouseState.Select:
                    Cursor.visible = true;
                    break; 
                case MouseState.Mud:
                    Cursor.visible = true;
                    break; 
                case MouseState.Plante:
                    Cursor.visible = true;
                    break; 
                case MouseState.Building:
                    Cursor.visible = true;
                    break; 
                case MouseState.Delete:
                    Cursor.visible = true;
                    break;
            }
            FakeShovel.SetActive( NowMouseState == MouseState.Delete);
            foreach( var cube in this.CubeMap.Values)
            {
                cube.UpdateCollider();
            }
        }

        /// <summary>
        /// Clears all want names and returns to plain selection; it is called on right click, when
        /// stock runs out, and by each dialogue advance.
        /// </summary>
        public void CancelWant()
        {
            WantCreateMudName = "";
            WantCreatePlanteName = "";
            WantCreateBuildingName = "";
            ChangeMouseState(MouseState.Select);    
        }

        /// <summary>
        /// Ignored while the shop or dialogue is open, so no mode can start behind a panel.
        /// </summary>
        public void WantCreateMud(string mudName)
        {
            if (UIManager.Instance.ShopIsOpen || DialogueManager.Instance.DialogueGO.activeInHierarchy)
            {
                return;
            }
            WantCreateMudName = mudName;
            WantCreatePlanteName = "";
            WantCreateBuildingName = "";
            ChangeMouseState(MouseState.Mud);
        }

        public void WantCreatePlante(string planteName)
        {
            if (UIManager.Instance.ShopIsOpen || DialogueManager.Instance.DialogueGO.activeInHierarchy)
            {
                return;
            }            
            WantCreateMudName = "";
            WantCreatePlanteName = planteName;
            WantCreateBuildingName = "";
            ChangeMouseState(MouseState.Plante);
        }

        public void WanteCreateBuilding(string buildingName)
        {
            if (UIManager.Instance.ShopIsOpen || DialogueManager.Instance.DialogueGO.activeInHierarchy)
            {
                return;
            }
            WantCreateMudName = "";
            WantCreatePlanteName = "";
            WantCreateBuildingName = buildingName;
            ChangeMouseState(MouseState.Building);
        }

        public void WanteDelete()
        {
            if (UIManager.Instance.ShopIsOpen || DialogueManager.Instance.DialogueGO.activeInHierarchy)
            {
                return;
            }
            ChangeMouseState(MouseState.Delete);
        }


        /// <summary>
        /// A multiplier of 1 shows the x1 indicator; any other value shows the x2 indicator. The
        /// value becomes NowTimeSpeed, which scales DeltaTime.
        /// </summary>
        public void ChangeTimeSpeed(int multiplier)
        {
            NowTimeSpeed = multiplier;
            if( multiplier == 1)
            {
                Speedx1Go.SetActive(true);
                Speedx2Go.SetActive(false);
            }
            else
            {
                Speedx1Go.SetActive(false);
                Speedx2Go.SetActive(true);
            }
        }
    }
}
