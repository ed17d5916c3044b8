/*
 * Adds Transform helpers: they set position, rotation and scale together, locally or in world
 * space, and can shift an object sideways by an offset scaled to screen width. FitScreen computes
 * the screen ratio and the scaled offset once, caches them in static fields and reuses them for
 * every later call.
 */
using UnityEngine;

namespace com.SoltaRix.game
{
    public static class TransformExtension
    {
        private static float screenRatio;
        private static float offset = 132;
        /// <summary>
        /// Reference width: offset is 132 units at a screen width of 2436 and scales linearly, e.g.
        /// width 1218 gives 66.
        /// </summary>
        private static float stantardWidth = 2436;

        public static void SetLocalTrans(this Transform transform)
        {
            // Resets to the origin, with no rotation and a scale of one.
            SetLocalTrans(transform, Vector3.zero, Quaternion.identity, Vector3.one);
        }

        public static void SetLocalTrans(this Transform transform, Transform parent, Vector3 localPosition, Quaternion localRotation, Vector3 localScale)
        {
            // Reparents first, then sets local values, so they are applied relative to the new
            // parent.
            transform.SetParent(parent);
            SetLocalTrans(transform, localPosition, localRotation, localScale);
        }

        public static void SetLocalTrans(this Transform transform, Vector3 localPosition, Quaternion localRotation, Vector3 localScale)
        {
            transform.localPosition = localPosition;
            transform.localRotation = localRotation;
            transform.localScale = localScale;
        }

        public static void SetTrans(this Transform transform, Vector3 position, Quaternion rotation, Vector3 localScale)
        {
            transform.position = position;
            transform.rotation = rotation;
            transform.localScale = localScale;
        }

        public static void AddLocalPositionX(this Transform transform, float x)
        {
            Vector3 localPosition = transform.localPosition;
            localPosition.x += x;
            transform.localPosition = localPosition;
        }

        public static void FitScreen(this Transform transform, bool isLeft = true)
        {
            if (screenRatio == 0)
            {
                // Width and height are ints, so the ratio is truncated: 2436x1125 gives 2 and
                // 1920x1080 gives 1.
                screenRatio = Screen.width / Screen.height;
                offset = offset * (Screen.width / stantardWidth);
            }

            // Each call shifts again, so calling FitScreen twice on one transform moves it twice.
            if (screenRatio >= 2.0f)
            {
                transform.AddLocalPositionX(isLeft ? offset : -offset);
            }
        }
    }

}
