using System;
using System.Globalization;
using System.Text;
using admob;
using com.SoltaRix.gang;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// Does for a scene what the Unity player would: runs its frames, passes on the user's taps,
    /// clicks and keys, and shows the screen as text.
    /// </summary>
    public class Host
    {
        public const float FrameLength = 1f / 60;

        /// <summary>
        /// The game's manager; null on the ad test screen.
        /// </summary>
        public readonly GameManager Game;

        public Host(bool adTestScreen)
        {
            if (adTestScreen)
            {
                Scene.BuildAdmobDemo();
            }
            else
            {
                Game = Scene.BuildGame();
            }
            PlayerLoop.Frame(FrameLength);
        }

        /// <summary>
        /// Runs one command: click NAME, tap ROW COL, key NAME, wait SECONDS or show. Returns what
        /// it prints.
        /// </summary>
        public string Execute(string line)
        {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
            {
                return string.Empty;
            }
            int row, col;
            float seconds;
            KeyCode key;
            switch (words[0])
            {
                case "show":
                    return Show();
                case "wait" when words.Length == 2 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out seconds):
                    PlayerLoop.Run(seconds, FrameLength);
                    return string.Empty;
                case "click" when words.Length == 2:
                    GameObject target = GameObject.Find(words[1]);
                    if (target != null)
                    {
                        PlayerLoop.Click(target);
                    }
                    else if (!PlayerLoop.ClickButton(words[1]))
                    {
                        return "nothing to click: " + words[1] + "\n";
                    }
                    break;
                case "tap" when words.Length == 3 && Game != null && int.TryParse(words[1], out row) && int.TryParse(words[2], out col):
                    PlayerLoop.PressMouse(Camera.main.WorldToScreenPoint(CellCentre(row, col)));
                    break;
                case "key" when words.Length == 2 && Enum.TryParse(words[1], out key):
                    PlayerLoop.PressKey(key);
                    break;
                default:
                    return "commands: click NAME, tap ROW COL, key NAME, wait SECONDS, show\n";
            }
            PlayerLoop.Frame(FrameLength);
            return string.Empty;
        }

        // Row 0 is at the bottom of the board, column 0 at the left.
        private Vector2 CellCentre(int row, int col)
        {
            Vector2 size = Game.blackBg.size;
            Vector2 centre = Game.blackBg.transform.position;
            return new Vector2(centre.x + (col + 0.5f - 5) * size.x / 10, centre.y + (row + 0.5f - 5) * size.y / 10);
        }

        /// <summary>
        /// The board as ten rows from the top, a letter a tile from its sprite's name, lower case
        /// while it is drawn enlarged, and '.' for an empty cell.
        /// </summary>
        public string[] Board()
        {
            var matrix = Scene.Get<GameObject[,]>(Game, "m_StarMatrix");
            Vector3 normal = Scene.Get<Vector3>(Game, "m_StarLocalScale");
            var rows = new string[GameManager.RowNum];
            for (int i = 0; i < GameManager.RowNum; i++)
            {
                var text = new StringBuilder();
                for (int j = 0; j < GameManager.ColNum; j++)
                {
                    GameObject star = matrix[i, j];
                    if (star == null || !star.activeSelf)
                    {
                        text.Append('.');
                        continue;
                    }
                    char letter = star.GetComponent<SpriteRenderer>().sprite.name[0];
                    text.Append(star.transform.localScale.x > normal.x * 1.05f ? letter : char.ToUpperInvariant(letter));
                }
                rows[GameManager.RowNum - 1 - i] = text.ToString();
            }
            return rows;
        }

        /// <summary>
        /// Each Text and Image that can be seen, the buttons, toggles and sliders of what is open,
        /// the music, the banner ads, and the board while the main screen is up.
        /// </summary>
        public string Show()
        {
            var text = new StringBuilder();
            if (Game != null)
            {
                var top = Scene.Get<Transform>(Game.m_MainPanel, "m_Top");
                text.AppendFormat(CultureInfo.InvariantCulture, "screen {0}x{1}, background scale {2:0.##}x{3:0.##}, board {4:0.##}x{5:0.##}, top bar y {6:0.#}\n",
                    Screen.width, Screen.height, Game.mainBg.localScale.x, Game.mainBg.localScale.y, Game.blackBg.size.x, Game.blackBg.size.y, top.position.y);
                text.Append("music ").Append(Camera.main.GetComponent<AudioSource>().isPlaying ? "playing" : "stopped").Append('\n');
            }
            foreach (string banner in Admob.Instance().banners)
            {
                text.Append("banner ").Append(banner).Append('\n');
            }
            foreach (string banner in Admob.Instance().nativeBanners)
            {
                text.Append("native banner ").Append(banner).Append('\n');
            }
            foreach (Graphic graphic in UnityEngine.Object.FindObjectsOfType<Graphic>())
            {
                if (graphic.color.a > 0 && Math.Abs(graphic.transform.position.x) < Screen.width / 2f)
                {
                    var image = graphic as Image;
                    string shown = image != null ? (image.sprite != null ? image.sprite.name : "-") : ((Text)graphic).text;
                    text.Append(graphic.name).Append(": ").Append(shown).Append('\n');
                }
            }
            foreach (Button button in UnityEngine.Object.FindObjectsOfType<Button>())
            {
                text.Append("button ").Append(button.name).Append('\n');
            }
            foreach (Toggle toggle in UnityEngine.Object.FindObjectsOfType<Toggle>())
            {
                text.Append("toggle ").Append(toggle.name).Append(toggle.isOn ? ": on\n" : ": off\n");
            }
            foreach (Slider slider in UnityEngine.Object.FindObjectsOfType<Slider>())
            {
                text.AppendFormat(CultureInfo.InvariantCulture, "slider {0}: {1:0.##}\n", slider.name, slider.value);
            }
            if (Game != null && Game.m_MainPanel.gameObject.activeInHierarchy)
            {
                text.Append(string.Join("\n", Board())).Append('\n');
            }
            return text.ToString();
        }
    }
}
