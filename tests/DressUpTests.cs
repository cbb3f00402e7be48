/*
 * Exercises the dress-up scene: DollClothChanger item changes with their sparkles and flights, and
 * BottomToolSelection's tabs. Slots reads the sprite name of nine doll images, Shown reads whether
 * dress, top and jeans are visible, and Sparkles checks a slot's first child. Item changes run as
 * commands followed by frames, so the flying item has landed before sprites are checked.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class DressUpTests : GameTest
{
	private static DollClothChanger Doll => Host.Find<DollClothChanger>();

	/// <summary>
	/// A slot with no sprite yields null, as the untouched earring does in the saved outfit.
	/// </summary>
	private static string[] Slots() =>
		new[] { Doll.Dress, Doll.Top, Doll.Jeans, Doll.Hair, Doll.Shoes, Doll.NeckLess, Doll.Earring, Doll.Mic, Doll.Guitar }.Select(i => i.sprite?.name).ToArray();

	/// <summary>
	/// A slot sparkles only when its first child is active and that child's particle system is
	/// playing.
	/// </summary>
	private static bool Sparkles(Image slot) => slot.transform.GetChild(0).gameObject.activeSelf && slot.transform.GetChild(0).GetComponent<ParticleSystem>().isPlaying;

	private static bool[] Shown() => new[] { Doll.Dress, Doll.Top, Doll.Jeans }.Select(i => i.gameObject.activeSelf).ToArray();

	[Fact]
	public void TheFirstVisitResetsTheOutfitAndFreesTaps()
	{
		// Both values set before the build are replaced on the first visit by the default outfit,
		// with necklace and earring at -1.
		PlayerManagment.IsItemChange = true;
		PlayerManagment.hairIndx = 2;
		Host.Build();
		Assert.Equal(new[] { 0, 6, 0, 5, 1, -1, -1, 3, 0 }, new[] { PlayerManagment.dressIndx, PlayerManagment.topIndx, PlayerManagment.jeansIndx, PlayerManagment.hairIndx, PlayerManagment.shoesIndx, PlayerManagment.necklessIndx, PlayerManagment.earringIndx, PlayerManagment.micIndx, PlayerManagment.guitarIndx });
		Assert.Equal(new[] { false, true, true }, Shown());
		// A hair change is accepted right after the reset, so the IsItemChange set earlier blocks
		// nothing.
		Run("DollClothChanger.HairChange 2", "frames 20");
		Assert.Equal("hair2", Doll.Hair.sprite.name);
	}

	[Fact]
	public void ASavedOutfitIsRestored()
	{
		Host.Build();
		Run("DollClothChanger.DressChange 2", "frames 20", "DollClothChanger.HairChange 4", "frames 20", "DollClothChanger.NeckLessChange 5", "frames 20");
		// Leaving for ReadyScene and coming back must restore every slot and reopen tab 3.
		Run("BottomToolSelection.ToolSelection 3", "scene ReadyScene", "scene DressUpScene", "frames 2");
		Assert.Equal(new[] { "dress2", "top6", "jeans0", "hair4", "shoes1", "neckless5", null, "mic3", "guitar0" }, Slots());
		Assert.Equal(new[] { true, false, false }, Shown());
		Assert.True(Host.Find<BottomToolSelection>().InventoryPanelSelection[3].activeSelf);
	}

	[Fact]
	public void ADressReplacesTopAndJeansAndBack()
	{
		Host.Build();
		Run("DollClothChanger.DressChange 3", "frames 20");
		Assert.Equal("dress3", Doll.Dress.sprite.name);
		Assert.Equal(new[] { true, false, false }, Shown());
		Assert.True(Sparkles(Doll.Dress));
		// After landing, the dress basement is back to one child.
		Assert.Equal(1, Doll.DressBasement.transform.childCount);
		Assert.Equal(new[] { "sound played: sparkle" }, Printed);
		Run("DollClothChanger.JeansChange 2", "frames 20");
		Assert.Equal(new[] { false, true, true }, Shown());
		Assert.True(Sparkles(Doll.Jeans));
		Run("DollClothChanger.DressChange 3", "frames 20");
		Assert.Equal(new[] { true, false, false }, Shown());
	}

	[Fact]
	public void JeansFlyToTheJeansSlot()
	{
		Host.Build();
		Run("DollClothChanger.JeansChange 5");
		Transform basement = Doll.JeansBasement.transform;
		Vector3 last = Vector3.zero;
		// While an item flies, its copy is the basement's second child. The loop follows it a
		// frame at a time until it is gone, keeping its last position.
		for (; basement.childCount > 1; Player.Frame())
		{
			last = basement.GetChild(1).position;
		}
		Vector3 off = last - Doll.Jeans.transform.position;
		// The landing must fall within 150 units of the jeans image on the x and y plane.
		Assert.True(off.x * off.x + off.y * off.y < 150 * 150, "landed " + off + " away");
		Assert.Equal("jeans5", Doll.Jeans.sprite.name);
	}

	[Fact]
	public void ATapDuringAFlightIsDroppedAndTheNextIsTaken()
	{
		Host.Build();
		// The shoes tap comes five frames into the hair flight and is dropped, so shoes stay at 1.
		// The same tap later is taken.
		Run("DollClothChanger.HairChange 2", "frames 5", "DollClothChanger.ShoesChange 4", "frames 20");
		Assert.Equal(("hair2", "shoes1"), (Doll.Hair.sprite.name, Doll.Shoes.sprite.name));
		Run("DollClothChanger.ShoesChange 4", "frames 20");
		Assert.Equal("shoes4", Doll.Shoes.sprite.name);
		Assert.True(Sparkles(Doll.Shoes));
	}

	[Fact]
	public void IndexZeroTurnsTheSparkleOff()
	{
		Host.Build();
		Run("DollClothChanger.EairringChange 2", "frames 20");
		Assert.True(Sparkles(Doll.Earring));
		// Index 0 still sets the earring0 sprite, but it switches the sparkle child off.
		Run("DollClothChanger.EairringChange 0", "frames 20");
		Assert.Equal("earring0", Doll.Earring.sprite.name);
		Assert.False(Doll.Earring.transform.GetChild(0).gameObject.activeSelf);
	}

	[Fact]
	public void DressAndHairWaitWhileRateUsIsOpen()
	{
		Host.Build();
		Host.Find<PhoenixNativeSystem>().RateUsPanel.SetActive(true);
		Run("DollClothChanger.DressChange 3", "DollClothChanger.HairChange 2", "frames 20");
		// With the rate-us panel open, dress and hair stay at their defaults and IsItemChange
		// stays false. A guitar change still goes through.
		Assert.Equal(("dress0", "hair5", false), (Doll.Dress.sprite.name, Doll.Hair.sprite.name, PlayerManagment.IsItemChange));
		Run("DollClothChanger.GuitarChange 2", "frames 20");
		Assert.Equal("guitar2", Doll.Guitar.sprite.name);
	}

	[Fact]
	public void ATabShowsItsPanelAloneAndScrollsItIn()
	{
		// The preset index opens tab 3 alone on the first frame.
		PlayerManagment.DressUpButtonSelectedIndex = 3;
		Host.Build();
		BottomToolSelection tools = Host.Find<BottomToolSelection>();
		Run("frames 1");
		Assert.Equal(new[] { false, false, false, true, false }, tools.InventoryPanelSelection.Select(p => p.activeSelf));
		Run("BottomToolSelection.ToolSelection 1", "frames 30");
		Assert.Equal(new[] { false, true, false, false, false }, tools.InventoryPanelSelection.Select(p => p.activeSelf));
		Assert.Equal(1f, tools.InventoryPanelScroll[1].value);
		tools.InventoryPanelScroll[1].value = 0.5f;
		Run("BottomToolSelection.ToolSelection 1", "frames 30");
		// Choosing tab 1 scrolls its panel to 1. Choosing it again while open keeps the value the
		// user left at 0.5.
		Assert.Equal(0.5f, tools.InventoryPanelScroll[1].value);
	}
}
