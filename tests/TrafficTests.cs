/*
 * Runs endless mode through Scene's commands and checks traffic from the engine's objects: cars in
 * the four lanes near the bike, and truck spawns timed frame by frame.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class TrafficTests : Scene
{
	[Fact]
	public void CarsFillTheLanesAheadAndGoWhenLeftBehind()
	{
		Open("call modes endless", "wait 3.1", "call Accelerate", "wait 20");
		float z = Find("Bike").transform.position.z;
		var cars = Engine.Objects.Where(o => o.name.StartsWith("Car")).Select(o => o.transform.position).ToList();
		Assert.All(cars, car => Assert.Contains(car.x, new[] { -8, -2.5f, 2.5f, 8 }));
		Assert.All(cars, car => Assert.InRange(car.z, z - 103, z + 140));
		// At least one car must sit more than 95 ahead of the bike, so the lanes ahead are being
		// filled.
		Assert.Contains(cars, car => car.z > z + 95);
	}

	[Fact]
	public void VehiclesSpawnARandomOneAtLeastASecondApart()
	{
		Open("call modes endless", "wait 3.1");
		var names = new HashSet<string>();
		// Starting at 50 lets the first truck pass the gap check, and 50 frames of 0.02 seconds
		// make one second.
		int spawned = 0, framesSince = 50;
		for (int frame = 0; frame < 10000; frame++)
		{
			Do("wait 0.02");
			var trucks = Engine.Objects.Where(o => o.name.StartsWith("Truck")).ToList();
			framesSince++;
			if (trucks.Count > spawned)
			{
				Assert.True(framesSince >= 50, $"a spawn {framesSince} frames after the last");
				(spawned, framesSince) = (trucks.Count, 0);
				names.Add(trucks.Last().name);
			}
		}
		Assert.True(spawned > 30);
		Assert.Equal(3, names.Count);
	}
}
