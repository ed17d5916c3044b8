/*
 * Drives the pause and leave dialogs with host commands and checks that they stop play, save
 * settings to player prefs and reset the game on leaving. Pause is expected to set the time scale
 * to 0, so taps and waits change nothing until Continue restores 1 and lets the clear begun before
 * the pause finish.
 */
using System.Collections.Generic;
using System.Linq;
using com.SoltaRix.gang;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class PanelTests : SceneTest
    {
        [Fact]
        public void PauseFreezesTheGameAndItsTogglesSaveTheSettings()
        {
            StartPlaying();
            Paint(Groups());
            // The clear started here is expected to finish only after Continue, giving the 125
            // checked below.
            Do("tap 0 3", "wait 0.3");
            string[] frozen = host.Board();

            string pause = Do("click Pause", "show");
            Assert.Equal(0, Time.timeScale);
            Assert.Contains("banner defaultBanner", pause);
            Assert.Contains("button Continue", pause);
            Assert.Contains("toggle Sound: on", pause);
            Assert.Contains("toggle Mode: off", pause);
            Do("tap 9 9", "wait 2");
            Assert.Equal(frozen, host.Board());

            Assert.Contains("music stopped", Do("click Sound", "show"));
            // Sound off stores 0 and on stores 1 under PlayMusic; the defaults passed make a
            // missing key fail each check.
            Assert.Equal(0, PlayerPrefs.GetInt(Constant.PlayMusic, 1));
            Assert.Contains("music playing", Do("click Sound", "show"));
            Assert.Equal(1, PlayerPrefs.GetInt(Constant.PlayMusic, 0));
            Do("click Mode");
            // Mode stores 2 under ClickMode and switches to two-tap play at once.
            Assert.Equal(2, PlayerPrefs.GetInt(Constant.ClickMode, 1));
            Assert.Equal(EClickMode.TwoClick, GameManager.ClickMode);

            string back = Do("click Continue", "show");
            Assert.Equal(1, Time.timeScale);
            Assert.DoesNotContain("banner", back);
            Assert.DoesNotContain("button Continue", back);
            Do("wait 2");
            Assert.Equal(125, Score);
            Assert.Equal("GBGBG.....", new string(host.Board().Select(row => row[3]).Reverse().ToArray()));

            Assert.Contains("Leave this game?", Do("click Pause", "click Home", "show"));
        }

        [Fact]
        public void BackAsksFirstThenConfirmLeavesWithTheGameReset()
        {
            StartPlaying();
            Paint(Groups());
            string dialog = Do("click Back", "show");
            Assert.Contains("Tip: Leave this game?", dialog);
            // While the dialog is up taps are ignored, even with two seconds to run.
            Do("tap 0 3", "wait 2");
            Assert.Equal(0, Score);
            Assert.DoesNotContain("Tip:", Do("click Cancel", "show"));
            Do("tap 0 3", "wait 0.3");
            Assert.Equal(125, Score);

            var events = new List<string>();
            admob.Admob.Instance().interstitialEventHandler += (name, msg) => events.Add(name);
            // Confirm is expected to show an interstitial; the short wait lets the stub deliver
            // its events.
            string menu = Do("click Back", "click Confirm", "wait 0.1", "show");
            Assert.Contains("onAdClosed", events);
            Assert.Contains("button Start", menu);
            Assert.DoesNotContain("Tip:", menu);
            Assert.Equal(0, Score);
            Assert.Empty(Object.FindObjectsOfType<Star>());

            // Nothing from the old game runs on: the new one starts at level 1 with a full board.
            Do("wait 3");
            Assert.Empty(Object.FindObjectsOfType<Star>());
            Assert.Equal(0, Score);
            string game = Do("click Start", "wait 6", "show");
            Assert.Contains("Level: 1\n", game);
            Assert.Contains("Score: 0\n", game);
            Assert.DoesNotContain('.', string.Concat(host.Board()));
        }
    }
}
