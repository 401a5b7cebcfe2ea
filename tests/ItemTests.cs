// Jobs 21 to 31: items dragged onto receivers.
using UnityEngine;
using Xunit;
using Example;

public class ItemTests : GameTest
{
	[Fact]
	public void DraggedItemIsThrownInTheTrashBinAndTheLidCloses()
	{
		var (p, room) = PlayingRoom();
		Transform lid = room.trashBin.binCover;

		Engine.PointerDown(ScreenOf(room.paper));
		Vector2 to = ScreenOf(room.trashBin);
		for (int i = 1; i <= 20; i++)
			Engine.PointerMove(Vector2.Lerp(ScreenOf(room.paper), to, i / 20f));
		Engine.Run(0.5f);
		Assert.True(Quaternion.Angle(lid.localRotation, Quaternion.Euler(room.trashBin.binCoverRotationOpened)) < 1f);

		Engine.PointerUp(to);
		Engine.Run(1.5f);
		Assert.False(room.paper.gameObject.activeSelf);
		Assert.True(Quaternion.Angle(lid.localRotation, Quaternion.identity) < 1f);
		Assert.True(room.ball.gameObject.activeInHierarchy);
		Assert.Empty(errors);
	}
}
