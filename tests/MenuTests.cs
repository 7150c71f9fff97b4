using Xunit;

namespace Tests
{
    public class MenuTests
    {
        [Fact]
        public void SplashScreenPlaysItsSoundsAndMovesOnToTheMainMenuWhenClicked()
        {
            using var game = new GameRun();
            var shows = GameRun.Shows(game.Run("show", "wait 3", "show", "click SplashButton", "wait 3.2", "show"));
            Assert.Contains("sound SplashCanvas/Splashscreen: SplashscreenBackground", shows[0]);
            Assert.Contains(": MagicOrbs", shows[1]);
            Assert.StartsWith("scene: MainMenu", shows[2]);
        }
    }
}
