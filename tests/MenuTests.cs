using UnityEngine;
using Xunit;

/// <summary>The main menu and the intro, played through the host's scenes.</summary>
public class MenuTests
{
    [Fact]
    public void MainMenuShowsItsButtonsVersionAndChangingSplash()
    {
        Game.Start();
        foreach (string button in new[] { "LOG IN", "PLAY", "ROBOT", "MEDIA", "BADGES", "OPTIONS" })
            Assert.Equal("Button", Game.Control(button).kind);
        Assert.Equal("VERSION: 1.0.0", Game.Control("VERSION: 1.0.0").text);
        Game.Control("splash1");
        PlayerLoop.Run(6);
        Game.Control("splash2");
    }
}
