/*
 * A floating money label that slides from StartPos to EndPos while fading out over LerpTime
 * seconds, then returns itself to BackpackManager through MoneyUpBack. Init resets it for another
 * showing.
 */
using UnityEngine;
using UnityEngine.UI;
namespace SpaceFarm
{
    public class MoneyUp : MonoBehaviour
    {
        public RectTransform rect;
        public Vector3 StartPos;
        public Vector3 EndPos;
        public float LerpTime;
        float timer;
        public Text text;
        public Image image;
        // Update is called once per frame
        void Update()
        {
            timer += Time.deltaTime / LerpTime;
            timer = Mathf.Min(timer, 1);
            rect.anchoredPosition = Vector3.Lerp(StartPos, EndPos, timer);
            // Alpha falls linearly from 1 to 0 as timer rises.
            text.color = new Color(255, 255, 255, 1 - timer);
            image.color = new Color(255, 255, 255, 1 - timer);
            if (timer == 1)
            {
                BackpackManager.Instance.MoneyUpBack(this);
            }
        }

        public void Init(int money)
        {
            timer = 0;
            text.text = string.Format("+{0}", money);
            text.color = new Color(255, 255, 255, 1);
            image.color = new Color(255, 255, 255, 1);
            // Init puts the label back at its start so that the next Update begins from there.
            rect.anchoredPosition = StartPos;
        }
    }
}
