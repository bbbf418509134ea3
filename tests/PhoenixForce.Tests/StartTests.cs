/*
 * Covers the start flow. The splash boots into the start screen in the language of the UI culture
 * and starts the menu music. The start screen's buttons and exit rule are checked next. The
 * language overlay must switch the glossary and return to a new StartScreen.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using Microsoft.Xna.Framework.Audio;
using PhoenixForce.Source;
using PhoenixForce.Source.Basics;
using PhoenixForce.Source.Menus;
using Xunit;

namespace PhoenixForce.Tests
{
    public class StartTests
    {
        [Fact]
        public void SplashSetsUpAndOpensTheStartScreenInTheSystemLanguage()
        {
            // the system's language where the game has it, else English
            foreach (string culture in new[] { "fr-FR", "ja-JP", "" })
            {
                // The culture is set on the game thread through Run before each boot. The empty
                // culture is the invariant one, which falls back to English, as does Japanese.
                GameHost.Run(() => Thread.CurrentThread.CurrentUICulture = new CultureInfo(culture));
                GameHost.Open(new SplashScene());
                GameHost.StepUntil(() => GameHost.Scenes.currentScene is StartScreen && GameHost.Idle);
                Assert.Equal(culture == "fr-FR" ? "Niveau" : "Level", Glossary.Get("level"));
                Assert.Equal(SoundState.Playing, GameHost.Field<SoundEffectInstance>(MenuMusicManager.GetInstance(), "music").State);
            }
            // the menu music fades out over long frames and stops
            GameHost.Run(() =>
            {
                MenuMusicManager music = MenuMusicManager.GetInstance();
                // Three 0.3 s updates after FadeOut are enough for the music to stop and its
                // instance to be released.
                music.FadeOut();
                for (int i = 0; i < 3; i++)
                    music.Update(0.3f);
                Assert.Null(GameHost.Field<SoundEffectInstance>(music, "music"));
            });
            // Checks static tables the splash leaves in place.
            Assert.Equal(13, Auxiliar.prizesList[30]);
            Assert.Equal(1280, Auxiliar.SCREEN_WIDTH);
        }

        [Fact]
        public void PlayOpensTheMapGreenlightHandsItsLinkOnAndEscapeQuitsOnlyHere()
        {
            StartScreen start = GameHost.Open(new StartScreen());
            // Escape asks to exit on the start screen but not on the map, as checked at the end.
            Assert.True(GameHost.Run(() => GameHost.Scenes.ShouldAskExit()));

            // The greenlight button hands its link to the recorder and leaves the scene unchanged.
            GameHost.Click(GameHost.Field<Button>(start, "greenlight"));
            Assert.True(GameHost.LinkRecorded("steamcommunity.com/sharedfiles/filedetails/?id=295261361"));
            Assert.Same(start, GameHost.Scenes.currentScene);

            // the doors close with a sound as loud as the sound setting
            SettingsScreen.settings[0] = 2;
            GameHost.Click(GameHost.Field<Button>(start, "play"));
            SoundEffectInstance doors = GameHost.Field<SoundEffectInstance>(ResourceManager.ResourceManager.GetInstance(), "doorSFX");
            // The door sound volume is the sound setting over 3: a setting of 2 gives about 0.667.
            Assert.Equal(2 / 3f, doors.Volume, 3);
            // Restores full volume before the transition completes, for later tests.
            SettingsScreen.settings[0] = 3;
            GameHost.StepUntil(() => GameHost.Scenes.currentScene is WorldMap && GameHost.Idle);
            Assert.False(GameHost.Run(() => GameHost.Scenes.ShouldAskExit()));
        }

        [Fact]
        public void EachLanguageChoiceSwitchesTheTextsAndReturnsToTheStartScreen()
        {
            Dictionary<string, string> level = new Dictionary<string, string>
            {
                { "en", "Level" }, { "es", "Nivel" }, { "it", "Livello" }, { "de", "Level" }, { "pt", "Nível" }, { "fr", "Niveau" }
            };
            string[] order = { "en", "es", "it", "de", "pt", "fr" };
            // Walks the list backwards, so the loop ends with English selected and leaves the
            // glossary in English.
            for (int i = order.Length - 1; i >= 0; i--)
            {
                StartScreen start = GameHost.Open(new StartScreen());
                GameHost.Click(GameHost.Field<LabelButton>(start, "language"));
                SelectLanguage select = Assert.IsType<SelectLanguage>(GameHost.Overlay);
                // Half a second lets the language overlay finish opening before its buttons are
                // clicked.
                GameHost.Step(0.5f);

                GameHost.Click(GameHost.Field<List<LabelButton>>(select, "buttons")[i]);
                // The choice reopens a new StartScreen, so the wait checks that the scene is not
                // the old instance.
                GameHost.StepUntil(() => GameHost.Scenes.currentScene is StartScreen && GameHost.Scenes.currentScene != start && GameHost.Idle);
                Assert.Equal(order[i], Glossary.language);
                Assert.Equal(level[order[i]], Glossary.Get("level"));
            }
        }
    }
}
