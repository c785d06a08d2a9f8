using UnityEngine;
using Xunit;

public class SceneryTests : EngineTest
{
	[Fact]
	public void RotatorTurnsItsObjectEachFrame()
	{
		Rotator r = Make<Rotator>("Wheel", x => { x.speed = 10f; x.rotation = Vector3.up; });
		PlayerLoop.Step(50);
		Assert.InRange(r.transform.eulerAngles.y, 9f, 11f);
	}
}
