/*
 * Checks the menu flow from the splash through the showroom to level select. Each test runs
 * scripted sessions and reads the lines each show prints. A run starts from defaults in a fresh
 * folder unless a folder is passed in, so coins, owned cars and the saved stage carry over only
 * between runs that share a folder.
 */
using System.IO;
using Xunit;

public class MenuTests
{
    [Fact]
    public void StartShowsTheMainMenuPastTheSplash()
    {
        // The splash is still up at start and gives way to the main menu within 16 seconds.
        var shows = Play.Shows(Play.Run("show\nwait 16\nshow\n"));
        Assert.Contains("PublisherPanel", shows[0]);
        Assert.DoesNotContain("MenuPanel", shows[0]);
        Assert.DoesNotContain("PublisherPanel", shows[1]);
        Assert.Contains("MenuPanel", shows[1]);
        Assert.Contains("Start", shows[1]);
    }

    [Fact]
    public void StartOpensTheShowroomAndQuitEndsTheProgram()
    {
        var output = Play.Run(Play.ToShowroom + "show\nkey Escape\nwait 6\nclick Quit\nshow\n");
        var shows = Play.Shows(output);
        Assert.Contains("CarPanel", shows[0]);
        Assert.Contains(shows[0], l => l.StartsWith("Car1 material Yellow"));
        // Quit ends the run, so the echo of that command closes the output and the show after it
        // prints nothing.
        Assert.EndsWith("> click Quit\n", output);
    }

    [Fact]
    public void EscapeGoesBackOnlyOnceThePanelHasSlidIn()
    {
        // The first Escape arrives while the car panel is still sliding in, so it is ignored.
        var shows = Play.Shows(Play.Run("wait 16\nclick Start\nkey Escape\nshow\nwait 3\nkey Escape\nshow\n"));
        Assert.Contains("CarPanel", shows[0]);
        Assert.DoesNotContain("CarPanel", shows[1]);
        Assert.Contains("MenuPanel", shows[1]);
    }

    [Fact]
    public void NextAndPreviousShowBuyOnlyForCarsNotOwned()
    {
        // From Car1, Next gives Car2 and two Previous presses wrap past Car1 to Car3, the last
        // car.
        var shows = Play.Shows(Play.Run(Play.ToShowroom + "click Next\nshow\nclick Previous\nshow\nclick Previous\nshow\n"));
        Assert.Contains(shows[0], l => l.StartsWith("Car2 material Green"));
        Assert.Contains("Price \"30\"", shows[0]);
        Assert.Contains(shows[1], l => l.StartsWith("Car1 material Yellow"));
        Assert.DoesNotContain("Buy", shows[1]);
        Assert.Contains(shows[2], l => l.StartsWith("Car3 material Black"));
        Assert.Contains("Price \"200\"", shows[2]);
    }

    [Fact]
    public void BoughtCarIsKeptAndTooLittleMoneyOpensThePopup()
    {
        var folder = Play.NewFolder();
        // Buying Car2 for 30 leaves 20 of the starting 50 coins and removes the Buy line.
        var bought = Play.Shows(Play.Run(Play.ToShowroom + "click Next\nclick Buy\nshow\n", folder));
        Assert.Contains("Coins \"$ 20\"", bought[0]);
        Assert.DoesNotContain("Buy", bought[0]);

        // A second run in the same folder finds Car2 still owned. Car3 at 200 exceeds the 20 coins
        // and opens the popup; the first Back closes the popup and the second leaves the showroom.
        var output = Play.Run(Play.ToShowroom + "show\nclick Next\nclick Buy\nshow\nclick Back\nshow\nclick Back\nwait 0.1\nshow\n", folder);
        var shows = Play.Shows(output);
        Assert.Contains(shows[0], l => l.StartsWith("Car2 material Green"));
        Assert.DoesNotContain("Buy", shows[0]);
        Assert.Contains("PopupNoMoney", shows[1]);
        Assert.Contains("Ad: no rewarded ad shown, no reward", output);
        Assert.DoesNotContain("PopupNoMoney", shows[2]);
        Assert.Contains("CarPanel", shows[2]);
        Assert.Contains("MenuPanel", shows[3]);
    }

    [Fact]
    public void AcceptAsksForARatingOnceThenOpensLevelSelect()
    {
        // Accept does nothing on Car2, which isn't owned. On the owned Car1 it opens the rating
        // panel, and Rate then leads on to level select.
        var output = Play.Run(Play.ToShowroom + "click Next\nclick Accept\nshow\nclick Previous\nclick Accept\nshow\nclick Rate\nwait 0.3\nshow\n");
        var shows = Play.Shows(output);
        Assert.DoesNotContain("RatePanel", shows[0]);
        Assert.Contains("RatePanel", shows[1]);
        Assert.Contains("Open URL: https://play.google.com/store/apps/details?id=com.company.taxi", output);
        Assert.Contains("LevelPanel", shows[2]);
        Assert.DoesNotContain("CarPanel", shows[2]);
    }

    [Fact]
    public void LevelSelectUnlocksUpToTheSavedStage()
    {
        var folder = Play.NewFolder();
        // A saved stage of 2 unlocks levels up to Level3. Level4 stays locked and refuses the
        // press.
        File.WriteAllText(Path.Combine(folder, "PlayerPrefs.txt"), "stage=2\n");
        var output = Play.Run(Play.ToShowroom + "click Accept\nclick Close\nwait 8\nshow\nclick Level4\nclick Back\nwait 3\nshow\n", folder);
        var shows = Play.Shows(output);
        Assert.Contains("Level3", shows[0]);
        Assert.Contains("Level4 locked", shows[0]);
        Assert.Contains("Level4 can't be pressed", output);
        Assert.Contains("CarPanel", shows[1]);
    }
}
