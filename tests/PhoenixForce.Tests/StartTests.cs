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
            GameHost.Started();

            Assert.IsType<StartScreen>(GameHost.Scenes.currentScene);
            Assert.Equal("en", Glossary.language);
            Assert.Equal("Level", Glossary.Get("level"));
            Assert.Equal(13, Auxiliar.prizesList[30]);
        }
    }
}
