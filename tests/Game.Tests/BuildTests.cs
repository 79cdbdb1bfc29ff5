/*
 * Checks the shipped level files and the state a level starts in. Each file must load with its
 * number, reach percentage, field and hole path counts and at least one enemy. A started level
 * must wait, paused, behind the start board, with its playable square worked out from fields,
 * holes and hole paths.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class BuildTests {
	[Theory]
	[InlineData(0, 60, 1, 0)]
	[InlineData(1, 55, 1, 0)]
	[InlineData(2, 60, 1, 1)]
	[InlineData(3, 60, 1, 0)]
	[InlineData(4, 55, 2, 0)]
	[InlineData(5, 65, 1, 1)]
	public void EachShippedLevelFileLoads (int number, int reach, int fields, int holes) {
		TheGame.NewInstall();
		LevelMap map = new LevelMap();
		// The number is padded to three digits, so level 5 is read from level005.
		Assert.True(map.Load("level" + number.ToString("000"), null));
		Assert.Equal(number, map.info.number);
		Assert.Equal(reach, map.info.reachPercent);
		Assert.Equal(fields, map.fieldPaths.Count);
		Assert.Equal(holes, map.holePaths.Count);
		Assert.NotEmpty(map.enemies);
	}

	[Fact]
	public void LevelOneStandsBehindTheStartBoardWithItsPlayableArea () {
		TheGame.NewInstall();
		ObjectsManager m = TheGame.Play(1);
		Assert.Equal(ObjectsManager.State.Paused, m.state);
		Assert.True(m.messageBoard.gameObject.activeSelf);
		Assert.Equal(MessageBoardController.BoardType.StartScreen, m.messageBoard.type);
		Assert.Equal(35f, m.fullSquare, 2);
		EnemyController enemy = m.enemies.GetComponentsInChildren<EnemyController>().Single();
		Vector3 at = enemy.transform.position;
		// Fifty frames behind the start board must leave the enemy where it began.
		Host.Frames(50);
		Assert.Equal(at, enemy.transform.position);
	}

	[Fact]
	public void FullSquareIsTheFieldsLessTheHolesAndTheirPaths () {
		TheGame.NewInstall();
		ObjectsManager m = TheGame.Play(2);
		float fields = m.fillers.GetComponentsInChildren<FieldController>().Sum(f => f.Square);
		float holes = m.holes.GetComponentsInChildren<FieldController>().Sum(f => f.Square);
		float paths = m.holePaths.GetComponentsInChildren<PathOfNodes>().Sum(p => p.getSquare());
		// Written as 32.5 less 1 less 0.4, that is 31.1; the next check ties the same value to the
		// summed squares.
		Assert.Equal(32.5f - 1f - 0.4f, m.fullSquare, 2);
		Assert.Equal(fields - holes - paths, m.fullSquare, 3);
	}
}
