/*
 * Runs a tap-to-clear tile game on a 10 by 10 grid. It deals random colored tiles into
 * m_StarMatrix, turns a tap into a same-color group by flood fill, and removes groups of two or
 * more, then packs the board downward and leftward. Update reads taps only while b_Clickable is
 * true; the deal coroutine, AdjustMatrix and tile-movement callbacks are what switch it back on.
 * After each removal, CheckPass, AdjustMatrix and CheckGameEnd run in that order. When no two
 * equal neighbors remain, leftover tiles are cleared for a bonus and play moves to the next level
 * or to the game-over panel.
 */
using com.SoltaRix.game;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
namespace com.SoltaRix.gang {
    public class GameManager : MonoBehaviour {
        /// <summary>
        /// Assigned in Awake and read through Instance, for example by ParticleEffect to return
        /// itself to EffectPool and by GameOVerPanel to call Restart.
        /// </summary>
        public static GameManager m_Instance;//单例对象
        /// <summary>
        /// Besides the background music, this flag also gates the clear and combo sound effects in
        /// DeleteDelay and DeleteLeaveStar; Awake loads it from PlayerPrefs.
        /// </summary>
        private bool b_PlayMusic = false;//控制背景音乐播放
        [SerializeField]
        private AudioSource m_Audio;//背景音乐
        [SerializeField]
        private AudioSource m_ClearAudio;//消除音效
        [SerializeField]
        private AudioSource m_ComboAudio;//combo音效
        [SerializeField]
        private ParticleEffect m_EffectPrefab;//粒子特效预制体

        public AudioClip clearClip;
        public AudioClip comboClip;
        public Transform mainBg;
        public SpriteRenderer blackBg;//黑色背景
        /// <summary>
        /// A tile's color value is its index into this array; InitStarsMatrix picks colors from 0
        /// to Length - 1.
        /// </summary>
        public GameObject[] starPrefabs;//需要消除的物体预制体
        public StartMenuPanel m_StartMenuPanel;//开始菜单界面
        public MainPanel m_MainPanel;//游戏主界面
        public HelpPanel m_HelpPanel;//帮助界面
        public GameOVerPanel m_GameOverPanel;//游戏结束界面
        public MessagePanel m_MessagePanel;//版本信息界面

        //开发调式用的
        [Header("重置最高分数，发布时注意关闭！！不然发布后不能正常运行")]
        public bool b_ResetHightestScore = false;//重置游戏最高记录

        /// <summary>
        /// Static, so it is shared by every GameManager; Awake overwrites it from PlayerPrefs.
        /// </summary>
        public static EClickMode ClickMode = EClickMode.OneClick;

        /// <summary>
        /// Indexed [row, column], with row 0 at the bottom and column 0 at the left (see
        /// GetPositionByIndex). A cell counts as empty when it is null or holds an inactive object,
        /// and the scans in this class treat both cases the same.
        /// </summary>
        private GameObject[,] m_StarMatrix;//放置物体的二维数组
        private DataManager m_DataManager;//数据类实例
        /// <summary>
        /// Exclusive upper bound of the random color chosen in InitStarsMatrix.
        /// </summary>
        private int m_StarCount;//消除物体的预制体个数

        /// <summary>
        /// Set the first time the score reaches the target in the current level; read after the
        /// leftover bonus to choose between NextLevel and GameOver.
        /// </summary>
        private bool b_IsPass;//是否通过

        /// <summary>
        /// Filled by IsEnded as a side effect; it holds every remaining tile only when IsEnded has
        /// returned true.
        /// </summary>
        private ArrayList m_LeaveStarList;//游戏失败时剩余的物体

        /// <summary>
        /// Every tile in here has Star.selected set to true. Any path that empties the queue
        /// without removing the tiles must clear that flag, or GetSelectedList will skip those
        /// tiles afterwards.
        /// </summary>
        private Queue<GameObject> m_SelectedStarList;//消除时处于选中模式的物体的数组

        /// <summary>
        /// Restart also sets GameOver as a stop signal, which the deal coroutine and the
        /// level-intro callback check.
        /// </summary>
        private EGameState m_GameState;//当前游戏状态

        /// <summary>
        /// Cleared at the start of each deal and each removal; set again by InitStarsMatrix,
        /// AdjustMatrix or a tile's moveEndCallback.
        /// </summary>
        private bool b_Clickable;//是否可以点击，如果处于物体移动过程中，则不响应触屏事件

        /// <summary>
        /// Normal tile scale, captured after a deal. Two-click mode highlights a group at 1.1 times
        /// this scale and restores it on deselect.
        /// </summary>
        private Vector3 m_StarLocalScale = Vector3.one;//预制体物体原始大小

        public static GameManager Instance {
            get { return m_Instance; }
        }

        /// <summary>
        /// Effects are always created with key 1; StarPool.CreateItem receives the tile's color as
        /// its key.
        /// </summary>
        public ComponentPool<int, ParticleEffect> EffectPool;
        public GoPool<int> StarPool;

        /// <summary>
        /// Grid size. It sets the matrix dimensions, every bound check, and the cell size derived
        /// from blackBg.
        /// </summary>
        public const int RowNum = 10;
        public const int ColNum = 10;
        /// <summary>
        /// Half the board's size in world units, the board's center, and one cell's size.
        /// GetBlackBgSize fills these, and they are used to map between cells and world positions.
        /// </summary>
        private float halfBlackSizeX;
        private float halfBlackSizeY;
        private Vector2 blackPoint;
        private float squareSizeX;
        private float squareSizeY;

        /// <summary>
        /// Design resolution. Its width-to-height ratio of 0.5625 is the reference that
        /// SetMainBgScale and CheckScreenSize compare the screen against.
        /// </summary>
        private float designScreenW = 720;
        private float designScreenH = 1280;

        private float DefaultWHScale;
        private float WHScale;

        /// <summary>
        /// Stays 1 unless CheckScreenSize shrinks the board for a screen narrower than the design
        /// ratio.
        /// </summary>
        private float squareScale = 1f;

        private GameObject m_ClickGo;

        private Vector3 m_MousePoint = Vector3.zero;
        private void Awake() {
            //初始化本类静态实例
            m_Instance = this;
            //初始化数据类
            m_DataManager = DataManager.Instance;

            EffectPool = new ComponentPool<int, ParticleEffect>();
            StarPool = new GoPool<int>();

            m_LeaveStarList = new ArrayList();
            m_SelectedStarList = new Queue<GameObject>();

            // The PlayerPrefs default of 1 turns music on for a first run; any other stored value
            // turns it off.
            b_PlayMusic = PlayerPrefs.GetInt(Constant.PlayMusic, 1) == 1;
            PlayMusic(b_PlayMusic);

            // The default of 1 gives one-click mode; any other stored value selects two-click
            // mode.
            ClickMode = PlayerPrefs.GetInt(Constant.ClickMode, 1) == 1 ? EClickMode.OneClick : EClickMode.TwoClick;

            ResetHightestScore();

            // Order matters: SetMainBgScale computes WHScale and DefaultWHScale, CheckScreenSize
            // uses them and may resize blackBg, and GetBlackBgSize must read blackBg after that
            // resize.
            SetMainBgScale();
            CheckScreenSize();
            GetBlackBgSize();

            // Taps stay ignored until the first deal finishes.
            b_Clickable = false;
            m_StarCount = starPrefabs.Length;
        }

        // Use this for initialization
        private void Start() {
            // NeverSleep keeps the screen from dimming during play.
            Application.runInBackground = true;
            Screen.sleepTimeout = SleepTimeout.NeverSleep;
            OnInit();
        }

        /// <summary>
        /// 初始化
        /// </summary>
        private void OnInit() {
            b_IsPass = false;
            m_LeaveStarList.Clear();
            // Tiles still selected go back to the pool unmarked, so the flood fill takes them again.
            foreach (GameObject selectedStar in m_SelectedStarList) {
                selectedStar.GetComponent<Star>().selected = false;
            }
            m_SelectedStarList.Clear();
           
            // A fresh array drops the old tile references; the tiles themselves go back to
            // StarPool when OnGameStart calls RecycleAllItems.
            m_StarMatrix = new GameObject[RowNum, ColNum];

            // The level display restarts from 1 on every reset.
            m_MainPanel.SetLevelInfo(1);

            m_StartMenuPanel.ShowUI();
            m_MainPanel.HideUI();
            m_GameOverPanel.HideUI();
            m_MessagePanel.HideUI();
            m_HelpPanel.HideUI();
        }

        // Update is called once per frame
        private void Update() {
            // Taps are read only on the frame the primary button goes down, and only while tiles
            // are at rest and no overlay panel is open.
            if (b_Clickable) {
                if (Input.GetMouseButtonDown(0)) {
                    if (CheckPanelClose()) {
                        Vector2 point = Input.mousePosition;
                        //先判断点击位置，如果恰好在物体位置，那就删除
                        GameObject star = GetStarByTouch(point);
                        // One-click mode selects the group and removes it at once; a lone tile is
                        // deselected again inside DeleteDelay.
                        if (ClickMode == EClickMode.OneClick) {
                            if (star != null) {
                                GetSelectedList(star);
                                DeleteSelectedList();
                            }
                        } else if (ClickMode == EClickMode.TwoClick) {
                            // Two-click mode: the first tap highlights the group at 1.1 times
                            // scale, a tap on a highlighted tile removes the group, and a tap
                            // elsewhere moves the highlight.
                            if (star != null) {
                                //两次点击模式
                                if (m_SelectedStarList.Count == 0) {
                                    //队列没有物体，则选中队列
                                    GetSelectedList(star);

                                    foreach (GameObject selectedStar in m_SelectedStarList) {
                                        selectedStar.transform.localScale = new Vector3(m_StarLocalScale.x * 1.1f,
                                            m_StarLocalScale.y * 1.1f, 1f);
                                    }

                                } else {
                                    //如果再次点击的是✔上的星，那就消除
                                    if (m_SelectedStarList.Contains(star)) {
                                        // A lone highlighted tile also goes through DeleteDelay,
                                        // which restores its scale and clears its flag instead of
                                        // removing it.
                                        DeleteSelectedList();
                                    }
                                    else {
                                        if (m_SelectedStarList.Count != 0 && !m_SelectedStarList.Contains(star))
                                        {
                                            foreach (GameObject selectedStar in m_SelectedStarList)
                                            {
                                                selectedStar.transform.localScale = m_StarLocalScale;
                                                // Clearing selected here is required; otherwise
                                                // GetSelectedList would treat these tiles as already
                                                // taken.
                                                selectedStar.GetComponent<Star>().selected = false;
                                            }
                                            m_SelectedStarList.Clear();
                                            GetSelectedList(star);
                                            foreach (GameObject selectedStar in m_SelectedStarList)
                                            {
                                                selectedStar.transform.localScale = new Vector3(m_StarLocalScale.x * 1.1f,
                                                    m_StarLocalScale.y * 1.1f, 1f);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

       

        /// <summary>
        /// 游戏开始
        /// </summary>
        public void StartGame() {
            // Taps stay off until InitStarsMatrix finishes the deal.
            b_Clickable = false;
            // Undoes the freeze set by OnPause.
            Time.timeScale = 1;
            m_StartMenuPanel.HideUI();
            m_MainPanel.ShowUI();
            OnGameStart();
        }

        private void OnGameStart() {
            // Recycles whatever is on the board before a new deal; NextLevel also comes through
            // here.
            StarPool.RecycleAllItems();
            m_GameState = EGameState.GamePlay;
            // The intro callback checks m_GameState because Restart may have run while the level
            // and target were on screen.
            m_MainPanel.ShowLevelAndTargetScore(()=> {
                if (m_GameState == EGameState.GameOver) return;
                StartCoroutine(InitStarsMatrix(0.001f));
            });
        }

        /// <summary>
        /// Deals row by row from row 0. Each cell gets a random color and starts 5 units above its
        /// cell, so Star.UpdatePosition drops it into place.
        /// </summary>
        public IEnumerator InitStarsMatrix(float delaySeconds) {
            for (int i = 0; i < RowNum; i++) {
                for (int j = 0; j < ColNum; j++) {
                    // The integer Random.Range excludes the upper bound, so with 5 prefabs the
                    // colors are 0 to 4.
                    int color = UnityEngine.Random.Range(0, m_StarCount);
                    GameObject go = StarPool.CreateItem(color, starPrefabs[color], (starGo) => {
                        starGo.transform.SetParent(this.transform);

                        starGo.transform.localScale = Vector3.one * squareScale;
                        starGo.transform.position = GetPositionByIndex(i, j) + new Vector2(0, 5);

                        m_StarMatrix[i, j] = starGo;
                        Star star = starGo.GetComponent<Star>();
                        star.color = color;
                        star.desPosition = GetPositionByIndex(i, j);
                        star.SetIndex_ij(i, j);
                        star.UpdatePosition();
                    });

                    // Spreads the deal over frames. WaitForSeconds resumes no earlier than the
                    // next frame, so even 0.001 s yields at most one tile per frame.
                    yield return new WaitForSeconds(delaySeconds);

                    // Stops dealing once Restart or GameOver sets the GameOver state.
                    if (m_GameState == EGameState.GameOver) {
                        StarPool.RecycleAllItems();
                        StopAllCoroutines();
                        break;
                    }
                }
                if (m_GameState == EGameState.GameOver) {
                    break;
                }
            }

            // The tile at [9, 9] is dealt last. GetMoveTime gives its remaining drop time, at most
            // 5 / 6, about 0.83 s, so taps return once it lands.
            float waitTime = 0f;
            if (m_StarMatrix[RowNum - 1, ColNum - 1] != null && m_StarMatrix[RowNum - 1, ColNum - 1].activeInHierarchy) {
                waitTime = m_StarMatrix[RowNum - 1, ColNum - 1].GetComponent<Star>().GetMoveTime();
            }
            yield return new WaitForSeconds(waitTime);
            if (m_GameState != EGameState.GameOver) {
                // Tile [0, 0] had squareScale applied when dealt, so it supplies the normal scale
                // used for two-click highlighting.
                if (m_StarMatrix[0, 0] != null) {
                    m_StarLocalScale = m_StarMatrix[0, 0].transform.localScale;
                }
                b_Clickable = true;
            }
        }

        /// <summary>
        /// 游戏暂停
        /// </summary>
        public void OnPause() {
            // Time.timeScale 0 freezes the WaitForSeconds steps in the coroutines, and while the
            // help panel is open CheckPanelClose also blocks taps.
            m_HelpPanel.ShowUI();
            Time.timeScale = 0;
        }

        /// <summary>
        /// 游戏失败
        /// </summary>
        private void GameOver() {
            // Asks CallAdmob for a rewarded video and falls back to an interstitial when that call
            // returns false.
            if (!CallAdmob.Instance.showRewardedVideo()) {
                CallAdmob.Instance.showInterstitial();
            }
            m_GameState = EGameState.GameOver;
            m_MainPanel.HideUI();
            m_GameOverPanel.ShowUI();
        }

        /// <summary>
        /// 游戏重来
        /// </summary>
        public void Restart() {
            //结束游戏主循环
            m_GameState = EGameState.GameOver;
            if (m_DataManager == null) {
                m_DataManager = DataManager.Instance;
            }
            //数据初始化
            m_DataManager.CurrScore = 0;
            // OnInit returns to the start menu; a new board is dealt only when StartGame is
            // called.
            OnInit();
        }

        /// <summary>
        /// 获取需要消除的队列
        /// </summary>
        /// <param name="s"></param>
        private void GetSelectedList(GameObject s) {
            // Breadth-first flood fill from s over orthogonal neighbors that are active,
            // unselected and of the same color. Example: tapping a tile with no equal neighbor
            // leaves one tile in the list, which DeleteDelay then rejects.
            m_SelectedStarList.Clear();
            Queue<GameObject> queue = new Queue<GameObject>();
            queue.Enqueue(s);

            while (queue.Count > 0) {
                GameObject star = queue.Dequeue();
                GameObject nearGo = null;
                Star starCom = star.GetComponent<Star>();
                int index_i = starCom.GetIndexI();
                int index_j = starCom.GetIndexJ();

                // Neighbors are checked in this order: the row above (i + 1), the row below, the
                // column to the left, then the column to the right. Each is bounds-checked before
                // indexing.
                if (index_i + 1 < RowNum) {

                    nearGo = m_StarMatrix[index_i + 1, index_j];


                    if (nearGo && nearGo.activeSelf
                       && !nearGo.GetComponent<Star>().selected
                       && nearGo.GetComponent<Star>().color == starCom.color) {
                        queue.Enqueue(m_StarMatrix[index_i + 1, index_j]);
                    }
                }

                if (index_i - 1 >= 0) {

                    nearGo = m_StarMatrix[index_i - 1, index_j];


                    if (nearGo && nearGo.activeSelf
                       && !nearGo.GetComponent<Star>().selected
                       && nearGo.GetComponent<Star>().color == starCom.color) {
                        queue.Enqueue(m_StarMatrix[index_i - 1, index_j]);
                    }
                }

                if (index_j - 1 >= 0) {

                    nearGo = m_StarMatrix[index_i, index_j - 1];

                    if (nearGo && nearGo.activeSelf
                       && !nearGo.GetComponent<Star>().selected
                       && nearGo.GetComponent<Star>().color == starCom.color) {
                        queue.Enqueue(m_StarMatrix[index_i, index_j - 1]);
                    }

                }
                if (index_j + 1 < ColNum) {

                    nearGo = m_StarMatrix[index_i, index_j + 1];

                    if (nearGo && nearGo.activeSelf
                       && !nearGo.GetComponent<Star>().selected
                       && nearGo.GetComponent<Star>().color == starCom.color) {
                        queue.Enqueue(m_StarMatrix[index_i, index_j + 1]);
                    }

                }
                // Tiles are marked when dequeued, not when enqueued, so a tile reachable from two
                // group members can be queued twice; this guard keeps it out of the result a
                // second time.
                if (!starCom.selected) {
                    starCom.selected = true;
                    m_SelectedStarList.Enqueue(star);
                }
                
            }

            Debug.Log("selectedList.Count="+ m_SelectedStarList.Count);
        }

        /// <summary>
        /// 执行消除动作
        /// </summary>
        private void DeleteSelectedList() {
            // Runs as a coroutine so that each tile's removal can wait 0.2 s.
            StartCoroutine(DeleteDelay());
        }

        private IEnumerator DeleteDelay() {
            // Taps stay off until AdjustMatrix or a movement callback turns them back on.
            b_Clickable = false;
            int num = m_SelectedStarList.Count;

            //大于1个时才能被消除
            if (num > 1) {
                //播报分数
                m_MainPanel.ShowScoreTip(num);

                // Combo tiers: 5 to 7 tiles show image 0, 8 to 9 show image 1, and 10 or more show
                // image 2. Example: 8 tiles play the combo sound and show image 1.
                if (num >= 5) {
                    if (b_PlayMusic) {
                        m_ComboAudio.PlayOneShot(comboClip);
                    }
                    //显示COMBO图片
                    if (num >= 5 && num <= 7) {
                        m_MainPanel.ShowComboImage(0);
                    } else if (num > 7 && num <= 9) {
                        m_MainPanel.ShowComboImage(1);
                    } else {
                        m_MainPanel.ShowComboImage(2);
                    }
                }

                // Tiles leave one by one, 0.2 s apart, so 8 tiles take 1.6 s. Each gets a particle
                // effect at its position and goes back to StarPool with its flag cleared.
                for (int i = 0; i < num; i++) {
                    GameObject star = m_SelectedStarList.Dequeue();

                    ParticleEffect effect = EffectPool.CreateItem(1, m_EffectPrefab, new Vector3(star.transform.position.x, star.transform.position.y, -1f), Quaternion.identity);

                    //播放消除音效
                    if (b_PlayMusic) {
                        m_ClearAudio.PlayOneShot(clearClip);
                    }

                    star.GetComponent<Star>().selected = false;
                    StarPool.RecycleItem(star);
                  
                    effect.PlayParticle();

                    yield return new WaitForSeconds(0.2f);
                }
            } else {
                //否则修改选择的物体不为被选择状态
                for (int i = 0; i < num; i++) {
                    GameObject s = m_SelectedStarList.Dequeue();
                    s.transform.localScale = m_StarLocalScale;
                    s.GetComponent<Star>().selected = false;
                }
                m_SelectedStarList.Clear();
            }

            // AdjustMatrix rewrites m_StarMatrix immediately while the tweens play later, so
            // CheckGameEnd, which runs right after, judges the packed layout.
            CheckPass();
            //调整物体位置
            AdjustMatrix();
            //判断游戏是否结束
            CheckGameEnd();
        }

        /// <summary>
        /// The b_IsPass guard shows the pass image only the first time the score reaches
        /// TargetScore in a level.
        /// </summary>
        private void CheckPass() {
            //如果分数超过要求分数且没有成功，则显示过关
            if (m_DataManager.CurrScore >= m_DataManager.TargetScore && !b_IsPass) {
                b_IsPass = true;
                m_MainPanel.ShowPassImage();
            }
        }

        /// <summary>
        /// 删除掉某些物体后进行矩阵调整
        /// 垂直方向向下调整
        /// 水平方向向左调整
        /// </summary>
        private void AdjustMatrix() {
            // canClickable stays true only if nothing moved. cb is the tile that has dropped
            // farthest so far; since all tiles move at the same speed, its drop is the longest and
            // ends last.
            bool canClickable = true;
            GameObject cb = null;
            int maxMoveStep = 0;

            //一行一行遍历
            for (int i = 0; i < RowNum; i++) {
                // For each row from the bottom, an empty cell starts a gap. n counts the empty
                // cells stacked from row i upward, and every tile above the gap drops by n.
                // Example: with rows 1 and 2 empty and tiles at rows 3 and 4, n is 2, so rows 3
                // and 4 move to rows 1 and 2; later rows catch any further gaps.
                for (int j = ColNum - 1; j >= 0; j--) {
                    if (m_StarMatrix[i, j] == null || !m_StarMatrix[i, j].activeSelf) {
                        //从这往上找
                        int firstI = i;
                        int n = 0;
                        while (m_StarMatrix[firstI, j] == null || !m_StarMatrix[firstI, j].activeSelf) {
                            n++;
                            firstI++;
                            // Stops at the top edge so the while condition never indexes past
                            // RowNum - 1. In that case n covers every cell to the top and no tile
                            // moves.
                            if (firstI > RowNum - 1) {
                                break;
                            }
                        }
                        for (int m = i + n; m < RowNum; m++) {
                            if (m_StarMatrix[m, j] != null && m_StarMatrix[m, j].activeSelf) {
                                m_StarMatrix[m - n, j] = m_StarMatrix[m, j];

                                GameObject go = m_StarMatrix[m - n, j];

                                Star star = go.GetComponent<Star>();

                                star.SetIndex_ij(m - n, j);
                                star.desPosition = GetPositionByIndex(m - n, j);

                                star.UpdatePosition();

                                // Clearing the old cell keeps the same tile from being found again
                                // higher up.
                                m_StarMatrix[m, j] = null;

                                if (maxMoveStep < n) {
                                    maxMoveStep = n;
                                    cb = go;
                                }
                            }
                        }
                    }
                }
                // The farthest-dropping tile carries the callback that re-enables taps when its
                // tween ends.
                if (cb != null) {
                    SetMoveCallback(cb);
                    canClickable = false ;
                }
            }

            //垂直方向调整完了后开始水平方向的调整

            //对第0行进行遍历
            for (int j = 0; j < ColNum; j++) {
                // After the vertical pass, an empty bottom cell means the whole column is empty,
                // so only row 0 needs checking. n counts the run of empty columns, and every
                // column to the right slides left by n in all rows. Example: with columns 2 and 3
                // empty, n is 2 and column 4 moves to column 2.
                if (m_StarMatrix[0, j] == null || !m_StarMatrix[0, j].activeSelf) {
                    //从这里开始往右找
                    int firstJ = j;
                    int n = 0;
                    while (m_StarMatrix[0, firstJ] == null || !m_StarMatrix[0, firstJ].activeSelf) {
                        n++;
                        firstJ++;
                        if (firstJ > ColNum - 1) {
                            break;
                        }
                    }

                    for (int px = 0; px < RowNum; px++) {
                        for (int py = j + n; py < ColNum; py++) {
                            if (m_StarMatrix[px, py] != null && m_StarMatrix[px, py].activeSelf) {
                                m_StarMatrix[px, py - n] = m_StarMatrix[px, py];
                                GameObject go = m_StarMatrix[px, py - n];

                                Star star = go.GetComponent<Star>();
                                star.SetIndex_ij(px, py - n);
                                star.desPosition = GetPositionByIndex(px, py - n);

                                star.UpdatePosition();
                                m_StarMatrix[px, py] = null;

                                // If no tile dropped, the first tile moved sideways carries the
                                // callback instead.
                                if (canClickable) {
                                    SetMoveCallback(go);
                                    canClickable = false;
                                }
                            }
                        }
                    }
                }
            }

            // When nothing moved, taps come back at once, unless no move is left; in that case
            // CheckGameEnd keeps them off.
            if (canClickable && !IsEnded()) {
                b_Clickable = true;
                Debug.Log("b_Clickable = true");
            }
        }

        /// <summary>
        /// The callback runs once, when the tile's first tween finishes; Star clears it after the
        /// call.
        /// </summary>
        private void SetMoveCallback(GameObject starGo) {
            starGo.GetComponent<Star>().moveEndCallback = () => {
                // The board may have reached its end state while tiles were moving, in which case
                // taps stay off.
                if (!IsEnded()) {
                    b_Clickable = true;
                    Debug.Log("b_Clickable = true");
                }
            };
        }

        /// <summary>
        /// 游戏是否结束
        /// </summary>
        /// <returns></returns>
        private bool IsEnded() {
            // Returns false as soon as any active tile has an active orthogonal neighbor of the
            // same color. Every tile checked before that point has already been added to
            // m_LeaveStarList, so the list is complete only when the result is true; an empty
            // board returns true with an empty list.
            m_LeaveStarList.Clear();
            //获取整个九宫格的颜色数据
            for (int i = 0; i < RowNum; i++) {
                for (int j = 0; j < ColNum; j++) {
                    if (m_StarMatrix[i, j] != null && m_StarMatrix[i, j].gameObject.activeSelf) {
                        int curColor = m_StarMatrix[i, j].GetComponent<Star>().color;
                        if (i - 1 >= 0) {
                            if (m_StarMatrix[i - 1, j] != null
                               && m_StarMatrix[i - 1, j].gameObject.activeSelf
                               && m_StarMatrix[i - 1, j].GetComponent<Star>().color == curColor) {
                                return false;
                            }
                        }

                        if (i + 1 < RowNum) {
                            if (m_StarMatrix[i + 1, j] != null
                                && m_StarMatrix[i + 1, j].gameObject.activeSelf
                                && m_StarMatrix[i + 1, j].GetComponent<Star>().color == curColor) {
                                return false;
                            }
                        }

                        if (j - 1 >= 0) {
                            if (m_StarMatrix[i, j - 1] != null
                                && m_StarMatrix[i, j - 1].gameObject.activeSelf
                                && m_StarMatrix[i, j - 1].GetComponent<Star>().color == curColor) {
                                return false;
                            }
                        }

                        if (j + 1 < ColNum) {
                            if (m_StarMatrix[i, j + 1] != null
                               && m_StarMatrix[i, j + 1].gameObject.activeSelf
                               && m_StarMatrix[i, j + 1].GetComponent<Star>().color == curColor) {
                                return false;
                            }
                        }
                        m_LeaveStarList.Add(m_StarMatrix[i, j]);
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// 检测游戏是否结束
        /// </summary>
        private void CheckGameEnd() {
            // On a true result, IsEnded has just filled m_LeaveStarList, which ShowReward and
            // DeleteLeaveStar rely on.
            if (IsEnded()) {
                b_Clickable = false;
                ShowReward();
            }
        }

        /// <summary>
        /// 显示奖励动画
        /// </summary>
        private void ShowReward() {
            // The reward tip receives the number of leftover tiles, and its callback starts
            // removing them.
            m_MainPanel.ShowRewardTip(m_LeaveStarList.Count, () => {
                StartCoroutine(DeleteLeaveStar());
            });

            CheckPass();
        }

        /// <summary>
        /// Splits the leftover bonus evenly over the tiles left; integer division drops the
        /// remainder, so 100 across 3 tiles adds 33 each and leaves 1 on the display. With no tiles
        /// left, the whole bonus is added as one step.
        /// </summary>
        private IEnumerator DeleteLeaveStar() {
            int count = m_LeaveStarList.Count;
            // The bonus comes from DataManager.GetReward, based on the number of tiles left.
            int allReward = m_DataManager.GetReward(count);
            int stepScore = 0;
            if (count != 0) {
                stepScore = allReward / count;
            } else {
                stepScore = allReward;
                // With no tiles left, the whole bonus is added here, because the loop below does
                // not run.
                m_DataManager.CurrScore += stepScore;
            }

            //逐个消除剩余星星
            for (int i = count - 1; i >= 0; i--) {
                GameObject starGo = m_LeaveStarList[i] as GameObject;

                ParticleEffect effect = EffectPool.CreateItem(1, m_EffectPrefab, new Vector3(starGo.transform.position.x, starGo.transform.position.y, 0), Quaternion.identity);

                //播放消除音效
                if (b_PlayMusic) {
                    m_ClearAudio.PlayOneShot(clearClip);
                }

                StarPool.RecycleItem(starGo);

                effect.PlayParticle();
                //计算奖励显示
                allReward -= stepScore;
                m_MainPanel.SetRewardNum(allReward);
                m_DataManager.CurrScore += stepScore;
                yield return new WaitForSeconds(0.08f);
            }

            //存储历史最高记录
            if (m_DataManager.CurrScore > m_DataManager.HistoryHighestScore) {
                m_DataManager.HistoryHighestScore = m_DataManager.CurrScore;
                m_DataManager.SaveHighestScore();
            }

            m_MainPanel.RemoveRewardTip(() => {
                //过关，进入下一关
                if (b_IsPass) {
                    m_GameState = EGameState.GameEnd;
                    NextLevel();
                }
                //没过关，选择重来游戏
                else {
                    GameOver();
                }
            });
        }

        /// <summary>
        /// 进入游戏下一关
        /// </summary>
        private void NextLevel() {
            // Compares against the best score read back from DataManager and saves when the
            // current score is higher.
            int score = m_DataManager.ReadHighestScore();
            if (m_DataManager.CurrScore > score) {
                m_DataManager.HistoryHighestScore = m_DataManager.CurrScore;
                m_DataManager.SaveHighestScore();
            }
            // Displays CurrLevel + 1 as the level about to start.
            m_MainPanel.SetLevelInfo(m_DataManager.CurrLevel + 1);
            // Reset so that the next level can show the pass image again.
            b_IsPass = false;
            // OnGameStart recycles the board and deals a new one while CurrScore carries over.
            OnGameStart();
        }

        /// <summary>
        /// 清除游戏场景上的星星物体
        /// </summary>
        public void ClearStars() {
            // Guards against a call before Awake has created the pool.
            if (StarPool != null) {
                StarPool.RecycleAllItems();
                
            }
        }

        /// <summary>
        /// 是否播放背景音乐
        /// </summary>
        /// <param name="play"></param>
        public void PlayMusic(bool play) {
            b_PlayMusic = play;
            // When no AudioSource is assigned in the inspector, the main camera's AudioSource is
            // used.
            if (m_Audio == null) {
                m_Audio = Camera.main.GetComponent<AudioSource>();
            }
            if (play) {
                m_Audio.Play();
            } else {
                m_Audio.Stop();
            }
        }

        /// <summary>
        /// 打开版本信息界面
        /// </summary>
        public void OpenMessagePanel() {
            m_MessagePanel.ShowUI();
        }

        /// <summary>
        /// 返回主界面
        /// </summary>
        public void BackToStartMenu() {
            CallAdmob.Instance.showInterstitial();
            // Undoes any pause so that the menu and later deals run at normal speed.
            Time.timeScale = 1;
            // Ends this component's deal and removal coroutines.
            StopAllCoroutines();
            // Cancels running tweens without calling their onComplete, so no tile's
            // moveEndCallback re-enables taps afterwards.
            LeanTween.cancelAll(false);
            //面板隐藏
            m_MessagePanel.HideUI();
            m_MainPanel.HideUI();
            m_HelpPanel.HideUI();
            // Restart sets the GameOver state, zeroes the score and shows the start menu.
            Restart();
        }

        /// <summary>
        /// 检查面板是否已关闭
        /// </summary>
        /// <returns></returns>
        private bool CheckPanelClose() {
            // Board taps count only when none of the four overlay panels is active; the main panel
            // is the play screen and is not checked.
            bool close = true;
            if (m_StartMenuPanel.gameObject.activeSelf) {
                close = false;
            }
            if (m_HelpPanel.gameObject.activeSelf) {
                close = false;
            }
            if (m_MessagePanel.gameObject.activeSelf) {
                close = false;
            }
            if (m_GameOverPanel.gameObject.activeSelf) {
                close = false;
            }
            return close;
        }

        //设置背景图拉伸    （背景图设置最好在右上角，小于1242x2208）这个方法拉伸全屏，图片尽量大一些可以等比适配，符合手机分辨率最好3:4  2:3 9:16
        private void SetMainBgScale() {
            // Example: the design ratio is 720 / 1280 = 0.5625; a 1080 by 2340 screen gives about
            // 0.4615, so the background's x scale becomes about 0.82.
            DefaultWHScale = designScreenW / designScreenH;

            WHScale = (Screen.width * 1f) / Screen.height;

            if (WHScale != DefaultWHScale) {
                mainBg.localScale = new Vector3(WHScale / DefaultWHScale, 1f);
            }
        }

        //检查是否超出屏幕缩放背景图
        private void CheckScreenSize() {

            // Only screens narrower than the design ratio are handled. The board width becomes
            // Screen.width / 200 world units, its height keeps the original ratio, and squareScale
            // shrinks tiles by the same factor. Example: a screen 1080 px wide gives 5.4, and a
            // board 6 wide gives a squareScale of 0.9.
            float _scale = blackBg.size.y / blackBg.size.x;
            if (WHScale < DefaultWHScale) {
                var _screenSizeW = Screen.width * 1f / 200;

                squareScale = _screenSizeW / blackBg.size.x;

                blackBg.size = new Vector2(_screenSizeW, _screenSizeW * _scale);
            }
        }

        /// <summary>
        /// 获取黑色背景信息
        /// </summary>
        private void GetBlackBgSize() {
            // Must run after CheckScreenSize, which may resize blackBg.
            halfBlackSizeX = blackBg.size.x / 2;
            halfBlackSizeY = blackBg.size.y / 2;

            blackPoint = blackBg.transform.position;

            //获取方格子大小
            squareSizeX = blackBg.size.x / ColNum;
            squareSizeY = blackBg.size.y / RowNum;
            Debug.Log($"halfBalckSizeX={halfBlackSizeX},halfBlackSizeY={halfBlackSizeY},blackX={blackPoint.x},blackY={blackPoint.y},squareSizeX={squareSizeX},squareSizeY={squareSizeY}");
        }

        /// <summary>
        /// 重置最高分数进行测试
        /// </summary>
        private void ResetHightestScore() {
            if (b_ResetHightestScore) {
                if (m_DataManager == null) {
                    m_DataManager = DataManager.Instance;
                }
                m_DataManager.HistoryHighestScore = 0;
                m_DataManager.SaveHighestScore();
            }
        }

        /// <summary>
        /// 根据矩阵序号返回实际世界的位置,表示的是物体的中心位置
        /// </summary>
        /// <param name="i"></param>
        /// <param name="j"></param>
        /// <returns></returns>
        private Vector2 GetPositionByIndex(int i, int j) {
            // A cell's center is the board's left edge plus half a cell plus j cells, since
            // halfBlackSizeX * 2 / ColNum equals squareSizeX. Example: a board 5 wide centered at
            // x 0 has cells 0.5 wide, so column 0 sits at -2.25 and column 9 at 2.25; row 0 is
            // likewise the lowest row.
            float x = -halfBlackSizeX + squareSizeX / 2 + halfBlackSizeX * 2 / ColNum * j + blackPoint.x;
            float y = -halfBlackSizeY + squareSizeY / 2 + halfBlackSizeY * 2 / RowNum * i + blackPoint.y;
            return new Vector2(x, y);
        }

        /// <summary>
        /// 根据触屏位置返回矩阵内的物体
        /// </summary>
        /// <param name="point"></param>
        /// <returns></returns>
        private GameObject GetStarByTouch(Vector2 point) {

            // Uses the main camera; only x and y of the result are kept.
            Vector2 pos = Camera.main.ScreenToWorldPoint(point);
            //不在范围内，直接返回
            if (pos.y + halfBlackSizeY - blackPoint.y < 0
               || pos.x + halfBlackSizeX - blackPoint.x < 0
                ) {
                return null;
            }

            // Inverse of GetPositionByIndex. With cells 0.5 high and the board's bottom at -2.5, a
            // tap at y -2.3 gives 0.2 / 0.5 = 0.4, which truncates to row 0.
            int i = (int)((pos.y + halfBlackSizeY - blackPoint.y) / squareSizeY);
            int j = (int)((pos.x + halfBlackSizeX - blackPoint.x) / squareSizeX);

            Debug.Log("i=" + i + "|j=" + j);
            if (i >= 0 && i < RowNum
                && j >= 0 && j < ColNum
                && m_StarMatrix[i, j] != null
                && m_StarMatrix[i, j].activeSelf) {
                return m_StarMatrix[i, j];
            }

            return null;
        }

    }
}
