/*
 * Drives an orthographic camera's zoom and position. doStart picks a size: the one saved in
 * SettingsOverScenes if it is above 1, or else one computed from the screen height.
 * setOrthographicSize writes the chosen size to that shared setting, to the camera and to the
 * eventOrthographicSizeScaled listeners, so every size change follows one path.
 */
using UnityEngine;
using UnityEngine.UI;
namespace AVG
{
    public class CameraManager : MonoBehaviour
    {
        [SerializeField]
        private Transform transformThis;
        [SerializeField]
        private Camera cameraThis;

        public Slider sliderZoom;

        public int iScreenSizeBest = 1080;
        public int iScreenHeightSizeRangeMin = 720;

        public EventSenderT<float> eventOrthographicSizeScaled = new EventSenderT<float>();

        public void doStart()
        {
            // If either setting is zero or odd, both are replaced by half the screen height before
            // any size is computed from them.
            if (iScreenSizeBest == 0
             || iScreenHeightSizeRangeMin == 0
             || iScreenSizeBest % 2 != 0
             || iScreenHeightSizeRangeMin % 2 != 0
                )
            {
                iScreenSizeBest = iScreenHeightSizeRangeMin = Screen.height / 2;
            }
            if (SettingsOverScenes.instance.CameraOrthographicSize > 1f)
            {
                setOrthographicSize(SettingsOverScenes.instance.CameraOrthographicSize);
            }
            else {
                setOrthographicSize(countOrthographicSize());
            }
        }

        /// <summary>
        /// Returns half of a divisor of the screen height. At or below the minimum height the
        /// result is height/2. An exact multiple of twice the best size gives best/2. Otherwise the
        /// scale counts down from height/min until height divides evenly by twice the scale.
        /// Example with best 1080 and min 720: height 1440 gives scale 2, 1440 % 4 == 0, so the
        /// result is 360. Height 1080 gives scale 1 and a result of 540.
        /// </summary>
        private float countOrthographicSize()
        {
            int iScreenHeight = Screen.height;
            if (iScreenHeight <= iScreenHeightSizeRangeMin)
            {
                return iScreenHeight / 2;
            }
            if (iScreenHeight % (iScreenSizeBest * 2) == 0)
            {
                return iScreenSizeBest * 0.5f;
            }
            int iMaxScale = iScreenHeight / iScreenHeightSizeRangeMin;
            while (iMaxScale > 1)
            {
                if (iScreenHeight % (iMaxScale * 2) == 0)
                {
                    break;
                }
                iMaxScale--;
            }
            // Integer division truncates before the value becomes a float. The height is above the
            // minimum here, so the scale is at least 1 and the divisor at least 2.
            return iScreenHeight / (iMaxScale * 2);
        }


        public void setOrthographicSize(float i_fOrthographicSize)
        {
            SettingsOverScenes.instance.CameraOrthographicSize = i_fOrthographicSize;

            cameraThis.orthographicSize = i_fOrthographicSize;
            eventOrthographicSizeScaled.DoSomething(i_fOrthographicSize);
        }

        public void onCameraFollowPosition(Vector2 i_positionNew)
        {
            // Only x and y follow the target. The current z is kept so the camera stays at its
            // depth.
            transformThis.position = new Vector3(i_positionNew.x, i_positionNew.y, transformThis.position.z);
        }
    }
}
