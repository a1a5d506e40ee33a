using System.Linq;
using Ads;
using UnityEngine;
using Xunit;

/// <summary>Jobs 1-8 of shared/JOBS.md: start, lobby, select screen, upgrade, showcase, store.</summary>
public class StartAndSelectTests : GameTest
{
    [Fact]
    public void Start_TurnsLoggingOffStartsServicesAndOpensLobby()
    {
        Wait(0.1f);
        Assert.False(Debug.logger.logEnabled);
        Assert.True(Advertising.initialized);
        Assert.Equal("Local Player", GameServices.GameService.player);
        Assert.Equal(new[] { "no_ads", "coin_double" }, Payments.Billing.registeredIds);
        Assert.Equal("02. Lobby", Engine.sceneName);
    }

    [Fact]
    public void Lobby_PlaysLobbyMusicAndStartGoesToSelect()
    {
        Wait(0.1f);
        Assert.Equal("lobby", C_Sound.instance.musicSource.clip.name);
        Press("UI_Lobby.B_START");
        Assert.Equal("03. Select", Engine.sceneName);
    }
}
