using UnityEngine;
using Xunit;

public class ShopTests
{
	/// <summary>
	/// After the first round the shop opens with its tutorial title, then the weapons.
	/// </summary>
	static void toShop(int _coins)
	{
		GameRun.toMenu(_coins);
		GameRun.tap("T2DDiscButton");
		EngineLoop.run(1.5f);
		Assert.Equal(LantalinState.Shop, Lantalin.instance.state);
		Assert.Contains("text \"USE COINS\\nTO UPGRADE\"", GameRun.screen());
		EngineLoop.run(3f);
	}

	[Fact]
	public void aWeaponIsBoughtWithCoinsThenSelectedAndTheRoundStartsWithIt()
	{
		toShop(600);
		GameRun.tap("UiFireAxe");
		EngineLoop.run(1f);
		Assert.Equal(600, SaveManager.loadValueInt("Coins"));
		Assert.False(SaveManager.loadValueBool("FireAxe"));

		Program.drag(271, 384, 271, 600);
		EngineLoop.run(1f);
		Assert.False(SaveManager.loadValueBool("GolfClub"));

		GameRun.tap("UiGolfClub");
		EngineLoop.run(1f);
		Assert.Equal(100, SaveManager.loadValueInt("Coins"));
		Assert.True(SaveManager.loadValueBool("GolfClub"));
		Assert.Equal(1, SaveManager.loadValueInt("WeaponLevels"));
		Assert.Equal("GolfClub", SaveManager.loadValueString("WeaponName"));
		Assert.Contains("text \"100\"", GameRun.screen());

		GameRun.tap("T2DStateButton");
		EngineLoop.run(2f);
		Assert.Equal(LantalinState.Game, Lantalin.instance.state);
		Assert.NotNull(GameObject.Find("GolfClub(Clone)"));
		GameRun.noExceptions();
	}

	[Fact]
	public void aChosenWeaponStaysSelectedWhenTheWeaponsTabIsOpenedAgain()
	{
		toShop(600);
		GameRun.tap("UiGolfClub");
		EngineLoop.run(1f);
		GameRun.tap(459, 171);
		EngineLoop.run(1f);
		GameRun.tap(203, 171);
		EngineLoop.run(1f);
		Assert.Equal("GolfClub", SaveManager.loadValueString("WeaponName"));

		GameRun.tap("T2DStateButton");
		EngineLoop.run(2f);
		Assert.NotNull(GameObject.Find("GolfClub(Clone)"));
		GameRun.noExceptions();
	}

	[Fact]
	public void anUpgradeRaisesItsSavedLevelAndCostsItsPrice()
	{
		toShop(300);
		GameRun.tap(459, 171);
		EngineLoop.run(1f);
		GameRun.tap("UiCoffee");
		EngineLoop.run(1f);
		Assert.Equal(1, SaveManager.loadValueInt("UiCoffee"));
		Assert.Equal(50, SaveManager.loadValueInt("Coins"));
		Assert.Contains("text \"LEVEL 2/4\"", GameRun.screen());

		GameRun.tap("UiCoffee");
		EngineLoop.run(1f);
		Assert.Equal(1, SaveManager.loadValueInt("UiCoffee"));
		Assert.Equal(50, SaveManager.loadValueInt("Coins"));
		GameRun.noExceptions();
	}

	[Fact]
	public void theCoinStoreSellsNothingUnpaidAndCreditsAPaidPack()
	{
		toShop(0);
		GameRun.tap(916, 591);
		EngineLoop.run(2f);
		Assert.Contains("CoinPlatform1", GameRun.screen());

		GameRun.tap("CoinPlatform1");
		EngineLoop.run(1f);
		Assert.Equal(0, SaveManager.loadValueInt("Coins"));

		GoogleIAB.approveNextPurchase("iap001");
		string printed = GameRun.output(delegate
		{
			GameRun.tap("CoinPlatform1");
			EngineLoop.run(1f);
		});
		Assert.Equal(2000, SaveManager.loadValueInt("Coins"));
		Assert.Contains("GameAnalytics business event: Monetization: Bought coinpack 1 199 USD", printed);
		GameRun.noExceptions();
	}

	[Fact]
	public void theShopIsLeftForTheMenuRightAfterTheCoinStoreOpenedFromTheUpgradesTabCloses()
	{
		toShop(0);
		GameRun.tap(459, 171);
		EngineLoop.run(1f);
		GameRun.tap(916, 591);
		EngineLoop.run(2f);
		GameRun.tap(47, 320);
		EngineLoop.run(0.1f);
		GameRun.tap(47, 320);
		EngineLoop.run(3f);
		Assert.Equal(LantalinState.Menu, Lantalin.instance.state);
		GameRun.noExceptions();
	}
}
