/*
 * Plays whole rounds with the host's commands and checks score, board and screen text. Board rows
 * are strings of colour letters with '.' for an empty cell and lower case for a selected tile; row
 * 0 is the top, so a column read from the bottom is reversed. A group of n tiles scores n × n × 5:
 * 2 tiles give 20, 5 give 125, 10 give 500. A round's end adds a bonus looked up by tiles left,
 * and a score below target ends in game over.
 */
using System.Linq;
using com.SoltaRix.gang;
using Example;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class PlayTests : SceneTest
    {
        [Fact]
        public void StartShowsTheMenuThenLevelOneAndAFullBoard()
        {
            StartHost();
            string menu = Do("show");
            Assert.Contains("banner defaultBanner", menu);
            Assert.Contains("button Start", menu);

            string intro = Do("click Start", "wait 1.5", "show");
            Assert.DoesNotContain("button Start", intro);
            Assert.DoesNotContain("banner", intro);
            Assert.Contains("Level: 1\n", intro);
            Assert.Contains("Target: 1000\n", intro);
            Assert.Contains("Best: 0\n", intro);
            Assert.Contains("Score: 0\n", intro);
            Assert.Contains("MidLevel: 1\n", intro);
            Assert.Contains("MidTarget: 1000\n", intro);

            Do("wait 5");
            // After the intro the mid-level text is gone and all 100 cells hold one of five
            // colours.
            Assert.DoesNotContain("MidLevel", Do("show"));
            string board = string.Concat(host.Board());
            Assert.Equal(100, board.Length);
            Assert.Equal("BGPRY", string.Concat(board.Distinct().OrderBy(c => c)));
        }

        [Fact]
        public void ATapClearsAGroupAndTheBoardPacksDownAndLeft()
        {
            StartPlaying();
            Paint(Groups());
            string[] before = host.Board();

            Do("tap 0 1", "wait 1");
            Assert.Equal(0, Score);
            Assert.Equal(before, host.Board());

            string tip = Do("tap 2 3", "show");
            Assert.Contains("ScoreTip: 125\n", tip);
            Assert.Contains("ScoreTipBg: scoreTip\n", tip);
            Assert.Contains("Combo: good\n", tip);
            // The slider shows 125 of the 1000 target, rounded to 0.13.
            Assert.Contains("slider ScoreSlider: 0.13\n", tip);
            Do("wait 2");
            Assert.Equal(125, Score);
            Assert.Contains("Score: 125\n", Do("show"));
            // The five tiles above fell to the bottom of the column.
            Assert.Equal("GBGBG.....", new string(host.Board().Select(row => row[3]).Reverse().ToArray()));
            Assert.Empty(Object.FindObjectsOfType<ParticleEffect>());

            // Ten tiles score 10 × 10 × 5 = 500, for 625 in all, and earn a stronger combo word
            // than five did.
            Assert.Contains("Combo: excellent\n", Do("tap 9 0", "show"));
            Do("wait 3");
            Assert.Equal(625, Score);
            // The empty column closed: every column moved one to the left.
            string[] after = host.Board();
            for (int i = 0; i < 10; i++)
            {
                Assert.Equal(before[i].Substring(1, 1), after[i].Substring(0, 1));
                Assert.Equal('.', after[i][9]);
            }
        }

        [Fact]
        public void AFloodFillTakesOnlyTouchingTilesOfOneColour()
        {
            StartPlaying();
            // An L of purple, with a purple tile only diagonal to it and one past a gap.
            string[] rows = Checkered();
            With(rows, 0, 0, 'P');
            With(rows, 1, 0, 'P');
            With(rows, 1, 1, 'P');
            With(rows, 2, 2, 'P');
            With(rows, 1, 3, 'P');
            Paint(rows);
            Do("tap 1 1", "wait 2");
            // The three tiles of the L score 3 × 3 × 5 = 45; the diagonal and the far purple tiles
            // stay.
            Assert.Equal(45, Score);
            Assert.Equal(2, string.Concat(host.Board()).Count(c => c == 'P'));

            // Four pairs, the last beside the cells that the yellow pair left: tiles already
            // cleared are not counted again.
            Restart();
            StartPlaying();
            rows = Checkered();
            foreach (var (row, col, letter) in new[] { (0, 1, 'P'), (1, 1, 'P'), (8, 1, 'Y'), (9, 1, 'Y'), (8, 0, 'Y'), (9, 0, 'Y'), (0, 0, 'R'), (1, 0, 'R') })
            {
                With(rows, row, col, letter);
            }
            Paint(rows);
            Do("tap 0 1", "wait 2", "tap 7 1", "wait 2", "tap 0 0", "wait 2", "tap 6 0", "wait 2");
            // Each pair scores 20; four pairs give 80 only if no cell is counted twice.
            Assert.Equal(80, Score);
        }

        [Fact]
        public void TwoTapModeSelectsThenClears()
        {
            // Set before start so the game begins in two-tap mode.
            PlayerPrefs.SetInt(Constant.ClickMode, 2);
            StartPlaying();
            Paint(Groups());

            Do("tap 0 3");
            // The first tap only selects: the group shows in lower case and nothing scores.
            Assert.Equal(5, string.Concat(host.Board()).Count(c => c == 'y'));
            Assert.Equal(0, Score);

            // Tapping another group moves the selection: ten reds selected, the yellows back in
            // upper case.
            Do("tap 4 0");
            Assert.Equal(10, string.Concat(host.Board()).Count(c => c == 'r'));
            Assert.Equal(5, string.Concat(host.Board()).Count(c => c == 'Y'));

            // Tapping inside the selection clears it: 10 × 10 × 5 = 500.
            Do("tap 7 0", "wait 3");
            Assert.Equal(500, Score);
            Assert.DoesNotContain('R', string.Concat(host.Board()).ToUpperInvariant());

            // A group still selected when the game is left is taken whole in the next one.
            Do("tap 0 2", "click Back", "click Confirm", "click Start", "wait 6");
            Paint(Enumerable.Repeat("GGGGGGGGGG", 10).ToArray());
            Do("tap 0 0");
            Assert.Equal(100, string.Concat(host.Board()).Count(c => c == 'g'));
        }

        [Fact]
        public void ClearingEveryTileAddsTheWholeBonusAndGoesToTheNextLevel()
        {
            StartPlaying();
            Paint(Enumerable.Repeat("GGGGGGGGGG", 10).ToArray());
            // 100 tiles score 100 × 100 × 5 = 50000.
            Do("tap 5 5", "wait 20.2");
            Assert.Equal(50000, Score);

            Do("wait 1");
            Assert.Contains("PassImage: pass\n", Do("show"));
            Do("wait 1");
            // Nothing left earns the full 2000 of GetReward(0), and the new best score is saved.
            Assert.Equal(52000, Score);
            Assert.Equal(52000, PlayerPrefs.GetInt(Constant.HighestScore, 0));

            string next = Do("wait 0.5", "show");
            Assert.Contains("Level: 2\n", next);
            Assert.Contains("Target: 3000\n", next);
            Assert.Contains("Best: 52000\n", next);
            Do("wait 6");
            Assert.DoesNotContain('.', string.Concat(host.Board()));
        }

        [Fact]
        public void TheBonusIsSplitOverTheTilesLeft()
        {
            StartPlaying();
            string[] rows = Enumerable.Repeat("RRRRRRRRRR", 10).ToArray();
            With(rows, 0, 0, 'B');
            With(rows, 0, 1, 'G');
            With(rows, 0, 2, 'B');
            Paint(rows);
            Do("tap 9 9", "wait 19.5");
            // 97 reds score 97 × 97 × 5 = 47045, leaving the three odd tiles.
            Assert.Equal(97 * 97 * 5, Score);

            string tip = Do("wait 0.6", "show");
            Assert.Contains("LeaveNum: 3\n", tip);
            Assert.Contains("RewardNum: 1820\n", tip);
            // 1820 over 3 tiles adds 606 each and leaves 2 on show.
            tip = Do("wait 0.4", "show");
            Assert.Equal(97 * 97 * 5 + 1818, Score);
            Assert.Contains("RewardNum: 2\n", tip);
        }

        [Fact]
        public void ARoundBelowItsTargetEndsInGameOverAndRestartGoesBack()
        {
            StartPlaying();
            var events = new System.Collections.Generic.List<string>();
            admob.Admob.Instance().rewardedVideoEventHandler += (name, msg) => events.Add(name);
            Paint(With(With(Checkered(), 9, 0, 'R'), 8, 0, 'R'));

            // Two reds score 20 and leave 98 tiles.
            Do("tap 9 0", "wait 1.5");
            Assert.Equal(20, Score);
            Assert.Contains("LeaveNum: 98\n", Do("show"));
            // The 20 is below the 1000 target; the rewarded video is expected to play during this
            // wait, before the game-over screen.
            Do("wait 8.5");
            // The closed video is loaded again.
            Assert.Equal(new[] { "onAdOpened", "onRewarded", "onAdClosed", "onAdLoaded" }, events);
            string over = Do("show");
            Assert.Contains("FinalScore: 20\n", over);
            Assert.Contains("FinalBest: 20\n", over);
            Assert.DoesNotContain("Level:", over);

            string menu = Do("click Restart", "show");
            Assert.Contains("button Start", menu);
            Assert.DoesNotContain("FinalScore", menu);
            Assert.Equal(0, Score);
        }

        [Fact]
        public void TheBestScoreAndSettingsAreReadBackAtTheNextStart()
        {
            StartPlaying();
            Paint(With(With(Checkered(), 9, 0, 'R'), 8, 0, 'R'));
            // Sound off and two-tap mode are set while paused, so the pair below takes two taps:
            // one to select, one to clear.
            Do("click Pause", "click Sound", "click Mode", "click Continue");
            Do("tap 9 0", "tap 9 0", "wait 10");
            Assert.Contains("FinalBest: 20\n", Do("show"));

            Restart();
            // A fresh start is expected to read the best score, sound and mode back from player
            // prefs.
            StartHost();
            Assert.Contains("music stopped", Do("show"));
            Assert.Equal(EClickMode.TwoClick, GameManager.ClickMode);
            Assert.Contains("Best: 20\n", Do("click Start", "show"));
            string pause = Do("wait 6", "click Pause", "show");
            Assert.Contains("toggle Sound: off", pause);
            Assert.Contains("toggle Mode: on", pause);
        }

        [Fact]
        public void ANarrowScreenShrinksTheBoardAndTapsStillFindTheirTiles()
        {
            StartPlaying(720, 1600);
            string screen = Do("show");
            Assert.Contains("screen 720x1600, background scale 0.8x1, board 3.6x3.6, top bar y 560", screen);
            Paint(Groups());
            // Taps are given in board cells, so the same taps as on the default screen must still
            // hit the same tiles and give 125 and then 625.
            Do("tap 3 3", "wait 2");
            Assert.Equal(125, Score);
            Do("tap 9 0", "wait 3");
            Assert.Equal(625, Score);
        }

        [Fact]
        public void LevelTargetsAndBonusesFollowTheirTables()
        {
            DataManager data = DataManager.Instance;
            int[] targets = { 1000, 3000, 6000, 27000, 31000 };
            int[] levels = { 1, 2, 3, 10, 11 };
            for (int i = 0; i < levels.Length; i++)
            {
                data.SetCurrLevel(levels[i]);
                Assert.Equal(targets[i], data.TargetScore);
            }
            // A level below 1 is expected to leave the current level at 11, set on the last pass.
            data.SetCurrLevel(-1);
            Assert.Equal(11, data.CurrLevel);
            Assert.Equal(2000, data.GetReward(0));
            Assert.Equal(380, data.GetReward(9));
            Assert.Equal(0, data.GetReward(10));
            // Tile counts outside the table, 10 or -1, give no bonus.
            Assert.Equal(0, data.GetReward(-1));
        }
    }
}
