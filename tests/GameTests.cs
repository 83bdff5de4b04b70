/*
 * Loads the example's Menu and InGame scenes on empty prefs, drives them through command lines and
 * direct calls, lets engine time pass, and checks the objects, prefs and printed lines that
 * result. Each test gets a fresh class instance, so the constructor's reset and output capture
 * come before the test's steps. State shared by all tests stays between them: prefs, console
 * output and static fields such as the result-page count and the popup flag. That is why the tests
 * run one at a time.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test loads the example's scenes on empty prefs, taps as the example does and reads the
// objects, the prefs and what was printed.
public class GameTests
{
    /// <summary>
    /// Collects everything printed during one test so that Printed can count lines such as sounds,
    /// ads and opened URLs.
    /// </summary>
    private readonly StringWriter output = new StringWriter();

    public GameTests()
    {
        // Clears the prefs before the scene loads, so coins, picks and seen hints start from
        // nothing unless a test sets them first.
        PlayerPrefs.DeleteAll();
        Console.SetOut(this.output);
        Program.Register();
    }

    /// <summary>
    /// Reads the singleton on each access, so after a Load it gives whichever handler the newest
    /// scene holds.
    /// </summary>
    private static gamePlayHandler Game => gamePlayHandler.Instance;

    private void Load(string scene)
    {
        Engine.LoadScene(scene);
        // One frame runs after the load, so the asserts see the scene after its first frame, not
        // just after it was built.
        Engine.Frame();
    }

    private void Do(string line)
    {
        // Each command is followed by one frame, so any reaction that waits a frame shows up
        // before the next check.
        Program.Run(line);
        Engine.Frame();
    }

    private int Printed(string text)
    {
        // Counts the matches by splitting on the text, so "a x a" split on "a" gives three parts
        // and a count of two; zero means never printed.
        return this.output.ToString().Split(text).Length - 1;
    }

    private static float Y(string name)
    {
        return Engine.Find(name).transform.localPosition.y;
    }

    private static string Shown(GameObject[] objects)
    {
        // Returns an empty string when nothing is active, which the asserts use to mean none
        // shown.
        return string.Join(",", objects.Where(o => o.activeSelf).Select(o => o.name));
    }

    private static string OpenPopups()
    {
        // A popup counts as open when its panel is active, not its own object.
        return string.Join(",", Object.FindObjectsOfType<Popup>().Where(p => p.panel.activeSelf).Select(p => p.gameObject.name));
    }

    [Fact]
    public void MenuOpensWithAdHeaderMusicAndButtonsInTurn()
    {
        this.Load("Menu");
        // The product of two counts equals 1 only when each line was printed exactly once.
        Assert.Equal(1, this.Printed("ad asked: menu page") * this.Printed("plays menuMusic (loop)"));
        Assert.True(Engine.Find("header").activeSelf);
        Engine.Play(0.25f);
        Assert.Equal(-300f, Y("fb"));
        Engine.Play(0.1f);
        Assert.Equal(-700f, Y("fb"), 1);
        Assert.True(Engine.Find("guest").transform.localScale.x < 0.5f);
        Engine.Play(0.3f);
        // Twitter still at exactly -700 means its tween is still in its delay. A tween applies its
        // start value at launch and holds it until the delay has passed.
        Assert.True(Y("fb") > -650f && Y("twitter") == -700f);
        Engine.Play(1f);
        Assert.Equal(-300f, Y("twitter"), 1);
        Assert.Equal(1f, Engine.Find("guest").transform.localScale.x, 3);
    }

    [Fact]
    public void PlayStopsTapsAndMusicAndLoadsInGame()
    {
        this.Load("Menu");
        UnityEngine.UI.Button play = Engine.Find("guest").GetComponent<UnityEngine.UI.Button>();
        this.Do("play");
        Assert.False(play.interactable);
        Assert.Equal(1, this.Printed("plays button") * this.Printed("stops menuMusic"));
        // Uses the Unity object's bool conversion, which is true while the InGame handler exists.
        Assert.True(Game);
    }

    [Fact]
    public void FacebookShareOpensSharePage()
    {
        this.Load("Menu");
        this.Do("fb");
        Assert.Equal(1, this.Printed("plays restBtn") * this.Printed("open URL: https://www.facebook.com/sharer"));
    }

    [Fact]
    public void RateShowsPopupUntilRatedThenStorePage()
    {
        this.Load("Menu");
        this.Do("rate");
        Assert.Equal("RatePopup", OpenPopups());
        // Compares the title and message as one string, so both texts must match the configured
        // name and message.
        Assert.Equal(GirlGameConfigs.mee.gameName + GirlGameConfigs.rateMessage, RatePopup.Instance.titleTxt.text + RatePopup.Instance.messageTxt.text);
        Assert.Equal(0, this.Printed("open URL"));
        // Once "rated" is stored, the rate button goes straight to the store link with no popup.
        PlayerPrefs.SetString("rated", "true");
        this.Do("rate");
        Assert.Equal(1, this.Printed("open URL: " + GirlGameConfigs.mee.storeLink));
    }

    [Fact]
    public void TwitterSharePaysOnlyTheFirstTime()
    {
        this.Load("Menu");
        this.Do("twitter");
        this.Do("twitter");
        Assert.Equal(2, this.Printed("open URL: https://twitter.com/intent/tweet"));
        Assert.Equal(1, this.Printed("toast: Coins added"));
        // The balance equals one share reward after two shares, so the second share paid nothing.
        Assert.Equal(GirlGameConfigs.shareCoins, StoreManager.GetCoins());
    }

    [Fact]
    public void InGameOpensWithStoredSpinnerBackgroundAndCoins()
    {
        // Prefs are set before the scene loads, so the scene reads them as it starts.
        PlayerPrefs.SetInt(StoreManager.SelectedSpinner, 2);
        PlayerPrefs.SetInt(StoreManager.BG_Selected, 1);
        StoreManager.AddCoins(40);
        this.Load("InGame");
        Assert.Equal("fidget2", Shown(spinCheck.Instance.fidgets));
        Assert.Equal("background1", Shown(Game.backGroundImgs));
        Assert.Equal("0|0 MPH|50|40", string.Join("|", Game.spinsTxt.text, Game.speedTxt.text, Game.spinUsesTxt.text, Game.coinsTxt.text));
        Assert.Equal(1, this.Printed("ad asked: ingame page"));
        Assert.True(Engine.Find("header").activeSelf);
    }

    [Fact]
    public void HintsShowSwipeFirstThen3DHintThenNone()
    {
        this.Load("InGame");
        Transform hand = Game.HandImg.transform;
        Engine.Play(0.4f);
        Assert.True(hand.localPosition.x > 0f);
        Engine.Play(4.5f);
        Assert.True(hand.localPosition.x < 0f);
        Engine.Play(4.6f);
        Assert.False(Game.HandImg.activeSelf);
        Assert.Equal("true", PlayerPrefs.GetString(StoreManager.ShowHelp1));
        // With the swipe hint marked seen, a reset shows the 3D hint instead, with the hand turned
        // to 40 degrees.
        Game.resetGamePlay();
        Assert.Equal(40f, hand.eulerAngles.z);
        Assert.True(Game.HandImg.activeSelf);
        PlayerPrefs.SetString(StoreManager.ShowHelp2, "true");
        Game.resetGamePlay();
        Assert.False(Game.HandImg.activeSelf);
    }

    [Theory]
    [InlineData(3, "", "RatePopup")]
    [InlineData(6, "", "SharePopup")]
    [InlineData(6, "shared", "RatePopup")]
    [InlineData(7, "", "DiscountPopup")]
    [InlineData(7, "unlocked", "RatePopup")]
    [InlineData(1, "", "")]
    public void PromptsByResultCount(int count, string saved, string opened)
    {
        this.Load("InGame");
        PlayerPrefsX.SetBool("shared", saved == "shared");
        for (int i = 2; i <= 5; i++)
        {
            // A bool's ToString gives "True" or "False", so ToLower stores "true" or "false" for
            // s2 through s5.
            PlayerPrefs.SetString("s" + i, (saved == "unlocked").ToString().ToLower());
        }
        // The flag is set before the check, so the last assert can see it drop to false when no
        // popup opens.
        spinCheck.isOpenAnyPopUp = true;
        gamePlayHandler.resultPageDisplayCount = count;
        Game.checkToOpenPopups();
        Assert.Equal(opened, OpenPopups());
        Assert.Equal(opened != "", spinCheck.isOpenAnyPopUp);
    }

    [Fact]
    public void BonusSpinnersThenUpgradeOnceAndNothingWithoutConfig()
    {
        this.Load("InGame");
        // spinner[7] is the digit in "spinner2" or "spinner3", so the unlock key checked is "s2"
        // or "s3".
        foreach ((int count, string spinner) in new[] { (2, "spinner2"), (4, "spinner3") })
        {
            gamePlayHandler.resultPageDisplayCount = count;
            Game.checkToOpenPopups();
            Assert.Equal(spinner, Shown(new[] { BonusSpinnerPop.Instance.spinner2, BonusSpinnerPop.Instance.spinner3 }));
            Assert.Equal("true", PlayerPrefs.GetString("s" + spinner[7]));
            this.Do("close");
        }
        gamePlayHandler.resultPageDisplayCount = 5;
        Game.checkToOpenPopups();
        Assert.Equal("upgradePage", OpenPopups());
        this.Do("close");
        // Closing the upgrade page and checking again at the same count opens nothing, so that
        // offer appears once.
        Game.checkToOpenPopups();
        Assert.Equal("", OpenPopups());
        // With the config object destroyed, even a count that opens the rate popup opens nothing.
        Object.Destroy(GirlGameConfigs.mee.gameObject);
        gamePlayHandler.resultPageDisplayCount = 3;
        Game.checkToOpenPopups();
        Assert.Equal("", OpenPopups());
    }

    [Fact]
    public void AllSpinnersUnlockedReadsS2UpToThePriceCount()
    {
        this.Load("InGame");
        for (int i = 2; i <= 4; i++)
        {
            PlayerPrefs.SetString("s" + i, "true");
        }
        Assert.False(Game.isAllSpinnersUnlocked());
        PlayerPrefs.SetString("s5", "true");
        Assert.True(Game.isAllSpinnersUnlocked());
    }

    [Fact]
    public void RateButtonInGamePaysRewardWithCoinBurstAfterClose()
    {
        this.Load("InGame");
        gamePlayHandler.resultPageDisplayCount = 3;
        Game.checkToOpenPopups();
        this.Do("ok");
        Assert.Equal("true", PlayerPrefs.GetString("rated"));
        Assert.Equal(1, this.Printed("open URL: " + GirlGameConfigs.mee.storeLink));
        Assert.Equal("", OpenPopups());
        // The popup is closed, but input stays blocked until 0.2 seconds later.
        Assert.True(spinCheck.isOpenAnyPopUp);
        Engine.Play(0.2f);
        Assert.False(spinCheck.isOpenAnyPopUp);
        Engine.Play(2f);
        Assert.Equal(GirlGameConfigs.ratingCoins, StoreManager.GetCoins());
        // After the burst, no coin clones remain and the pending bonus is back to zero.
        Assert.True(Engine.Objects.Count(o => o.name == "coin(Clone)") == 0 && Game.bonusCoins == 0);
    }

    [Fact]
    public void ShareButtonSavesSharedAndMenuRewardIsPaidAtOnce()
    {
        this.Load("InGame");
        gamePlayHandler.resultPageDisplayCount = 6;
        Game.checkToOpenPopups();
        this.Do("ok");
        Assert.True(PlayerPrefsX.GetBool("shared"));
        Assert.Equal(1, this.Printed("open URL: https://www.facebook.com/sharer"));
        // The share reward is only held in bonusCoins here. The Menu is loaded before any burst
        // pays it, so the final balance holds the rating reward alone.
        Assert.Equal(GirlGameConfigs.shareCoins, Game.bonusCoins);
        this.Load("Menu");
        this.Do("rate");
        this.Do("ok");
        Assert.Equal(GirlGameConfigs.ratingCoins, StoreManager.GetCoins());
    }

    [Theory]
    [InlineData(0, 0)]
    [InlineData(1, 2)]
    [InlineData(70, 20)]
    public void CoinBurstDrawsCoinsByBandAndCreditsTheWholeCount(int spins, int coins)
    {
        // Cases: 0 spins draw no coins, 1 draws 2, and 70 draws 20. Whatever the count drawn, the
        // whole spin count is credited.
        this.Load("InGame");
        Game.StartCoroutine(Game.showCoinAnimation(0f, spins));
        Engine.Frame();
        Assert.Equal(coins, Engine.Objects.Count(o => o.name == "coin(Clone)"));
        // At 0.9 seconds nothing is credited yet. By 1.1 seconds the coins are gone and the credit
        // is made.
        Engine.Play(0.9f);
        Assert.Equal(0, StoreManager.GetCoins());
        Engine.Play(0.2f);
        Assert.Equal(0, Engine.Objects.Count(o => o.name == "coin(Clone)"));
        // One coinScore sound is printed per drawn coin, not per credited spin.
        Assert.Equal(coins, this.Printed("plays coinScore"));
        Assert.Equal(spins.ToString(), Game.coinsTxt.text);
        Assert.Equal(spins, StoreManager.GetCoins());
    }

    [Fact]
    public void View3DTurnsTheSelectedSpinnerAndMarksItsHintSeen()
    {
        this.Load("InGame");
        this.Do("3d");
        Assert.True(!Game.playAreaBtns.activeSelf && Game.btn3DClose.activeSelf && Game.help3DText.gameObject.activeSelf);
        this.Do("drag 2 1");
        Assert.Equal("(10, 340, 0)", spinCheck.Instance.fidgets[0].transform.eulerAngles.ToString());
        this.Do("close3d");
        // Two restBtn sounds: one from opening 3D view and one from closing it.
        Assert.Equal(2, this.Printed("plays restBtn"));
        Assert.True(Game.playAreaBtns.activeSelf && !Game.btn3DClose.activeSelf && !Game.HandImg.activeSelf);
        Assert.Equal("true", PlayerPrefs.GetString(StoreManager.ShowHelp2));
        Game.resetGamePlay();
        // Resetting the game puts the dragged spinner back to zero rotation.
        Assert.Equal(Vector3.zero.ToString(), spinCheck.Instance.fidgets[0].transform.eulerAngles.ToString());
    }

    [Fact]
    public void BackgroundPickerTogglesAndKeepsThePick()
    {
        this.Load("InGame");
        this.Do("bg");
        Assert.Equal("bgBtn0,bgBtn1,bgBtn2", Shown(Game.bgs));
        this.Do("bg 2");
        Assert.Equal("background2", Shown(Game.backGroundImgs));
        Assert.Equal(2, PlayerPrefs.GetInt(StoreManager.BG_Selected));
        this.Do("bg");
        Assert.Equal("", Shown(Game.bgs));
    }

    [Fact]
    public void ButtonDownBlocksSpinInputAndUpReleasesIt()
    {
        this.Load("InGame");
        foreach ((Action down, Action up) in new (Action, Action)[] { (Game.button3DBtnDown, Game.button3DBtnUp), (Game.buttonBGBtnDown, Game.buttonBGBtnUp), (Game.buttonUpgradeBtnDown, Game.buttonUpgradeUp) })
        {
            down();
            // Each press blocks spin input until its matching release clears the flag again.
            Assert.True(spinCheck.isOpenAnyPopUp);
            up();
            Assert.False(spinCheck.isOpenAnyPopUp);
        }
        Assert.Equal(3, this.Printed("plays restBtn"));
        this.Do("upgrade");
        Assert.Equal("upgradePage", OpenPopups());
    }

    [Fact]
    public void DecorationsTurnClockwiseAtTheirSpeeds()
    {
        this.Load("Menu");
        float loop = Engine.Find("loopRotate").transform.eulerAngles.z;
        float rank = Engine.Find("rankLoading").transform.eulerAngles.z;
        Engine.Play(0.5f);
        // The angle drops by 45 and 50 degrees in half a second, which is 90 and 100 degrees per
        // second clockwise.
        Assert.Equal(45f, loop - Engine.Find("loopRotate").transform.eulerAngles.z, 1);
        Assert.Equal(50f, rank - Engine.Find("rankLoading").transform.eulerAngles.z, 1);
    }
}
