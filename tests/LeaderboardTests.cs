/*
 * Tests the leaderboard screen over real HTTP. GameServer is started on a free loopback port, and
 * GAME_SERVER points WWW's posts at it; its log writer records each request it receives.
 * WaitForAnswer gives background requests real time to finish between frames. The second test
 * keeps the closed port GameTest sets, so no answer ever comes.
 */
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using Xunit;

public class LeaderboardTests : GameTest
{
    /// <summary>Frames with real time between them, for answers that come over HTTP.</summary>
    private static void WaitForAnswer(System.Func<bool> condition)
    {
        // At most 500 tries with 10 ms sleeps, so a little over 5 s, since WWW answers come from
        // background tasks, not frames.
        for (int i = 0; i < 500 && !condition(); i++)
        {
            System.Threading.Thread.Sleep(10);
            Engine.Frame();
        }
        Assert.True(condition());
    }

    private static RowElement OwnRow()
    {
        // The player's own row is told by a name colour with blue below 0.5; Single fails unless
        // exactly one row matches.
        return Object.FindObjectsOfType<RowElement>().Single(r => r.NameText.color.b < 0.5f);
    }

    [Fact]
    public void WonScoreShowsInTheOwnHighlightedRowAndEachTabAsksAgain()
    {
        // Port 0 makes the system pick a free port; the listener is stopped so GameServer can bind
        // it.
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        var log = new StringWriter();
        var server = new GameServer(port, log);
        server.Start();
        try
        {
            // Replaces GameTest's closed port, so WWW's rewrite sends every game-server post here.
            System.Environment.SetEnvironmentVariable("GAME_SERVER", "http://127.0.0.1:" + port);
            WinChallenge(0);
            string score = UserManager.LastScore.ToString();
            // The won score must reach the server as a single-mode publish carrying the player id
            // and name.
            WaitForAnswer(() => log.ToString().Contains("publishscore20.php id=" + MultiplayerManager.PlayerId + " name=Player score=" + score + " mode=single"));

            Go("LeaderboardScreen");
            // The spinner shows until the rows arrive.
            Assert.Contains("sprite SpinningLoad", ScreenText());
            WaitForAnswer(() => Object.FindObjectsOfType<RowElement>().Length > 0);
            string board = ScreenText();
            Assert.DoesNotContain("SpinningLoad", board);
            Assert.Contains("text Title: \"Score\"", board);
            Assert.Contains("text ScoreText: \"High score\"", board);
            Assert.Contains("buttons: [Today] [Week] [All time] [Single] [Multi]", board);
            RowElement own = OwnRow();
            Assert.Equal(new[] { "1.", "You", score }, new[] { own.RankText.text, own.NameText.text, own.ScoreText.text });

            // Each tab must send a new getscore20 request with its mode and period, and rows must
            // come back.
            foreach (var tab in new[] { ("Today", "single period=Day"), ("Week", "single period=Week"), ("Multi", "multi period=Week") })
            {
                Assert.True(Engine.Press(tab.Item1));
                WaitForAnswer(() => Object.FindObjectsOfType<RowElement>().Length > 0);
                Assert.Contains("getscore20.php id=" + MultiplayerManager.PlayerId + " mode=" + tab.Item2, log.ToString());
            }
            // No score in multiplayer: the own row is there, skipped.
            own = OwnRow();
            // After the Multi tab the own row is still present, with rank and score shown as
            // dashes.
            Assert.Equal(new[] { "-", "-" }, new[] { own.RankText.text, own.ScoreText.text });
        }
        finally
        {
            // Stopped even when an assertion fails, leaving the port free for later tests.
            server.Stop();
        }
    }

    [Fact]
    public void WithNoServerTheSpinnerStays()
    {
        // With GAME_SERVER on a closed port the request fails, so after about 300 ms no rows exist
        // and the spinner remains.
        Go("LeaderboardScreen");
        for (int i = 0; i < 30; i++)
        {
            System.Threading.Thread.Sleep(10);
            Engine.Frame();
        }
        Assert.Contains("sprite SpinningLoad", ScreenText());
        Assert.Empty(Object.FindObjectsOfType<RowElement>());
    }
}
