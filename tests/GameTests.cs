/*
 * Plays the card game through the program's own input: each test runs Begin, presses Start to load
 * the game, then rearranges the piles so the next Play meets known cards. Deal rewrites the piles,
 * OnTable counts cards in the printed screen, AllCardsHeld checks no card was lost or doubled, and
 * "wait N" advances the clock so timed steps finish.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class GameTests
{
    cardsB deck;

    public GameTests()
    {
        Program.Begin();
        // Static, so a value from an earlier test would carry over; it is cleared before Start is
        // pressed.
        startGame.buttonPressed = false;
        Program.Type("Start");
        deck = GameObject.Find("Game").GetComponent<cardsB>();
    }

    /// <summary>
    /// Looks the names up among the card prefabs, which the piles hold; an unknown name makes First
    /// throw.
    /// </summary>
    GameObject[] Cards(string names) => names.Split(", ").Select(name => deck.cards.First(c => c.name == name)).ToArray();

    // The named cards on top of the piles and the other held cards below them, player one holding `held` cards, or as many as before.
    void Deal(string one, string two, int held = 0)
    {
        // Example: with 26 each, Deal("King of Hearts", "5 of Clubs") leaves 50 other cards and
        // more is 25, so player one gets the King and 25 others, player two the 5 and the last 25.
        var rest = deck.PlayerOneCards.Concat(deck.PlayerTwoCards).Except(Cards(one)).Except(Cards(two)).ToList();
        int more = (held > 0 ? held : deck.PlayerOneCards.Count) - Cards(one).Length;
        deck.PlayerOneCards = Cards(one).Concat(rest.Take(more)).ToList();
        deck.PlayerTwoCards = Cards(two).Concat(rest.Skip(more)).ToList();
    }

    int OnTable(string card) => Program.Shown().Split('\n').Count(line => line.Contains(card + " on player"));

    void AllCardsHeld(int onWarTable = 0)
    {
        Assert.Equal(52 - onWarTable, deck.PlayerOneCards.Concat(deck.PlayerTwoCards).Distinct().Count());
        Assert.Equal(52 - onWarTable, deck.PlayerOneCards.Count + deck.PlayerTwoCards.Count);
    }

    [Fact]
    public void StartDealsTwentySixToEach()
    {
        AllCardsHeld();
        Assert.Equal(26, deck.PlayerOneCards.Count);
        Assert.Equal("Player One Card : 26", deck.Score_Player_One.text);
        Assert.Equal("Player Two Card : 26", deck.Score_Player_Two.text);
    }

    [Fact]
    public void TheHigherCardTakesBothAndPlayTimesOutForThreeSeconds()
    {
        Deal("King of Hearts", "5 of Clubs");
        Program.Type("Play");
        Assert.Equal("Hearts is more powerfull", deck.log.text);
        Assert.Equal("Player One Card : 27", deck.Score_Player_One.text);
        Assert.Subset(deck.PlayerOneCards.ToHashSet(), Cards("King of Hearts, 5 of Clubs").ToHashSet());
        Assert.Contains("King of Hearts on player one's side\n  5 of Clubs on player two's side", Program.Shown());
        // Pressed again at once, Play changes nothing: player two still has 25.
        Program.Type("Play");
        Assert.Equal(25, deck.PlayerTwoCards.Count);
        // After three seconds the table is cleared and Play works again.
        Program.Type("wait 3");
        Assert.Equal(0, OnTable("King of Hearts"));
        Program.Type("Play");
        Assert.NotEqual(25, deck.PlayerTwoCards.Count);
    }

    [Fact]
    public void PlayerTwoWinsWithTheHigherCard()
    {
        Deal("3 of Hearts", "Queen of Spades");
        Program.Type("Play");
        Assert.Equal("Spades is more powerfull", deck.log.text);
        Assert.Equal("Player Two Card : 27", deck.Score_Player_Two.text);
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void AWarGivesTheNextWinnerTheSixCardsAndShowsThemForFiveSeconds(bool playerOneWins)
    {
        Deal("7 of Hearts, 2 of Hearts, 3 of Hearts", "7 of Spades, 2 of Spades, 3 of Spades");
        Program.Type("Play");
        Assert.Equal("WAR TIME, three cards on the table", deck.log.text);
        Assert.Equal(6, OnTable("Hidden card"));
        // The tie takes three of player one's cards: 26 - 3 = 23.
        Assert.Equal(23, deck.PlayerOneCards.Count);
        Program.Type("wait 3");
        Deal(playerOneWins ? "King of Hearts" : "4 of Clubs", playerOneWins ? "4 of Clubs" : "King of Hearts");
        Program.Type("Play");
        AllCardsHeld();
        // Winning adds the six war cards and the other card: 23 + 6 + 1 = 30; losing takes the
        // played card: 23 - 1 = 22.
        Assert.Equal(playerOneWins ? 30 : 22, deck.PlayerOneCards.Count);
        Assert.Equal(0, OnTable("Hidden card"));
        Assert.Equal(1, OnTable("2 of Spades"));
        Program.Type("wait 5");
        Assert.Equal(0, OnTable("2 of Spades"));
    }

    [Theory]
    [InlineData("7 of Hearts, 2 of Hearts, 3 of Hearts")]
    [InlineData("7 of Hearts, 2 of Hearts")]
    public void ATieTakesTheLastCardsOfAPlayerAndTheGameIsOver(string held)
    {
        // With held = 3, more is 0, so player one holds only those three and player two the 7 of
        // Spades and the other 48.
        Deal(held, "7 of Spades", Cards(held).Length);
        Program.Type("Play");
        Assert.Equal("WAR TIME, three cards on the table", deck.log.text);
        Assert.Empty(deck.PlayerOneCards);
        // Player two loses three cards either way: 49 - 3 = 46, or 50 - 3 = 47 with two held.
        Assert.Equal(49 - Cards(held).Length, deck.PlayerTwoCards.Count);
        Assert.Equal(6, OnTable("Hidden card"));
        Program.Type("wait 3");
        Program.Type("Play");
        // A further Play still shows the war text, with player one's pile empty.
        Assert.Equal("WAR TIME, three cards on the table", deck.log.text);
    }

    [Fact]
    public void ASecondTieAddsToTheWarOnTheTable()
    {
        Deal("7 of Hearts, 2 of Hearts, 3 of Hearts", "7 of Spades, 2 of Spades, 3 of Spades");
        Program.Type("Play");
        Program.Type("wait 3");
        Deal("9 of Hearts", "9 of Spades");
        Program.Type("Play");
        Assert.Equal(6, OnTable("Hidden card"));
        Program.Type("wait 3");
        Deal("King of Hearts", "4 of Clubs");
        Program.Type("Play");
        AllCardsHeld();
        Assert.Equal(0, OnTable("Hidden card"));
    }

    [Fact]
    public void TheCountersReshuffleThePilesWithNoCardLost()
    {
        // Both counters start at 0, so the first press reshuffles both piles.
        Deal("King of Hearts", "5 of Clubs");
        Program.Type("Play");
        AllCardsHeld();
        // After the win the counters equal the new pile sizes, 27 and 25.
        Assert.Equal(new[] { 1, 27, 25 }, new[] { deck.buttonPresses, deck.pressesToShufflePlayerOne, deck.pressesToShufflePlayerTwo });
        // The 27th press reshuffles both again and starts the counters over.
        deck.buttonPresses = 26;
        Program.Type("wait 3");
        Deal("Ace of Hearts", "2 of Clubs");
        Program.Type("Play");
        AllCardsHeld();
        Assert.Equal(new[] { 1, 28, 24 }, new[] { deck.buttonPresses, deck.pressesToShufflePlayerOne, deck.pressesToShufflePlayerTwo });
    }
}
