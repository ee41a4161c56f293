using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class ScreenTests
{
	[Fact]
	public void GuiMatrixPutsTheLayoutOriginAtThePivot()
	{
		Scene.Build(1);
		Screen.SetResolution(1600, 1200, false);
		Vector3 origin = ScreenManager.GetGuiMatrix(new Vector2(0.5f, 0.76f), 0.5f, 0).MultiplyPoint3x4(Vector3.zero);
		Assert.Equal(800, origin.x, 3);
		Assert.Equal(912, origin.y, 3);
	}
}
