/*
 * One slot in the bottom item bubble. BottomUI fills it with SetItem or clears it with
 * SetDefaultItem, and the slot then passes clicks to GameManager and shows or hides its own info
 * popup on hover. The stored state and itemName choose which GameManager dictionary supplies the
 * icon and which creation request Select sends, so SetItem must run before Select does anything
 * useful.
 */
using UnityEngine;
using UnityEngine.UI;

namespace SpaceFarm
{
    public class BottomItemSelect : MonoBehaviour
    {
        public Image BackgroundImage;
        public Image IconImage;
        public Text CountText;

        public GameObject InfoGO;
        public Text InfoText;
        public BottomState state;
        public string itemName;

        public void SetDefaultItem()
        {
            state = BottomState.None;
            itemName = "";
            // Turning off raycasts on the slot's own Image lets an empty slot ignore pointer hits.
            GetComponent<Image>().raycastTarget = false;
            BackgroundImage.enabled = false;
            IconImage.enabled = false;
            CountText.text = "";
            InfoGO.SetActive(false);
        }

        public void SetItem(BottomState bottomState, string name, int count)
        {
            state = bottomState;
            itemName = name;
            GetComponent<Image>().raycastTarget = true;
            BackgroundImage.enabled = true;
            IconImage.enabled = true;
            CountText.text = count.ToString();
            InfoText.text = name;
            switch (state)
            {
                case BottomState.Plante:
                    // The name must be a key of the property dictionary that matches the state;
                    // with BottomState.None the icon keeps its previous sprite.
                    IconImage.sprite = GameManager.Instance.PlanteProperties[name].ItemIcon;
                    break;
                case BottomState.Mud:
                    IconImage.sprite = GameManager.Instance.MudProperties[name].ItemIcon;
                    break;
                case BottomState.Building:
                    IconImage.sprite = GameManager.Instance.BuildingProperties[name].ItemIcon;
                    break;
                default:
                    break;
            }
        }

        public void Select()
        {
            // The flag is raised before the request is dispatched, for every state including None.
            GameManager.Instance.DonotCloseBottomBubble = true;
            switch (state)
            {
                case BottomState.Mud:
                    GameManager.Instance.WantCreateMud(itemName);
                    break;
                case BottomState.Plante:
                    GameManager.Instance.WantCreatePlante(itemName);
                    break;
                case BottomState.Building:
                    GameManager.Instance.WanteCreateBuilding(itemName);
                    break;
                default:
                    break;
            }
        }

        public void MouseEnter()
        {
            // An empty itemName marks a cleared slot, so hovering it never shows the popup.
            if (!string.IsNullOrEmpty(itemName))
            {
                InfoGO.SetActive(true);
            }
        }

        public void MouseExit()
        {
            if (!string.IsNullOrEmpty(itemName))
            {
                InfoGO.SetActive(false);
            }
        }
    }
}
