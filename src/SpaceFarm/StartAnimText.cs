/*
 * Plays the opening sequence on its own object. A full-screen black image fades out, then after a
 * pause a text image fades in, holds, and slides up while fading out. Awake sets the starting look
 * and state, and Start clears GameManager.GameIsStart and hides DialogueManager's AllUIGO. Update
 * advances one phase at a time with a 0-to-1 timer, and the last phase sets GameIsStart true and
 * destroys the object.
 */
using UnityEngine;
using UnityEngine.UI;

namespace SpaceFarm
{
    public class StartAnimText : MonoBehaviour
    {
        public Image BlackImage;
        public Image TextImage;
        StartAnimTextState state;
        float timer;
        //动画时间
        public float BeforeBlackTime;
        public float BlackTime;
        public float AfterBlackTime;
        public float AppearTime;
        public float WaitingTime;
        public float UpTime;
        Vector3 startPos;
        /// <summary>
        /// Entered as an offset; Awake adds the start position to turn it into the target position.
        /// </summary>
        public Vector3 UpPos;

        private void Awake()
        {
            BlackImage.color = new Color(0, 0, 0, 1);
            TextImage.color = new Color(255, 255, 255, 0);
            // The sequence begins at Black, with the screen already covered by the opaque image
            // set above.
            state = StartAnimTextState.Black;
            startPos = transform.position;
            UpPos += startPos;
            timer = 0;
        }
        private void Start()
        {
            GameManager.Instance.GameIsStart = false;
            //禁用UI
            DialogueManager.Instance.AllUIGO.SetActive(false);
        }
        private void Update()
        {
            switch (state)
            {
                case StartAnimTextState.BeforeBlack:
                    timer += Time.deltaTime / BeforeBlackTime;
                    timer = Mathf.Min(1, timer);
                    if (timer == 1)
                    {
                        timer = 0;
                        state = StartAnimTextState.Black;
                    }
                    break;
                case StartAnimTextState.Black:
                    // Each phase adds deltaTime divided by its duration, so timer reaches 1 after
                    // that many seconds; BlackTime 2 at 60 frames per second adds about 0.0083 a
                    // frame and ends in about 120 frames.
                    timer += Time.deltaTime / BlackTime;
                    // Clamping to exactly 1 keeps the == 1 test reliable and the alpha in range; a
                    // duration of 0 gives an infinite step that the clamp turns into a one-frame
                    // phase.
                    timer = Mathf.Min(1, timer);
                    // Black alpha falls from 1 to 0 as timer rises.
                    BlackImage.color = new Color(0, 0, 0, 1 - timer);
                    if (timer == 1)
                    {
                        timer = 0;
                        state = StartAnimTextState.AfterBlack;
                    }
                    break;
                case StartAnimTextState.AfterBlack:
                    timer += Time.deltaTime / AfterBlackTime;
                    timer = Mathf.Min(1, timer);
                    if (timer == 1)
                    {
                        timer = 0;
                        state = StartAnimTextState.Appear;
                    }
                    break;
                case StartAnimTextState.Appear:
                    timer += Time.deltaTime / AppearTime;
                    timer = Mathf.Min(1, timer);
                    // Text alpha rises from 0 to 1 over AppearTime.
                    TextImage.color = new Color(255, 255, 255, timer);
                    if (timer == 1)
                    {
                        timer = 0;
                        state = StartAnimTextState.Waiting;
                    }
                    break;
                case StartAnimTextState.Waiting:
                    timer += Time.deltaTime / WaitingTime;
                    timer = Mathf.Min(1, timer);
                    if (timer == 1)
                    {
                        timer = 0;
                        state = StartAnimTextState.Up;
                    }
                    break;
                case StartAnimTextState.Up:
                    timer += Time.deltaTime / UpTime;
                    timer = Mathf.Min(1, timer);
                    // Moves from the saved start to UpPos while the text fades out on the same
                    // timer.
                    transform.position = Vector3.Lerp(startPos, UpPos, timer);
                    TextImage.color = new Color(255, 255, 255, 1- timer);
                    if (timer == 1)
                    {
                        // Update is not called again after Destroy, so this branch runs once.
                        GameManager.Instance.GameIsStart = true;
                        Destroy(gameObject);
                    }
                    break;
            }
        }
    }
}
