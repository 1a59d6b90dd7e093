/*
 * Drives an orthographic camera over a background: a zoom value from 0 to 1 picks the camera size,
 * and a position NowPos is clamped and then placed relative to the background. Keyboard and
 * middle-mouse drag move NowPos. Awake has to run first, because it fixes the background offset
 * and the starting zoom that Update and FixPos build on. FixPos then writes the camera's transform
 * every frame.
 */
using UnityEngine;

namespace SpaceFarm
{
    public class CameraController : MonoBehaviour
    {
        /// <summary>
        /// Set in Awake, so it is null before any controller wakes and refers to the most recently
        /// woken one.
        /// </summary>
        public static CameraController Instance;

        /// <summary>
        /// x is the orthographic size at nowSize 0, the closest view, and y is the size at nowSize
        /// 1, the widest view.
        /// </summary>
        public Vector2 CameraSize;
        public Camera ControlCamera;
        public GameObject Background;


        [Header("缩放")] 
        public float sizeChangeValue;

        public float nowSize;

        /// <summary>
        /// Starting NowPos, measured from the background's position rather than from the world
        /// origin.
        /// </summary>
        public Vector3 OriginPos;

        private Vector3 Offset;
        Vector3 NowPos;

        [Header("移动")] 
        public float KeyboardMoveSpeed;

        public float MouseMoveSpeed;

        public Vector2 LeftRight;

        public Vector2 UpDown;

        private void Awake()
        {
            Instance = this;

            // Starts fully zoomed out, where every FixPos bound is 0, so the first FixPos pins
            // NowPos x and y to 0.
            nowSize = 1;

            ControlCamera.orthographicSize = Mathf.Lerp(CameraSize.x, CameraSize.y, nowSize);

            // Captured once, so moving the background later does not shift the camera's frame.
            Offset = Background.transform.position;

            NowPos = OriginPos;
        }

        /// <summary>
        /// The wheel zooms (scrolling in lowers nowSize, kept within 0 to 1), the keyboard axes and
        /// a middle-button drag move NowPos, then FixPos keeps it inside the bounds.
        /// </summary>
        private void Update()
        {
            nowSize = Mathf.Min(1, Mathf.Max(0, nowSize - Input.GetAxis("Mouse ScrollWheel") * sizeChangeValue));
            // With CameraSize (3, 8), nowSize 0.4 gives an orthographic size of 3 + 0.4 × 5 = 5.
            ControlCamera.orthographicSize = Mathf.Lerp(CameraSize.x, CameraSize.y, nowSize);

            NowPos += new Vector3(Input.GetAxis("Horizontal"), Input.GetAxis("Vertical"), 0) * KeyboardMoveSpeed * Time.deltaTime;
            // The ground follows the pointer, so the camera moves against the mouse's motion.
            if (Input.GetMouseButton(2))
            {
                // No deltaTime here, since the mouse axes already give this frame's motion.
                NowPos -= new Vector3(Input.GetAxis("Mouse X"), Input.GetAxis("Mouse Y"), 0) * MouseMoveSpeed;
            }

            FixPos();
        }

        public void FixPos()
        {
            // 如果越界 修正
            float nowBound = UpDown.x * (1f - nowSize);


            // Bounds shrink as nowSize grows: with UpDown (5, -5) and nowSize 0.5, y is held
            // between -2.5 and 2.5. UpDown.x acts as the top limit, UpDown.y as the bottom,
            // LeftRight.x as the left and LeftRight.y as the right.
            if (NowPos.y > nowBound)
            {
                NowPos = new Vector3(NowPos.x, nowBound, NowPos.z);
            }

            nowBound = LeftRight.x * (1f - nowSize);

            if (NowPos.x < nowBound)
            {
                NowPos = new Vector3(nowBound, NowPos.y, NowPos.z);
            }

            nowBound = UpDown.y * (1f - nowSize);

            if (NowPos.y < nowBound)
            {
                NowPos = new Vector3(NowPos.x, nowBound, NowPos.z);
            }

            nowBound = LeftRight.y * (1f - nowSize);

            if (NowPos.x > nowBound)
            {
                NowPos = new Vector3(nowBound, NowPos.y, NowPos.z);
            }

            // No clamp touches NowPos.z, so the camera's z is OriginPos.z plus the background's z.
            transform.position = NowPos + Offset;
        }
    }
}
