/*
 * Checks the home district's money loop from a new game: production fills storage, sellers sell to
 * junkies, and staff pay is taken once a day. Each check runs the game until a condition holds or
 * a time limit passes. Sales are counted through StatisticsTracker's DrugSell events and priced
 * from the first sell room's data, so expected money is rebuilt from those two figures. Some tests
 * set private or data fields directly to force a case, such as a full storage or staffed counters.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// A new game in the console player: the start district's producer makes goods and carries them to the
/// storage room, the seller fetches them and sells them to the district's junkies; staff are paid daily.
/// </summary>
public class EconomyTests : Game
{
	public EconomyTests()
	{
		NewGame();
	}

	static int Sold()
	{
		return StatisticsTracker.GetOccurancies(BasementEventType.DrugSell);
	}

	static int Price()
	{
		// sellPrice is indexed by the storable type's value minus one, so a type with value 1
		// reads slot 0.
		return Home.basement.GetRooms<SellRoom>()[0].GetRoomData().sellPrice[(int)StoragableType.Green - 1];
	}

	[Fact]
	public void GoodsMadeInTheProductionRoomAreStoredThenSoldToAJunkieForMoney()
	{
		int money = Money();

		// RunUntil returns false if the limit passes first. The first wait checks that goods reach
		// storage, and the second that exactly one sale follows.
		Assert.True(RunUntil(() => Home.storageManager.GetRawCount(StoragableType.Green) > 0, 50));
		Assert.True(RunUntil(() => Sold() == 1, 25));
		// One more frame runs before the money is read and compared with one sale's price.
		Player.Frame();

		Assert.Equal(money + Price(), Money());
	}

	[Fact]
	public void TwoCountersOfTheShopHoldingOtherGoodsSellOnlyWhatTheyHold()
	{
		var shop = Home.basement.GetRooms<SellRoom>()[0];
		var producer = Home.characterManager.GetCharacters<Employee>().Single(e => e.GetCurrentAssignment() == Home.basement.GetRooms<ProductionRoom>()[0].GetRoom());
		// The producer is moved to the shop so that both counters have someone present.
		producer.SetAssignment(shop.GetRoom());
		producer.GoToLastAssignment();
		Assert.True(RunUntil(() => shop.GetRoom().HasEmployeePresent(0) && shop.GetRoom().HasEmployeePresent(1), 30));
		// localStorage is SellRoom's private per-counter storage, read by reflection, and each
		// counter is given one item of a different type.
		var counters = (StorageModel[])typeof(SellRoom).GetField("localStorage", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(shop);
		counters[0].AddItem(StoragableType.White, 1);
		counters[1].AddItem(StoragableType.Green, 1);
		// The second counter is the quicker one.
		producer.GetEmployeeData().sellability.initialValue = 1000;

		Assert.True(RunUntil(() => Sold() == 1, 60));

		// After one sale exactly one item is left, so only one counter sold, and it sold only what
		// it held.
		Assert.Equal(1, counters[0].GetTotalCount() + counters[1].GetTotalCount());
	}

	[Fact]
	public void EachProductsColumnOfTheDistrictTableCountsOnlyItsOwnProductionLessWhatTheShopsCanSell()
	{
		var home = Home;
		// The sellability of staffed shops is summed once and then subtracted from every product
		// column.
		float selling = home.basement.GetRooms<SellRoom>().Where(s => s.GetRoom().HasAssignedWorkers()).Sum(s => s.GetTotalSellability(0));
		for (int product = 0; product < 4; product++)
		{
			// productionType minus one gives the column, so the loop's 0 to 3 covers four types,
			// and only staffed production rooms count. A precision of 3 decimals allows for float
			// rounding.
			float made = home.basement.GetRooms<ProductionRoom>().Where(p => p.GetRoom().HasAssignedWorkers() && (int)p.GetRoomData().productionType - 1 == product).Sum(p => p.GetTotalProduction());
			Assert.Equal(made - selling, home.GetProduction(product), 3);
		}
	}

	[Fact]
	public void StaffArePaidOnceADayAndTheIncomeLabelShowsTheLastDay()
	{
		int staff = Home.characterManager.GetCharacters<Employee>().Sum(e => e.GetEmployeeData().salary);
		int money = Money(), last = money;
		// The pay day is the frame when the money falls by the staff's pay.
		Func<bool> paid = () => { int before = last; last = Money(); return last == before - staff; };

		// paid updates last on every call, so it is true only on a frame where the money drops by
		// exactly the staff's pay. Each wait allows one day plus one second.
		Assert.True(RunUntil(paid, TimeManager.gameDayLengthInSeconds + 1));
		int afterFirstDay = last;
		Assert.True(RunUntil(paid, TimeManager.gameDayLengthInSeconds + 1));

		// The expected money after two pay days is start + sales × price − 2 × pay, for example
		// 500 + 3 × 20 − 2 × 40 = 480.
		Assert.Equal(money + Sold() * Price() - 2 * staff, last);
		// The income label shows the change between the two pay days.
		Assert.Equal("dailyIncomeView: " + "income".Localize() + ": $" + (last - afterFirstDay), Label("dailyIncomeView"));
	}

	[Fact]
	public void AFullStorageRaisesTheNoSpaceWarning()
	{
		var storage = Home.storageManager;
		storage.TryAddItem(StoragableType.Green, storage.GetCapacity());

		// Waits up to two and a half game days for a timer notification; the screen text must then
		// show the no-space message.
		Assert.True(RunUntil(() => UnityEngine.Object.FindObjectOfType<TimerNotification>() != null, 2.5f * TimeManager.gameDayLengthInSeconds));

		Assert.Contains("notificationDescription: " + "no_space_notification".Localize(), Run("screen"));
	}

	[Fact]
	public void SellRoomsTurnCitizensIntoJunkiesUpToTheirCustomersAndASignBringsOneMore()
	{
		var home = Home;
		int people = home.characterManager.GetCharacters<Citizen>().Count + home.characterManager.GetCharacters<Junkie>().Count;
		var shop = home.basement.GetRooms<SellRoom>()[0].GetRoomData();
		Assert.Equal(shop.junkieCount, home.characterManager.GetCharacters<Junkie>().Count);

		shop.UpdateUpgrades(new[] { shop.availabaleUpgrades.FindIndex(u => u.name == "upgrade_sell_sign") });

		// After the sign is installed the junkies still match junkieCount and everyone else stays
		// a citizen, so the total number of people is unchanged.
		Assert.Equal(shop.junkieCount, home.characterManager.GetCharacters<Junkie>().Count);
		Assert.Equal(people - shop.junkieCount, home.characterManager.GetCharacters<Citizen>().Count);
	}

	[Fact]
	public void APurchaseBeyondTheMoneyIsRefusedButPayMayTakeItBelowZero()
	{
		int money = Money();

		// TryProcessTransaction takes a signed amount, and a debit of one more than the balance is
		// refused with no change.
		Assert.False(Profile.Instance.TryProcessTransaction(-money - 1));
		Player.Frame();
		Assert.Equal(money, Money());

		// With the second argument true the same debit goes through, so 500 − 501 leaves −1.
		Assert.True(Profile.Instance.TryProcessTransaction(-money - 1, true));
		Player.Frame();
		Assert.Equal(-1, Money());
	}

	[Fact]
	public void LosingTheLastDistrictSentencesThePlayerForTheCrimesAndStopsTheClock()
	{
		var settings = Settings.GetSettings<GameSettings>();
		StatisticsTracker.TrackEvent(BasementEventType.DrugSell, 3);
		StatisticsTracker.TrackEvent(BasementEventType.CopInjury, 1);
		// The years are the summed sentences, floored: 3 sales at 1.5 plus an injury at 2 gives
		// 6.5, which becomes 6.
		int years = Mathf.FloorToInt(3 * settings.GetCrimeSentence(BasementEventType.DrugSell) + settings.GetCrimeSentence(BasementEventType.CopInjury));

		Home.ChangeAuthority(DistrictAuthority.Police);

		Assert.True(GameOverScreen.instance.view.activeSelf);
		Assert.False(GameWinScreen.instance.view.activeSelf);
		Assert.True(TimeManager.IsTimeFrozen());
		Assert.Equal("judgementLabel: " + years + " " + "years".Localize(), Label("judgementLabel"));
	}
}
