using UnityEngine;
using Xunit;

/// <summary>
/// The Z-Bucks balance that ConstantObj keeps through the scenes and between runs.
/// </summary>
public class ZBucksTests : GameTestBase
{
	[Fact]
	public void BalanceStartsAt15IsSavedOnEveryChangeAndRestoredOnTheNextStart()
	{
		Run(5);
		ConstantObj constantObj = GameObject.FindWithTag("ConstantObj").GetComponent<ConstantObj>();
		Assert.Equal(15f, constantObj.GetZBucks());

		constantObj.AddToZBucks(10);
		Assert.Equal(25f, PlayerPrefs.GetFloat("zBucks"));
		constantObj.SpendZBucks(7);
		Assert.Equal(18f, PlayerPrefs.GetFloat("zBucks"));
		Run(0.5f);
		Assert.Equal("18", GameObject.FindWithTag("Z-BucksTotal").GetComponent<SpriteText>().Text);

		// the next start: a fresh engine on the same PlayerPrefs file
		Restart();
		Run(5);
		Assert.Equal(18f, GameObject.FindWithTag("ConstantObj").GetComponent<ConstantObj>().GetZBucks());
		Assert.Equal("18", GameObject.FindWithTag("Z-BucksTotal").GetComponent<SpriteText>().Text);
		Assert.Empty(EngineHost.Errors);
	}
}
