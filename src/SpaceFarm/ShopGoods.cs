/*
 * One shop slot. SetSlot fills the type icon, item icon and price from GameManager's property
 * dictionaries, and the slot forwards clicks and hover to ShopUI. Each frame it shows SelectMark
 * only when ShopUI's current purchase type and name match its own, so the highlight follows
 * ShopUI's state without callbacks.
 */
using UnityEngine;
using UnityEngine.UI;
namespace SpaceFarm
{
    public class ShopGoods : MonoBehaviour
    {
        public Image TypeImage;
        public Image IconImage;
        public Text PrcieText;
        public ItemType itemType;
        public string itemName;
        [Header("素材")]
        public Sprite PlanteType;
        public Sprite MudType;
        public Sprite BuildingType;
        public GameObject SelectMark;
        public AudioSource audio;

        // Update is called once per frame
        void Update()
        {
            // Checking the type as well as the name keeps items of different types that share a
            // name apart.
            if (ShopUI.Instance.BuyType == itemType && ShopUI.Instance.BuyName.Equals(itemName))
            {
                SelectMark.SetActive(true);
            }
            else
            {
                SelectMark.SetActive(false);
            }
        }

        public void SetSlot(ItemType type, string name)
        {
            itemType = type;
            itemName = name;
            switch (type)
            {
                case ItemType.Plante:
                    // The name must be a key of the dictionary for the given type.
                    PlanteProperty plante = GameManager.Instance.PlanteProperties[name];
                    TypeImage.sprite = PlanteType;
                    IconImage.sprite = plante.ItemIcon;
                    PrcieText.text = plante.PlantePrice.ToString();
                    break;
                case ItemType.Mud:
                    MudProperty mud = GameManager.Instance.MudProperties[name];
                    TypeImage.sprite = MudType;
                    IconImage.sprite = mud.ItemIcon;
                    PrcieText.text = mud.MudPrice.ToString();
                    break;
                case ItemType.Building:
                    BuildingProperty building = GameManager.Instance.BuildingProperties[name];
                    TypeImage.sprite = BuildingType;
                    IconImage.sprite = building.ItemIcon;
                    PrcieText.text = building.BuildingPrice.ToString();
                    break;
                // Other types keep itemType and itemName but leave the images and price unchanged.
                default:
                    break;
            }
        }

        public void Select()
        {
            ShopUI.Instance.Select(itemType, itemName);
            audio.Play();
        }

        public void MouseEnter()
        {
            // Passes the slot's world position along with its type and name.
            ShopUI.Instance.OpenInfo(itemType, itemName, transform.position);
        }

        public void MouseExit()
        {
            ShopUI.Instance.CloseInfo();
        }
    }
}
