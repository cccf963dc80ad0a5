/*
 * Keeps a camera's orthographic size fitted to the screen, recomputing it whenever Update sees the
 * width or height change.
 */
using UnityEngine;

namespace TelsaFen.MeldaVel.Client.Scenes.Map
{
    public class ScreenSizeBehaviour : MonoBehaviour
    {
        private int screenWidth;
        private int screenHeight;

        public float defFOV = 500f;

        Camera cam;

        void Start()
        {
            this.cam = GetComponent<Camera>();
            this.UpdateFOV();
        }

        /// <summary>
        /// Portrait keeps defFOV. Otherwise the size scales by height over width; for example,
        /// 1920×1080 gives 500 / 1920 × 1080 = 281.25.
        /// </summary>
        void UpdateFOV()
        {
            this.screenWidth = Screen.width;
            this.screenHeight = Screen.height;
            if(this.screenHeight > this.screenWidth)
            {
                this.cam.orthographicSize = this.defFOV;
                return;
            }
            this.cam.orthographicSize = (this.defFOV / this.screenWidth) * this.screenHeight;           
        }

        void Update()
        {
            if(this.screenWidth != Screen.width || this.screenHeight != Screen.height)
            {
                this.UpdateFOV();
            }
        }
    }
}
