/*
 * A UI element that follows the mouse each frame and shows what the current GameManager mouse
 * state would do. In a placement state, the cursor carries the item's icon until it hovers a cube
 * in the right state; the icon then hides and a left-button hint appears. Mud and buildings need a
 * cube in WaitCreate, and plants need OnlyMud. Placement and delete states also show a
 * right-button cancel hint and move the info panel. The element's scale shrinks as the camera's
 * nowSize grows.
 */
using UnityEngine;
using UnityEngine.UI;
namespace SpaceFarm
{
    public class FollowMouseGO : MonoBehaviour
    {
        public Image image;
        public GameObject LeftMouseDownGO;
        public GameObject RightMouseDownGO;
        public Text LeftMouseDownText;
        public Text RightMouseDownText;
        public RectTransform InfoRect;
        private void Awake() 
        {
            // The icon starts hidden and is drawn semi-transparent (alpha 0.5) whenever it is
            // shown.
            image.enabled = false;
            image.color = new Color(0.654902f, 0.6392157f, 0.772549f, 0.5f);
        }
        private void Update() 
        {
            switch (GameManager.Instance.NowMouseState)
            {
                // Plain selection shows no icon and no hints.
                case MouseState.Select:
                    UpdateSprite();
                    LeftMouseDownGO.SetActive(false);
                    RightMouseDownGO.SetActive(false);
                    break;
                case MouseState.Mud:
                    // Placement states share one hint-panel offset; Delete uses a different one.
                    InfoRect.anchoredPosition = new Vector3(75,-15,0);
                    // If nothing is hovered or the cube cannot take mud, the mud icon follows the
                    // cursor and the left hint is hidden.
                    if(GameManager.Instance.NowSelectCube == null || GameManager.Instance.NowSelectCube.gridState != CubeState.WaitCreate)
                    {
                        UpdateMudSprite(GameManager.Instance.WantCreateMudName);
                        LeftMouseDownGO.SetActive(false);
                    }
                    else
                    {
                        UpdateSprite();
                        LeftMouseDownGO.SetActive(true);
                        LeftMouseDownText.text = "放置";
                    }
                    RightMouseDownGO.SetActive(true);
                    RightMouseDownText.text = "取消";
                    break;
                case MouseState.Plante:
                    InfoRect.anchoredPosition = new Vector3(75,-15,0);
                    // Plants can only go on a cube in OnlyMud, unlike mud and buildings.
                    if(GameManager.Instance.NowSelectCube ==null || GameManager.Instance.NowSelectCube.gridState != CubeState.OnlyMud)
                    {
                        UpdatePlanteSprite(GameManager.Instance.WantCreatePlanteName);
                        LeftMouseDownGO.SetActive(false);
                    }
                    else
                    {
                        UpdateSprite();
                        LeftMouseDownGO.SetActive(true);
                        LeftMouseDownText.text = "种植";
                    }
                    RightMouseDownGO.SetActive(true);
                    RightMouseDownText.text = "取消";
                    break;
                case MouseState.Building:
                    InfoRect.anchoredPosition = new Vector3(75,-15,0);
                    // Buildings use the same WaitCreate rule as mud.
                    if(GameManager.Instance.NowSelectCube == null || GameManager.Instance.NowSelectCube.gridState != CubeState.WaitCreate)
                    {
                        UpdateBuildingSprite(GameManager.Instance.WantCreateBuildingName);
                        LeftMouseDownGO.SetActive(false);
                    }
                    else
                    {
                        UpdateSprite();
                        LeftMouseDownGO.SetActive(true);
                        LeftMouseDownText.text = "放置";
                    }
                    RightMouseDownGO.SetActive(true);
                    RightMouseDownText.text = "取消";
                    break;
                case MouseState.Delete:
                    // Delete never shows an item icon; only the cancel hint is offered.
                    InfoRect.anchoredPosition = new Vector3(105,-40,0);
                    UpdateSprite();
                    LeftMouseDownGO.SetActive(false);
                    RightMouseDownGO.SetActive(true);
                    RightMouseDownText.text = "取消";
                    break;
            }
            // The element is placed at the mouse's screen position in pixels.
            transform.position = Input.mousePosition;
            // Lerp clamps nowSize to 0..1, so the scale runs from 1 down to 0.75: a nowSize of 0.5
            // gives 0.875.
            transform.localScale = Mathf.Lerp(1,0.75f,CameraController.Instance.nowSize) * Vector3.one;
        }


        /// <summary>
        /// Despite its name, this only hides the icon.
        /// </summary>
        public void UpdateSprite()
        {
            this.image.enabled = false;
        }

        /// <summary>
        /// An empty name hides the icon. Otherwise the name must be a key of MudProperties, because
        /// the dictionary indexer throws KeyNotFoundException on unknown keys.
        /// </summary>
        public void UpdateMudSprite(string name)
        {
            if(string.IsNullOrEmpty(name))
            {
                this.image.enabled = false;
            }
            else
            {
                this.image.enabled = true;
                this.image.sprite = GameManager.Instance.MudProperties[name].ItemIcon;
                image.SetNativeSize();
            }
        }
        /// <summary>
        /// Same rule as UpdateMudSprite, using PlanteProperties.
        /// </summary>
        public void UpdatePlanteSprite(string name)
        {
            if(string.IsNullOrEmpty(name))
            {
                this.image.enabled = false;
            }
            else
            {
                this.image.enabled = true;
                this.image.sprite = GameManager.Instance.PlanteProperties[name].ItemIcon;
                image.SetNativeSize();
            }
        }
        /// <summary>
        /// Same rule as UpdateMudSprite, using BuildingProperties.
        /// </summary>
        public void UpdateBuildingSprite(string name)
        {
            if(string.IsNullOrEmpty(name))
            {
                this.image.enabled = false;
            }
            else
            {
                this.image.enabled = true;
                this.image.sprite = GameManager.Instance.BuildingProperties[name].ItemIcon;
                image.SetNativeSize();
            }
        }
    }

}
