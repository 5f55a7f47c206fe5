/*
 * Checks how SaveManager keeps bools in the prefs: it writes them as 1 or 0 and reads back true
 * for any positive int.
 */
using UnityEngine;
using Xunit;

public class SaveManagerTests
{
	[Fact]
	public void boolsAreStoredAsOneOrZeroAndAnyPositiveValueReadsTrue()
	{
		PlayerPrefs.DeleteAll();

		SaveManager.saveValue("flag", true);
		Assert.Equal(1, P31Prefs.getInt("flag"));
		Assert.True(SaveManager.loadValueBool("flag"));

		P31Prefs.setInt("flag", 2);
		Assert.True(SaveManager.loadValueBool("flag"));

		SaveManager.saveValue("flag", false);
		Assert.Equal(0, P31Prefs.getInt("flag"));
		Assert.False(SaveManager.loadValueBool("flag"));
		// A key never saved reads false.
		Assert.False(SaveManager.loadValueBool("missing"));
	}
}
