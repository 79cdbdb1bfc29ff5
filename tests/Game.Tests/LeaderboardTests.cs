/*
 * Drives the top-players screen against a local leaderboard server. It covers registration and
 * score submission on a first visit, the cached board when the server is down, and error replies
 * fed straight into the connector. It also covers renaming, including to a name another install
 * already holds.
 */
using System;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using Xunit;

// Each test on a new install, against a leaderboard server of its own on a free port.
public class LeaderboardTests : IDisposable {
	readonly Leaderboard.Server server;

	public LeaderboardTests () {
		// Binding port 0 lets the system pick a free port; the listener is stopped at once so the
		// server can take that port.
		TcpListener free = new TcpListener(IPAddress.Loopback, 0);
		free.Start();
		int port = ((IPEndPoint)free.LocalEndpoint).Port;
		free.Stop();
		server = new Leaderboard.Server(port);
		Program.leaderboardUrl = "http://127.0.0.1:" + port;
		TheGame.NewInstall();
	}

	public void Dispose () {
		server.Stop();
	}

	/// <summary>
	/// A new RemoteData is loaded on each call, so the asserts read the stored state.
	/// </summary>
	static RemoteData Saved () {
		RemoteData data = new RemoteData();
		data.load();
		return data;
	}

	[Fact]
	public void FirstVisitRegistersSubmitsTheTotalAndShowsMyRankAndTheBoard () {
		// Highscores of 1200 and 34 total 1234, which the board shows with a group separator as
		// 1,234.
		DataHolder.getInstance().updateHighscore(1, 1200);
		DataHolder.getInstance().updateHighscore(3, 34);
		RemoteController rc = Program.OpenTop();
		Assert.Equal("ProcessTopScore", rc.currentProcessor.Method.Name);
		Assert.Equal("Player 1", rc.myScore.name1.text);
		Assert.Equal("Rate: 1 of 1", rc.myScore.rank.text);
		Assert.Equal("[ ? |AND]", rc.myScore.CountryPlaform.text);
		Assert.Equal("1,234", rc.myScore.score.text);
		ScoreLineController line = rc.board.lineControllers[0];
		Assert.Equal(new[] { "1", "Player 1", "1,234" }, new[] { line.tm_rank.text, line.tm_name.text, line.tm_score.text });
		// Only one player is registered, so the second line stays blank.
		Assert.Equal("", rc.board.lineControllers[1].tm_name.text);
		Assert.True(Saved().registered && Saved().data_received);
	}

	[Fact]
	public void SecondVisitStartsAtTheScoreSubmissionAndShowsTheCachedBoardWhenTheServerIsDown () {
		Program.OpenTop();
		server.Stop();
		// Setup on the same data folder starts the program again over the saved install, so this
		// is a second visit made while the server is stopped.
		Program.Setup(Host.DataFolder);
		RemoteController rc = Program.OpenTop();
		Assert.Equal("ProcessScoreSubmission", rc.currentProcessor.Method.Name);
		Assert.Equal("OOPS, AN ERROR APPEARED", rc.tempMessage.mainText.text);
		Assert.Contains("refused", rc.tempMessage.secondaryText.text);
		Assert.False(rc.boardGO.activeSelf);
		Program.Press("showBoard");
		Assert.True(rc.boardGO.activeSelf);
		Assert.Equal("Player 1", rc.board.lineControllers[0].tm_name.text);
	}

	// A reply is taken once: the error shows and the flag is cleared.
	[Theory]
	[InlineData("ERROR", "SERVER ERROR.")]
	[InlineData("1 x 0  3 AND 8 Player 1", "EXCEPTION IN GAME.")]
	public void ABareErrorOrAMalformedUserInfoShowsAnError (string reply, string shown) {
		RemoteController rc = Program.OpenTop();
		// The processor and a finished reply are set by hand, so one frame handles the reply
		// without any request being sent.
		rc.currentProcessor = rc.ProcessUserInfo;
		rc.connector.responseStr = reply;
		rc.connector.requestComplete = true;
		Host.Frame();
		Assert.Equal("OOPS, AN ERROR APPEARED", rc.tempMessage.mainText.text);
		Assert.Equal(shown, rc.tempMessage.secondaryText.text);
		Assert.False(rc.connector.requestComplete);
	}

	[Fact]
	public void RenameIsSavedAndTheBoardShowsTheNewName () {
		Program.OpenTop();
		Program.RenameTo("Ace of cuts");
		Assert.Equal("TopPlayers", Application.loadedLevelName);
		RemoteController rc = Program.OpenTop();
		Assert.Equal("Ace of cuts", rc.myScore.name1.text);
		Assert.Equal("Ace of cuts", rc.board.lineControllers[0].tm_name.text);
		Assert.Equal("Ace of cuts", Saved().myInfo.name);
	}

	[Fact]
	public void TheServersErrorReachesTheMessageAndATakenNameIsKept () {
		Program.OpenTop();
		// A second new install ends up as Player 2, so renaming it to Player 1 hits a name the
		// server already holds.
		TheGame.NewInstall();
		Program.OpenTop();
		RemoteInfoEditor ed = Program.RenameTo("Player 1");
		Assert.Equal("EditRemoteInfo", Application.loadedLevelName);
		Assert.Equal("OOPS, AN ERROR APPEARED", ed.tempMsg.mainText.text);
		Assert.Equal("NAME Player 1 IS TAKEN", ed.tempMsg.secondaryText.text);
		Assert.Equal("Player 2", Saved().myInfo.name);
	}
}
