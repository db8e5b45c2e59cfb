/*
 * Plays scripted level sessions in a separate run and checks the lines each show prints.
 * Play.ToLevel brings every run to a freshly loaded Level1. Play.Run returns the echoed
 * transcript, and Play.Shows splits it so that shows[i] is the i-th snapshot. A plain string
 * checked against a line array must match one whole line; a predicate or a string haystack matches
 * more loosely.
 */
using System.IO;
using System.Linq;
using Xunit;

public class LevelTests
{
    [Fact]
    public void ARideBoardsAStandingTaxiAndPaysAtTheDestination()
    {
        // The taxi covers 10 units per second. Three seconds forward reach z 30, and one second
        // back returns it to z 20 beside the client at x -2. Two more seconds forward reach the
        // drop-off at z 40.
        var output = Play.Run(Play.ToLevel + "show\ndrive 0 1\nwait 3\nshow\ndrive 0 -1\nwait 1\ndrive 0 0\nwait 1\nshow\n"
                              + "drive 0 1\nwait 2\ndrive 0 0\nwait 0.5\nshow\n");
        var shows = Play.Shows(output);
        Assert.Contains("ClientCount \"0\"", shows[0]);
        Assert.Contains("ClientMax \" / 2\"", shows[0]);
        Assert.Contains("Money \"$ 50\"", shows[0]);
        // The transcript before the reverse command covers the taxi passing the client at speed,
        // which must start no cinematic.
        Assert.DoesNotContain("Cinematic:", output.Split("> drive 0 -1")[0]);
        Assert.Contains("Client1.1 at (-2.0, 0.0, 20.0) yaw 0.0", shows[1]);

        Assert.Contains("Cinematic: Left", output);
        Assert.DoesNotContain(shows[2], l => l.StartsWith("Client1.1"));
        Assert.Contains("Arrow at (0.0, 0.2, 20.0) yaw 5.7", shows[2]);

        Assert.Contains("Cinematic: RightGetOut", output);
        // The delivered fare raises the money from 50 to 60.
        Assert.Contains("Money \"$ 60\"", shows[3]);
        Assert.Contains(shows[3], l => l.StartsWith("CoinBurst"));
        Assert.Contains("ClientCount \"1\"", shows[3]);
    }

    [Fact]
    public void LevelOneLoadsWithTheSelectedCar()
    {
        var shows = Play.Shows(Play.Run(Play.ToShowroom + "click Next\nclick Buy\nclick Accept\nclick Close\nwait 8\nclick Level1\nwait 10\nshow\nwait 12\nshow\n"));
        // Loading is half done after 10 seconds and finished by 22, and the level uses the Green
        // car bought just before.
        Assert.Contains("LoadingBar fill 0.5", shows[0]);
        Assert.Contains("Taxi material Green at (0.0, 0.0, 0.0) yaw 0.0", shows[1]);
        Assert.DoesNotContain("LoadingPanel", shows[1]);
    }

    [Fact]
    public void AFinishedStageCanBeRetriedOrLeftForTheNext()
    {
        // Each Stop20 takes the taxi 20 units further, so four of them stop at z 20, 40, 60 and 80
        // and carry two clients, which is the first stage's quota.
        var stage = string.Concat(Enumerable.Repeat(Play.Stop20, 4));
        var folder = Play.NewFolder();
        // The shared folder lets the saved stage be read from disk after the run.
        var shows = Play.Shows(Play.Run(Play.ToLevel + stage + "show\nclick Retry\nwait 22\nshow\n" + stage + "click Next\nwait 22\nshow\n", folder));
        Assert.Contains("CompletePanel", shows[0]);
        Assert.Contains("ClientCount \"2\"", shows[0]);
        Assert.DoesNotContain("CompletePanel", shows[1]);
        Assert.Contains("ClientCount \"0\"", shows[1]);
        Assert.Contains("ClientMax \" / 2\"", shows[1]);
        Assert.Contains("ClientMax \" / 3\"", shows[2]);
        Assert.Contains("stage=1", File.ReadAllLines(Path.Combine(folder, "PlayerPrefs.txt")));
    }

    [Fact]
    public void RunningOutOfTimeEndsTheGameUnlessADeliveryAddsTime()
    {
        // After 120 seconds the time is up, and the throttle then no longer moves the taxi. A
        // retry restarts the clock, and Exit after a second timeout leads to the showroom rather
        // than the splash.
        var shows = Play.Shows(Play.Run(Play.ToLevel + "wait 119\nshow\nwait 1.1\ndrive 0 1\nwait 1\nshow\ndrive 0 0\nclick Retry\nwait 22\nshow\n"
                                        + "wait 120.1\nclick Exit\nwait 0.1\nshow\n"));
        Assert.DoesNotContain("GameOverPanel", shows[0]);
        Assert.Contains("GameOverPanel", shows[1]);
        Assert.Contains("Taxi material Yellow at (0.0, 0.0, 0.0) yaw 0.0", shows[1]);
        Assert.DoesNotContain("GameOverPanel", shows[2]);
        Assert.Contains("ClientCount \"0\"", shows[2]);
        Assert.Contains("CarPanel", shows[3]);
        Assert.DoesNotContain("PublisherPanel", shows[3]);

        // One pickup and one drop-off take 6 seconds, so the level has run 123 seconds. No game
        // over means the delivery added time.
        var bonus = Play.Shows(Play.Run(Play.ToLevel + Play.Stop20 + Play.Stop20 + "wait 117\nshow\n"));
        Assert.Contains("ClientCount \"1\"", bonus[0]);
        Assert.DoesNotContain("GameOverPanel", bonus[0]);
    }

    [Fact]
    public void CameraCyclesAndPauseHoldsTheClockAndTheTaxi()
    {
        var shows = Play.Shows(Play.Run(Play.ToLevel + "show\nclick Camera\nshow\nclick Camera\nclick Camera\nshow\n"
                                        + "click Pause\ndrive 0 1\nwait 121\nshow\nclick Resume\nwait 1\nshow\n"));
        // Three camera presses bring back the first view, so the cycle holds three views.
        Assert.Contains("MainCamera at (0.0, 3.0, -6.0) yaw 0.0", shows[0]);
        Assert.Contains("MainCamera at (0.0, 12.0, -2.0) yaw 0.0", shows[1]);
        Assert.Contains("MainCamera at (0.0, 3.0, -6.0) yaw 0.0", shows[2]);
        // While paused, 121 seconds with the throttle held move neither the taxi nor the first
        // pedestrian and don't end the game. One second after resuming, the taxi is at z 10.
        Assert.Contains("Taxi material Yellow at (0.0, 0.0, 0.0) yaw 0.0", shows[3]);
        Assert.DoesNotContain("GameOverPanel", shows[3]);
        Assert.Equal(shows[0].First(l => l.StartsWith("Pedestrian")), shows[3].First(l => l.StartsWith("Pedestrian")));
        Assert.NotEqual(shows[3].First(l => l.StartsWith("Pedestrian")), shows[4].First(l => l.StartsWith("Pedestrian")));
        Assert.Contains("Taxi material Yellow at (0.0, 0.0, 10.0) yaw 0.0", shows[4]);
    }
}
