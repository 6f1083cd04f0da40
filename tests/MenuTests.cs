/*
 * Checks that the menu opens on the pre-lobby with the lobby hidden, and that losing and regaining
 * focus closes the help panel and returns to the login panel.
 */
using Xunit;

public class MenuTests
{
    [Fact]
    public void TheMenuOpensOnThePreLobbyWithTheLobbyHidden()
    {
        GameHost host = Play.Start();
        Assert.True(Play.Shown("Pre-Lobby/Login Panel/Connect"));
        Assert.True(Play.Shown("Pre-Lobby/Login Panel/Play Offline"));
        Assert.False(Play.Shown("Pre-Lobby/Help Panel"));
        Assert.False(UIControllerLobby.Instance.gameObject.activeSelf);

        host.Do("click Help");
        Assert.True(Play.Shown("Pre-Lobby/Help Panel/Rules"));

        host.Do("focus off");
        host.Do("focus on", 1.5f);
        Assert.False(Play.Shown("Pre-Lobby/Help Panel"));
        Assert.True(Play.Shown("Pre-Lobby/Login Panel/Connect"));
        Assert.False(UIControllerLobby.Instance.gameObject.activeSelf);
    }
}
