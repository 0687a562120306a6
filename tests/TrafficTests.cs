using System.Linq;
using UnityEngine;
using Xunit;

public class TrafficTests : Scene
{
	[Fact]
	public void VehicleSpawnsAreAtLeastASecondApart()
	{
		Open("call modes endless", "wait 3.1");
		int spawned = 0, framesSince = 50;
		for (int frame = 0; frame < 10000; frame++)
		{
			Do("wait 0.02");
			int now = Engine.Objects.Count(o => o.name.StartsWith("Truck"));
			framesSince++;
			if (now > spawned)
			{
				Assert.True(framesSince >= 50, $"a spawn {framesSince} frames after the last");
				(spawned, framesSince) = (now, 0);
			}
		}
		Assert.True(spawned > 30);
	}
}
