/*
 * Wraps a UI Button with three sprites so that its look and clickability follow canInteract.
 * SetInteract swaps between the enabled and disabled sprites, Update copies the flag onto
 * button.enabled every frame, and the hover handlers change sprites only while interaction is
 * allowed.
 */
using UnityEngine;
using UnityEngine.UI;

namespace SpaceFarm
{
    public class ButtonUI : MonoBehaviour
    {
        public Sprite EnableButtonSprite;
        public Sprite DisAbleButtonSprite;
        public Sprite HoverButtonSprite;
        public bool canInteract = true;
        
        
        public Button button;
        public Image image;

        private void Awake()
        {
            button = GetComponent<Button>();
        }

        private void OnEnable()
        {
            // Resets the sprite whenever the object is re-enabled, so a hover sprite isn't left
            // showing.
            OnMouseExit();
        }

        private void Update()
        {
            if (!canInteract)
            {
                button.enabled = false;
                return;
            }
            button.enabled = true;
        }

        public void SetInteract(bool flag, bool reserve = false)
        {
            // With reserve true, an unchanged flag leaves the sprite alone, which keeps a hover
            // sprite in place.
            if (reserve && (canInteract == flag))
            {
                return;
            }

            canInteract = flag;
            if (canInteract)
            {
                image.sprite = EnableButtonSprite;
            }
            else
            {
                image.sprite = DisAbleButtonSprite;
            }
        }

        public void OnMouseEnter()
        {
            if (canInteract)
            {
                image.sprite = HoverButtonSprite;
            }
        }

        public void OnMouseExit()
        {
            if (canInteract)
            {
                image.sprite = EnableButtonSprite;
            }
            else
            {
                image.sprite = DisAbleButtonSprite;
            }
        }
    }
}
