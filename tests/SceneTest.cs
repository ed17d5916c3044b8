using System;
using System.IO;
using System.Reflection;
using com.SoltaRix.gang;
using Example;
using UnityEngine;
using Xunit;

// The engine's state is global: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// Starts each test on a clean scene, with its own saved settings, as a new run of the game.
    /// </summary>
    public abstract class SceneTest : IDisposable
    {
        private readonly string m_Prefs = Path.GetTempFileName();
        protected Host host;

        protected SceneTest()
        {
            PlayerPrefs.path = m_Prefs;
            Restart();
        }

        /// <summary>
        /// Clears the scene as a new start of the program would find it; saved settings stay.
        /// </summary>
        protected void Restart()
        {
            PlayerLoop.ClearScene();
            typeof(DataManager).GetField("m_Istance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            UnityEngine.Random.InitState(7);
            host = null;
        }

        protected void StartHost(int width = 720, int height = 1280, bool adTestScreen = false)
        {
            Screen.width = width;
            Screen.height = height;
            host = new Host(adTestScreen);
        }

        /// <summary>
        /// Starts the game and waits until the first board has dropped in.
        /// </summary>
        protected void StartPlaying(int width = 720, int height = 1280)
        {
            StartHost(width, height);
            Do("click Start", "wait 6");
        }

        protected string Do(params string[] commands)
        {
            string output = string.Empty;
            foreach (string command in commands)
            {
                output += host.Execute(command);
            }
            return output;
        }

        protected int Score
        {
            get { return DataManager.Instance.CurrScore; }
        }

        /// <summary>
        /// Colours the board from ten rows, the top first, one letter of blue, green, yellow,
        /// purple or red a tile.
        /// </summary>
        protected void Paint(params string[] rows)
        {
            var matrix = Scene.Get<GameObject[,]>(host.Game, "m_StarMatrix");
            for (int i = 0; i < 10; i++)
            {
                for (int j = 0; j < 10; j++)
                {
                    int colour = "BGYPR".IndexOf(rows[9 - i][j]);
                    matrix[i, j].GetComponent<Star>().color = colour;
                    matrix[i, j].GetComponent<SpriteRenderer>().sprite = host.Game.starPrefabs[colour].GetComponent<SpriteRenderer>().sprite;
                }
            }
        }

        /// <summary>
        /// Blue and green in turn, so that no two neighbours match.
        /// </summary>
        protected static string[] Checkered()
        {
            var rows = new string[10];
            for (int i = 0; i < 10; i++)
            {
                rows[i] = i % 2 == 0 ? "BGBGBGBGBG" : "GBGBGBGBGB";
            }
            return rows;
        }

        // Yellow rows 0-4 of column 3, and red all up column 0, on a board with no other group.
        protected static string[] Groups()
        {
            string[] rows = Checkered();
            for (int i = 0; i < 10; i++)
            {
                With(rows, i, 0, 'R');
                if (i < 5)
                {
                    With(rows, i, 3, 'Y');
                }
            }
            return rows;
        }

        protected static string[] With(string[] rows, int row, int col, char letter)
        {
            char[] line = rows[9 - row].ToCharArray();
            line[col] = letter;
            rows[9 - row] = new string(line);
            return rows;
        }

        public void Dispose()
        {
            File.Delete(m_Prefs);
        }
    }
}
