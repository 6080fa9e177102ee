/*
 * Walks a new game's first screens: starting cash in millions, the tutorial over its backdrop, and
 * the start screen that appears after 52 frames with a spinning element. Closing both leaves
 * nothing to click, and a locked stand's Buy button does not respond.
 */
using Xunit;

public class StartTests
{
    [Fact]
    public void NewGameShowsCashTutorialAndStartScreen()
    {
        Play.New();
        Assert.Equal("$9,363.63", Play.Text("Canvas/Dinero"));
        Assert.Equal("Million", Play.Text("Canvas/Notacion"));
        Assert.NotNull(Play.Find("Canvas/Tutorial"));
        Assert.NotNull(Play.Find("Canvas/Fondo"));
        Assert.Null(Play.Find("Canvas/Start"));

        Play.Wait(52);
        var spinner = Play.Find("Canvas/Start/Dummie").transform;
        float angle = spinner.localRotation.eulerAngles.z;
        Play.Wait(5);
        Assert.NotEqual(angle, spinner.localRotation.eulerAngles.z);

        Play.Click("Canvas/Tutorial/Close");
        Assert.Null(Play.Find("Canvas/Tutorial"));
        Assert.Null(Play.Find("Canvas/Fondo"));
        Play.Click("Canvas/Start/Close");
        Assert.Null(Play.Find("Canvas/Start"));
        Assert.False(Host.Click("Canvas/Start/Close"));
        Assert.False(Host.Click("Canvas/Stands/Taxi/Total/Buy"));
    }
}
