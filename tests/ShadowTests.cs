/*
 * Checks which of a wall's five shadows SetShadow shows for no raised neighbour and for each
 * single raised neighbour, then that ClearShadows hides them all.
 */
using Xunit;

public class ShadowTests {
	//Visibility of the top, right, top corner, other corner and bottom shadows, as 0 and 1
	internal static string Shadows(WallController wall) {
		return "" + wall.topShadowVis + wall.rightShadowVis + wall.cornerShadowAVis + wall.cornerShadowBVis + wall.bottomShadowVis;
	}

	/// <summary>
	/// With no raised neighbour all five show; a raised tile above hides the top and top-corner
	/// shadows, giving 01011.
	/// </summary>
	[Theory]
	[InlineData(false, false, false, false, false, "11111")]
	[InlineData(true, false, false, false, false, "01011")]
	[InlineData(false, true, false, false, false, "11001")]
	[InlineData(false, false, true, false, false, "10100")]
	[InlineData(false, false, false, true, false, "11110")]
	[InlineData(false, false, false, false, true, "11110")]
	public void RaisedNeighboursHideTheShadowsTheyCover(bool up, bool topCorner, bool right, bool bottomCorner, bool bottom, string shown) {
		WallController wall = new WallController();
		wall.SetShadow(up, topCorner, right, bottomCorner, bottom);
		Assert.Equal(shown, Shadows(wall));
		wall.ClearShadows();
		Assert.Equal("00000", Shadows(wall));
	}
}
