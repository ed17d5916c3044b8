/*
 * Holds one tile's color, grid index, selection flag and target position, and slides the tile to
 * that target with LeanTween. GameManager writes desPosition and the index, then calls
 * UpdatePosition; moveEndCallback runs once when a move finishes.
 */
using UnityEngine;
using System;
namespace com.SoltaRix.gang {
    public class Star : MonoBehaviour {
        [SerializeField]
        private SpriteRenderer m_SpriteRenderer;//图片控制器

        public int color;//物体的颜色
        public Vector2 desPosition;//目标位置
        /// <summary>
        /// Set by GameManager's flood fill, which skips tiles with this flag, so every path that
        /// drops a selection must clear it.
        /// </summary>
        public bool selected = false;//在消除状态时，如果被选中则为true

        public int index_i;//二维数组的序号
        public int index_j;

        public Action moveEndCallback;

        /// <summary>
        /// In world units per second: the 5-unit drop of a new deal takes 5 / 6, about 0.83 s.
        /// </summary>
        private float MOVE_SPEED = 6;//移动速度

        public void SetColor(int color) {
            this.color = color;
        }

        public Color GetColor() {
            Color c = new Color();
            // Index 3 uses a custom RGB color; indexes outside 0 to 4 fall back to white.
            switch (color) {
                case 0:
                    c = Color.blue;
                    break;
                case 1:
                    c = Color.green;
                    break;
                case 2:
                    c = Color.yellow;
                    break;
                case 3:
                    c = new Color32(138, 43, 226, 255);
                    break;
                case 4:
                    c = Color.red;
                    break;
                default:
                    c = Color.white;
                    break;
            }
            return c;
        }

        public float GetMoveTime() {
            // Signed: positive while the tile is above desPosition, as during a deal.
            return (transform.position.y - desPosition.y) / MOVE_SPEED;
        }

        /// <summary>
        /// 位置更新
        /// </summary>
        public void UpdatePosition() {
            // Each axis gets its own tween, lasting in proportion to its distance. Both tweens
            // report to OnMoveEndCallback, which fires on whichever finishes first.
            if (desPosition.y != transform.position.y) {
                float time = Mathf.Abs(transform.position.y - desPosition.y) / MOVE_SPEED;
                LeanTween.moveLocalY(gameObject, desPosition.y, time).onComplete = OnMoveEndCallback;
            }

            if (desPosition.x != transform.position.x) {
                float time = Mathf.Abs(transform.position.x - desPosition.x) / MOVE_SPEED;
                LeanTween.moveLocalX(gameObject, desPosition.x, time).onComplete = OnMoveEndCallback;
            }
        }

        /// <summary>
        /// 停止动画
        /// </summary>
        public void StopTween() {
            if (LeanTween.isTweening(gameObject)) {
                LeanTween.cancel(gameObject);
            }
        }

        /// <summary>
        /// 设置在矩阵中的序号
        /// </summary>
        /// <param name="i"></param>
        /// <param name="j"></param>
        public void SetIndex_ij(int i, int j) {
            index_i = i;
            index_j = j;
        }

        /// <summary>
        /// 获取矩阵中的I的序号
        /// </summary>
        /// <returns></returns>
        public int GetIndexI() {
            return index_i;
        }

        /// <summary>
        /// 获取矩阵中的J的序号
        /// </summary>
        /// <returns></returns>
        public int GetIndexJ() {
            return index_j;
        }

        private void OnMoveEndCallback() {
            if (moveEndCallback != null) {
                moveEndCallback();
                // Cleared after the call so that a second tween or a later move cannot run it
                // again.
                moveEndCallback = null;
            }
        }
    }
}
