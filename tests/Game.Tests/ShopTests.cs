/*
 * Drives the game through its shop with simulated taps and drags, then checks saved values, screen
 * text and scene objects. Most tests start from the helper that seeds a coin count, opens the menu
 * and taps through to the shop. Each input is followed by EngineLoop.run, so tweens and handlers
 * finish before saved state is read. The last test instead builds a gear row by hand while its
 * objects are inactive, and reads its private fields through reflection.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class ShopTests
{
	/// <summary>
	/// After the first round the shop opens with its tutorial title, then the weapons.
	/// </summary>
	static void toShop(int _coins)
	{
		// The coins given here are the balance later read back from the Coins save key; with 600,
		// buying the golf club leaves 100.
		GameRun.toMenu(_coins);
		GameRun.tap("T2DDiscButton");
		// Waits 1.5 s so the move into the shop has finished before its state is checked.
		EngineLoop.run(1.5f);
		Assert.Equal(LantalinState.Shop, Lantalin.instance.state);
		// The escaped quotes and \n match the text line as the screen dump prints it, line break
		// included.
		Assert.Contains("text \"USE COINS\\nTO UPGRADE\"", GameRun.screen());
		// Three more seconds pass before the caller's first input.
		EngineLoop.run(3f);
	}

	[Fact]
	public void aWeaponIsBoughtWithCoinsThenSelectedAndTheRoundStartsWithIt()
	{
		toShop(600);
		// Tapping FireAxe with 600 coins buys nothing: the balance stays 600 and FireAxe stays
		// unowned.
		GameRun.tap("UiFireAxe");
		EngineLoop.run(1f);
		Assert.Equal(600, SaveManager.loadValueInt("Coins"));
		Assert.False(SaveManager.loadValueBool("FireAxe"));

		// This is a vertical drag at one x, and the check after it shows that the drag alone
		// bought nothing.
		Program.drag(271, 384, 271, 600);
		EngineLoop.run(1f);
		Assert.False(SaveManager.loadValueBool("GolfClub"));

		GameRun.tap("UiGolfClub");
		EngineLoop.run(1f);
		// The golf club takes 600 down to 100, a price of 500. It is also saved as the selected
		// weapon, with WeaponLevels 1.
		Assert.Equal(100, SaveManager.loadValueInt("Coins"));
		Assert.True(SaveManager.loadValueBool("GolfClub"));
		Assert.Equal(1, SaveManager.loadValueInt("WeaponLevels"));
		Assert.Equal("GolfClub", SaveManager.loadValueString("WeaponName"));
		Assert.Contains("text \"100\"", GameRun.screen());

		GameRun.tap("T2DStateButton");
		EngineLoop.run(2f);
		Assert.Equal(LantalinState.Game, Lantalin.instance.state);
		// Starting the round must spawn a copy of the selected weapon, found by Unity's (Clone)
		// name suffix.
		Assert.NotNull(GameObject.Find("GolfClub(Clone)"));
		GameRun.noExceptions();
	}

	[Fact]
	public void aChosenWeaponStaysSelectedWhenTheWeaponsTabIsOpenedAgain()
	{
		toShop(600);
		GameRun.tap("UiGolfClub");
		EngineLoop.run(1f);
		// Two taps at different points come before the check, and the saved WeaponName must
		// survive them unchanged.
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
		// With 300 coins, one coffee upgrade costs 250 and leaves 50. The saved value 1 is shown
		// as LEVEL 2/4.
		GameRun.tap("UiCoffee");
		EngineLoop.run(1f);
		Assert.Equal(1, SaveManager.loadValueInt("UiCoffee"));
		Assert.Equal(50, SaveManager.loadValueInt("Coins"));
		Assert.Contains("text \"LEVEL 2/4\"", GameRun.screen());

		// A second tap with only 50 left is refused, so the level and the balance stay where they
		// were.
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

		// Without an approved purchase the pack credits nothing, and the balance stays 0.
		GameRun.tap("CoinPlatform1");
		EngineLoop.run(1f);
		Assert.Equal(0, SaveManager.loadValueInt("Coins"));

		// Once the next purchase is approved, the tap succeeds. output captures what is printed
		// during it, so the analytics line can be checked.
		GoogleIAB.approveNextPurchase("iap001");
		string printed = GameRun.output(delegate
		{
			GameRun.tap("CoinPlatform1");
			EngineLoop.run(1f);
		});
		// The paid pack raises the balance from 0 to 2000.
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
		// Two taps at one point, 0.1 s apart, must together end in the menu state within 3 s.
		GameRun.tap(47, 320);
		EngineLoop.run(0.1f);
		GameRun.tap(47, 320);
		EngineLoop.run(3f);
		Assert.Equal(LantalinState.Menu, Lantalin.instance.state);
		GameRun.noExceptions();
	}

	[Fact]
	public void aGearRowShownAgainKeepsOnlyTheLastPressedButtonSelected()
	{
		GameRun.toMenu();
		// RowLevel 1 is the starting value that the row reads through myDatakey; pressing the
		// second button moves it to 2.
		SaveManager.saveValue("RowLevel", 1);
		GameObject row = new GameObject("Row");
		GameObject weapons = new GameObject("Weapons");
		// Both objects stay inactive while components are added and private fields are set. Unity
		// runs Awake and OnEnable only on activation, so items and myDatakey are in place by then.
		row.SetActive(false);
		weapons.SetActive(false);
		GearShopRow gearRow = row.AddComponent<GearShopRow>();
		GearShopWeapon[] items = { weapons.AddComponent<GearShopWeapon>(), weapons.AddComponent<GearShopWeapon>() };
		items[0].itemName = "Bat";
		items[1].itemName = "GolfClub";
		field("items").SetValue(gearRow, items);
		field("myDatakey").SetValue(gearRow, "RowLevel");
		row.SetActive(true);
		gearRow.show();
		EngineLoop.run(1f);

		// Takes the last gear button line of the screen dump and reads its fourth and fifth
		// space-separated fields as the tap position.
		string[] second = GameRun.screen().Split('\n').Last(l => l.StartsWith("button T2DGearButton")).Split(' ');
		GameRun.tap(float.Parse(second[3]), float.Parse(second[4]));
		EngineLoop.run(1f);
		// After hiding and showing again, the pressed second button must keep scale 1.2 while the
		// first is back at one.
		gearRow.hide();
		gearRow.show();
		T2DGearButton[] buttons = (T2DGearButton[])field("buttons").GetValue(gearRow);
		FieldInfo scale = typeof(T2DButton).GetField("lastSetScale", BindingFlags.NonPublic | BindingFlags.Instance);
		Assert.Equal(2, SaveManager.loadValueInt("RowLevel"));
		Assert.Equal(Vector3.one, scale.GetValue(buttons[0]));
		Assert.Equal(new Vector3(1.2f, 1.2f, 1.2f), scale.GetValue(buttons[1]));
		GameRun.noExceptions();
	}

	/// <summary>
	/// Returns a private instance field of GearShopRow by name, used both to set up the row and to
	/// read its buttons.
	/// </summary>
	static FieldInfo field(string _name)
	{
		return typeof(GearShopRow).GetField(_name, BindingFlags.NonPublic | BindingFlags.Instance);
	}
}
