using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class BootTests : TestBase
{
    [Fact]
    public void BootInitialisesTheGameAndOpensTheMenuOnItsMainPanel()
    {
        Open(Scenes.Boot, 600);

        Assert.Equal("Menu", SceneManager.GetActiveScene().name);
        Assert.Equal(GSMenuManager.MenuPanelType.Main, GSMenuManager.instance.GetActivePanel());
        // A first boot starts with full energy.
        Assert.Equal(DWEnergyManager.maxEnergy, DWEnergyManager.energy);
        Assert.Empty(Engine.Exceptions);
    }
}
