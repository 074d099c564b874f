// Jobs of the Index and Test scenes: level list, starting a level, the panel, sound, text buttons
// and the click test.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class MenuTests : GameTest
    {
        /// <summary>
        /// With progress 1, level 1 is marked passed, level 2 is open and level 3 is disabled.
        /// </summary>
        [Fact]
        public void LevelListMarksPassedAndLocksBeyondTheNext()
        {
            PlayerPrefs.SetInt("level", 1);
            s.Tap("Levels");
            s.Frames(1);
            Assert.True(Shows("LevelButton(Clone): 1、初试(已通过)"));
            Assert.True(Shows("LevelButton(Clone): 2、坚守"));
            Assert.True(Shows("LevelButton(Clone): 3、终局"));
            TextButton[] buttons = UnityEngine.Object.FindObjectsOfType<TextButton>();
            Assert.Equal(new[] { false, false, true }, buttons.Select(b => b.isDisable));
            s.Tap("LevelButton(Clone)#3");
            s.Frames(2);
            // Tapping the disabled level loads no level scene, so no GameManager exists.
            Assert.Null(Find<GameManager>());
        }

        [Fact]
        public void StartOpensTheMoreConfigLevel()
        {
            // Start opens the first level config, with that config's 40 starting grade.
            s.Tap("Start");
            s.Frames(2);
            Assert.Same(s.assets.levels[0], GameManager.Ins.levelConfig);
            Assert.True(Shows("Grade: 40"));
        }

        [Fact]
        public void LevelButtonOpensItsLevel()
        {
            // Progress 1 is needed because level 2 is disabled until level 1 is passed.
            PlayerPrefs.SetInt("level", 1);
            Open(2);
            Assert.Same(s.assets.levels[1], GameManager.Ins.levelConfig);
            // Level 2's config brings a different setup: 60 grade, six slots, its own tower list
            // and a tile at (2,2).
            Assert.Equal(60, GameManager.Ins.grade);
            Assert.Equal(6, TowerManager.Ins.countMax);
            Assert.Same(s.assets.enemy, EnemyManager.Ins.targetData);
            Assert.Same(s.assets.levels[1].towers, TowerManager.Ins.canUseTowers);
            Assert.True(TowerManager.Ins.tilemap.HasTile(new Vector3Int(2, 2, 0)));
        }

        [Fact]
        public void LevelPanelTogglesAndTestSceneLoads()
        {
            // The same Levels button opens and closes the panel.
            GameObject panel = Find<GameIndex>().levelPanel;
            s.Tap("Levels");
            Assert.True(panel.activeSelf);
            s.Tap("Levels");
            Assert.False(panel.activeSelf);
            s.Tap("Test");
            s.Frames(1);
            Assert.NotNull(Find<ClickTest>());
        }

        [Fact]
        public void SoundMuteIsKeptAndClipsPlay()
        {
            // The mute choice is saved to PlayerPrefs as 1.
            s.Tap("Sound");
            Assert.True(AudioManager.Ins.isMute);
            Assert.Equal(1, PlayerPrefs.GetInt("isMute"));
            // A new Session starts the program again, and the mute is read back from the saved
            // value.
            new Example.Session();
            Assert.True(AudioManager.Ins.isMute);
            // A frame is needed after the restart before the Sound button answers taps again.
            s.Frames(1);
            s.Tap("Sound");
            Assert.False(AudioManager.Ins.isMute);

            s.Tap("Test");
            s.Frames(1);
            s.Tap("PlayAudio");
            Assert.Equal("bullet_hit2", AudioManager.Ins.GetComponent<AudioSource>().clip.name);
            // Console.Out is swapped for a StringWriter to catch the message for a missing clip.
            // It is restored before asserting, so later output reaches the real console.
            var log = new StringWriter();
            TextWriter console = Console.Out;
            Console.SetOut(log);
            AudioManager.Ins.PlayAudio("missing");
            Console.SetOut(console);
            Assert.Contains("音频不存在：missing", log.ToString());
        }

        [Fact]
        public void TextButtonColoursFollowThePointer()
        {
            s.Tap("Levels");
            s.Frames(1);
            TextButton[] buttons = UnityEngine.Object.FindObjectsOfType<TextButton>();
            Text text = buttons[0].GetComponent<Text>();
            EventTrigger trigger = buttons[0].GetComponent<EventTrigger>();
            Color normal = text.color;
            // Enter then down shows the active colour. Up returns to the hover colour, and exit
            // restores the colour the text started with.
            trigger.Send(EventTriggerType.PointerEnter, new PointerEventData());
            trigger.Send(EventTriggerType.PointerDown, new PointerEventData());
            s.Frames(1);
            Assert.Equal((Color)buttons[0].activeColor, text.color);
            trigger.Send(EventTriggerType.PointerUp, new PointerEventData());
            s.Frames(1);
            Assert.Equal((Color)buttons[0].hoverColor, text.color);
            trigger.Send(EventTriggerType.PointerExit, new PointerEventData());
            s.Frames(1);
            Assert.Equal(normal, text.color);
            // Without saved progress, the second level button is disabled and keeps the disable
            // colour.
            Assert.Equal((Color)buttons[1].disableColor, buttons[1].GetComponent<Text>().color);
        }

        [Fact]
        public void ClickTestMarksEachCellOnce()
        {
            s.Tap("Test");
            s.Frames(1);
            // A second click on the same cell adds no marker. Point (-0.5, 0.5) lies in cell
            // (-1,0), so two cells are marked in total.
            s.Click(1.5f, 1.5f);
            s.Click(1.5f, 1.5f);
            s.Click(-0.5f, 0.5f);
            ClickTest clickTest = Find<ClickTest>();
            Assert.Equal(2, clickTest.mapGameObject.Count);
            // The marker sits at the centre of its cell: cell (1,1) gives (1.5, 1.5).
            Assert.True(clickTest.mapGameObject[new Vector3Int(1, 1, 0).ToString()].transform.position == new Vector3(1.5f, 1.5f, 0));
        }
    }
}
