/*
 * Drives the garage the way a player does: each test relaunches with toGarage from GameTest, then
 * clicks named objects through Player, runs frames, and checks the shared instances GarageMaster,
 * CarsResourcesContainer and ProfileDataContainer along with the text of Screen. The object
 * lookups below see only active objects, so "shown" means active in the scene. Persistence is
 * tested by Player.quit followed by a fresh toGarage on the same data directory.
 * Advertisement.setTestAd decides whether a video ad is ready and what result it reports.
 */
using System.Linq;
using Assets.Source.DataControl.Profile;
using Assets.Source.DataControl.VehiclesData;
using Assets.Source.GarageSystem;
using Assets.Source.GarageSystem.Components;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

// G1–G12: the garage, as a player uses it.
public class JobsGarageTests : GameTest
{
    /// <summary>
    /// Returns the first active object whose name matches exactly, or null when none does.
    /// </summary>
    static GameObject obj(string name) { return Screen.active().FirstOrDefault(g => g.name == name); }

    static bool shown(string name) { return obj(name) != null; }

    static GarageMaster gm { get { return GarageMaster.instance; } }

    static CarsResourcesContainer cars { get { return CarsResourcesContainer.instance; } }

    static int cash { get { return ProfileDataContainer.instance.getUserCash(); } }

    /// <summary>
    /// The signed shortest angle from one heading to another, in (-180, 180]: from 350 to 10, d =
    /// -340 % 360 = -340, which is below -180, so the result is 20; from 10 to 350 it is -20.
    /// </summary>
    static float turn(float from, float to) { float d = (to - from) % 360f; return d > 180f ? d - 360f : d < -180f ? d + 360f : d; }

    void nextCar()
    {
        click("NextCarButton");
        // Forty frames pass after the click before the test reads the garage's state.
        frames(40);
    }

    [Fact]
    public void G1_BrowseCars()
    {
        toGarage();
        // Screen lines put " (disabled)" after the bracketed name of a disabled button, so a line
        // ending right after "]" marks an enabled one.
        Assert.Contains("[PrevCarButton] (disabled)", screen());
        Assert.Contains("SpeedBarValue: 30", screen());
        nextCar();
        Assert.Equal(1, gm.carSelectionIndex);
        // Only the selected garage car is active, and the others are hidden.
        Assert.Equal(new[] { false, true, false }, gm.garageCars.Select(c => c.gameObject.activeSelf));
        string s = screen();
        // Car 1 is locked, so Play is disabled while Buy and Unlock are offered at its price of
        // 5000, and its speed bar starts at 45.
        foreach (string line in new[] { "[PrevCarButton]\n", "[PlayButton] (disabled)", "[BuyCarButton]", "CarPriceText: 5000", "[UnlockCarButton]", "SpeedBarValue: 45" })
        {
            Assert.Contains(line, s);
        }
        Assert.False(shown("NavigationPanel"));
        nextCar();
        s = screen();
        Assert.Contains("[NextCarButton] (disabled)", s);
        Assert.Contains("CarPriceText: 15000", s);
        Assert.Contains("SpeedBarValue: 60", s);
        // The last car, at 15000, offers no video unlock.
        Assert.DoesNotContain("UnlockCarButton", s);
        click("PrevCarButton");
        click("PrevCarButton");
        // The two Prev clicks lead back to car 0, where the navigation panel and an enabled Play
        // return.
        frames(40);
        Assert.Equal(0, gm.carSelectionIndex);
        Assert.True(shown("NavigationPanel"));
        Assert.Contains("[PlayButton]\n", screen());
    }

    [Fact]
    public void G2_TurnCarBySwipeAndByItself()
    {
        toGarage();
        Transform t = gm.transform;
        float y0 = t.eulerAngles.y;
        wait(1);
        // Left alone for one second, the car turns by about 5 degrees; precision 0 compares the
        // values rounded to whole degrees.
        Assert.Equal(5f, turn(y0, t.eulerAngles.y), 0);
        float y1 = t.eulerAngles.y;
        // drag right over 10 frames, then let go
        for (int x = 100; x <= 1000; x += 100) { Player.setMouse(x, 100, true); frames(1); }
        Player.setMouse(1000, 100, false);
        frames(30);
        // A drag to the right turns the car to a lower angle, here by more than 20 degrees.
        Assert.True(turn(y1, t.eulerAngles.y) < -20f, "swipe did not turn the car: " + turn(y1, t.eulerAngles.y));
        // a short drag (100 px in 10 frames) turns it as far low or high on the screen
        float[] turns = new float[2];
        for (int k = 0; k < 2; k++)
        {
            frames(60);
            float y = k == 0 ? 100f : 1000f, from = t.eulerAngles.y;
            for (int x = 500; x <= 600; x += 10) { Player.setMouse(x, y, true); frames(1); }
            Player.setMouse(600, y, false);
            frames(60);
            turns[k] = turn(from, t.eulerAngles.y);
        }
        // The two turns must agree within half a degree, so the drag's height on the screen makes
        // no difference.
        Assert.True(turns[0] < 0f && System.Math.Abs(turns[0] - turns[1]) < 0.5f, "turns " + turns[0] + " and " + turns[1]);
    }

    [Fact]
    public void G3_PickWheels()
    {
        toGarage();
        click("WheelsButton");
        click("WheelSlotButton1");
        frames(10);
        // Wheel slot 1 is selected and its pack fitted, but it is locked at 500, so Buy replaces
        // Play.
        Assert.Equal(1, gm.wheelsSelectionIndex);
        GarageCar car = gm.garageCars[0];
        Assert.True(car.wheelsFL[1].activeSelf && !car.wheelsFL[0].activeSelf);
        Assert.Equal(500, gm.selectedWheelPrice);
        Assert.True(shown("BuyButton"));
        Assert.False(shown("PlayButton"));
        Assert.Contains("locked", obj("WheelSlotButton1").GetComponentsInChildren<UnityEngine.UI.Text>().Select(x => x.text));
        click("WheelSlotButton0");
        frames(10);
        Assert.True(car.wheelsFL[0].activeSelf && !car.wheelsFL[1].activeSelf);
        Assert.True(shown("PlayButton"));
    }

    [Fact]
    public void G4_UpgradeSpeedToFull()
    {
        toGarage();
        click("UpgradesButton");
        frames(10);
        // At speed 30 the next step is upgrade index 1, and 1 * 500 gives the label 500.
        Assert.Equal("500", obj("SpeedUpgradeButton").transform.Find("UpgradePrice").GetComponent<UnityEngine.UI.Text>().text);
        click("SpeedUpgradeButton");
        frames(30);
        // The 500 starting cash pays exactly for the first step, leaving 0.
        Assert.Equal(0, cash);
        Assert.Equal(35, cars.carsDataSlots[0].carSpecs.speed);
        Assert.Contains("SpeedBarValue: 35", screen());
        // At speed 35 the index becomes 2, so the next price is 2 * 500 = 1000.
        Assert.Equal("1000", obj("SpeedUpgradeButton").transform.Find("UpgradePrice").GetComponent<UnityEngine.UI.Text>().text);
        Assert.Contains("sound AudioObject: Upgrade", screen());

        ProfileDataContainer.instance.userCash = 100000;
        // From 35 the limit of 60 takes five steps costing 1000 to 3000, 10000 in all; the sixth
        // click finds the limit reached, logs a warning and charges nothing.
        for (int i = 0; i < 6; i++) { click("SpeedUpgradeButton"); frames(10); }
        Assert.Equal(60, cars.carsDataSlots[0].carSpecs.speed);
        Assert.Equal(100000 - (1000 + 1500 + 2000 + 2500 + 3000), cash);
        Assert.Contains("[Warning] Speed upgrade has reached its limitations.", log);
        Assert.Contains("full", obj("SpeedUpgradeButton").GetComponentsInChildren<UnityEngine.UI.Text>().Select(x => x.text));
    }

    [Fact]
    public void G5_BuyLockedCar()
    {
        toGarage();
        // 6000 covers car 1's price of 5000 and leaves 1000.
        ProfileDataContainer.instance.userCash = 6000;
        nextCar();
        click("BuyCarButton");
        frames(10);
        Assert.True(cars.carsDataSlots[1].carSpecs.isUnlocked);
        Assert.Equal(0, cars.carsDataSlots[1].carSpecs.price);
        Assert.Equal(1000, cash);
        Assert.Contains("sound AudioObject: Purchase", screen());
        Assert.Contains("[PlayButton]\n", screen());
        Assert.False(shown("UnlockPanel"));
    }

    [Fact]
    public void G6_BuyWheelsAndPaint()
    {
        toGarage();
        // 2000 pays for wheel pack 1 at 500, leaving 1500, and then for paint slot 1 at 500,
        // leaving 1000.
        ProfileDataContainer.instance.userCash = 2000;
        click("WheelsButton");
        click("WheelSlotButton1");
        frames(10);
        click("BuyButton");
        frames(10);
        Assert.True(cars.wheelsDataSlots[1].wheelSpecs.isUnlocked);
        Assert.Equal(0, cars.wheelsDataSlots[1].wheelSpecs.price);
        Assert.Equal(1500, cash);
        Assert.True(shown("PlayButton"));

        // a locked paint slot shows Buy by its own price, the bought wheel pack still selected
        click("PaintsButton");
        frames(35);
        // The suffix "#2" picks a later object among several that share the name PaintSlotButton;
        // buying it unlocks paint slot 1.
        click("PaintSlotButton#2");
        frames(35);
        Assert.True(shown("BuyButton"));
        click("BuyButton");
        frames(10);
        Assert.True(cars.paintDataSlots[1].paintSpecs.isUnlocked);
        Assert.Equal(0, cars.paintDataSlots[1].paintSpecs.price);
        Assert.Equal(1000, cash);
        Assert.True(shown("PlayButton"));
    }

    [Fact]
    public void G7_NotEnoughCashPopUpAndAddCash()
    {
        toGarage();
        nextCar();
        click("BuyCarButton");
        frames(5);
        // The shortfall shown is 5000 - 500 = 4500.
        Assert.Contains("You still need <size=25><color=red>4500</color></size> cash", obj("PopUpMessageText").GetComponent<UnityEngine.UI.Text>().text);
        Assert.False(cars.carsDataSlots[1].carSpecs.isUnlocked);
        Assert.Equal(500, cash);
        // Confirm closes the pop-up and opens the add-cash panel.
        click("ConfirmButton");
        frames(60);
        Assert.False(shown("PopUpAddCashPanel"));
        Assert.True(shown("AddCashPanel"));
        click("SmallCashButton");
        frames(10);
        // The small pack adds 10000, and the medium and big packs together add 170000, for 180500.
        Assert.Equal(10500, cash);
        click("MediumCashButton");
        click("BigCashButton");
        frames(10);
        Assert.Equal(180500, cash);
        Assert.Contains("CashText: 180500", screen());

        // a second shortage: Cancel closes the pop-up
        ProfileDataContainer.instance.userCash = 100;
        click("BuyCarButton");
        frames(5);
        Assert.True(shown("PopUpAddCashPanel"));
        click("CancelButton");
        frames(60);
        Assert.False(shown("PopUpAddCashPanel"));
    }

    /// <summary>
    /// Reads the colour of the shared material on BodyMesh under the car's second child.
    /// </summary>
    static Color bodyColor(GameObject car) { return car.transform.GetChild(1).Find("BodyMesh").GetComponent<Renderer>().sharedMaterial.color; }

    [Fact]
    public void G8_CustomPaintPaidOnceAndRestored()
    {
        toGarage();
        click("PaintsButton");
        click("CustomPaint1");
        // Custom paint 1 is charged at once, 500 - 300 = 200, and its lock and price marks
        // disappear.
        Assert.Equal(200, cash);
        Assert.False(shown("CustomPaint1Lock") || shown("CustomPaint1Price"));
        Assert.Equal(Color.red, bodyColor(gm.garageCars[0].gameObject));
        // an owned paint is chosen again without paying, whatever the cash
        click("CustomPaint0");
        click("CustomPaint1");
        Assert.Equal(200, cash);
        // Once custom paint 1 is chosen on car 0, the key Car0 holds 1.
        Assert.Equal(1, PlayerPrefs.GetInt("Car0"));

        // A quit and a fresh launch must bring back the red body and keep paint 1 owned while
        // paint 2 stays locked.
        Player.quit();
        toGarage();
        Assert.Equal(Color.red, bodyColor(gm.garageCars[0].gameObject));
        click("PaintsButton");
        Assert.False(shown("CustomPaint1Lock"));
        Assert.True(shown("CustomPaint2Lock"));
    }

    [Fact]
    public void G9_UnlockCarWithVideoAd()
    {
        toGarage();
        nextCar();
        click("UnlockCarButton");
        // With no test ad set, the ad is not ready and the dialog says no video is available.
        Assert.True(shown("VideoAdNotAvailableText"));
        click("VideoAdDialogOkButton");
        Assert.False(shown("VideoAdNotAvailableText"));
        // A ready ad that reports Failed is shown, but the car stays locked and the same dialog
        // appears.
        Advertisement.setTestAd(ShowResult.Failed);
        click("UnlockCarButton");
        Assert.True(shown("VideoAdNotAvailableText"));
        click("VideoAdDialogOkButton");
        Assert.False(cars.carsDataSlots[1].carSpecs.isUnlocked);

        // A finished ad unlocks car 1 and stores 6676 under the key Sedan.
        Advertisement.setTestAd(ShowResult.Finished);
        click("UnlockCarButton");
        frames(10);
        Assert.True(cars.carsDataSlots[1].carSpecs.isUnlocked);
        Assert.Equal(6676, PlayerPrefs.GetInt("Sedan"));
        Assert.Contains("[PlayButton]\n", screen());
    }

    [Fact]
    public void G10_CashShownAndKept()
    {
        toGarage();
        Assert.Contains("CashText: 500\n", screen());
        click("PaintsButton");
        click("CustomPaint1");
        frames(6);
        Assert.Contains("CashText: 200\n", screen());
        Player.quit();
        toGarage();
        Assert.Contains("CashText: 200\n", screen());
    }

    [Fact]
    public void G11_ChosenCarKeptAndRaced()
    {
        // Storing the value that G9's video unlock writes makes car 1 playable without buying it.
        PlayerPrefs.SetInt("Sedan", 6676);
        toGarage();
        nextCar();
        click("PlayButton");
        Assert.Equal(1, PlayerPrefs.GetInt("SelectedCar"));
        Assert.Equal("Car1", cars.vehicleCreator.bodyResourceName);
        Player.quit();
        toGarage();
        Assert.Equal(1, gm.carSelectionIndex);
        foreach (string b in new[] { "PlayButton", "CareerButton", "Level1", "LevelNextButton", "OneWayButton", "GameTypeNextButton", "CityButton", "StartRaceButton" })
        {
            click(b);
        }
        // After the button chain the game is in loadingRace; the race must then load within 4
        // seconds, 240 frames.
        Assert.Equal("loadingRace", scene);
        waitScene("race", 4);
        wait(0.5f);
        // The race car uses the body material of the car picked in the garage.
        Assert.Equal("Car1Paint", GameObject.Find("PlayerVehicle").transform.Find("Body/BodyMesh").GetComponent<Renderer>().sharedMaterial.name);
    }

    [Fact]
    public void G12_ProgressKept()
    {
        toGarage();
        // Each test has a new, empty data directory, so the first launch creates the data and logs
        // a create report.
        Assert.Contains("[Create report]", log);
        ProfileDataContainer.instance.userCash = 6000;
        click("UpgradesButton");
        // Speed step 1 costs 500, leaving 5500; car 1 then costs 5000, leaving 500.
        click("SpeedUpgradeButton");
        nextCar();
        click("BuyCarButton");
        frames(10);
        Player.quit();
        // Quitting writes the save, and the next launch loads it, so the speed of 35 and car 1's
        // unlock survive while car 2 stays locked.
        Assert.Contains("[Save report]", log);

        toGarage();
        Assert.Contains("[Load report]", log);
        Assert.Equal(35, cars.carsDataSlots[0].carSpecs.speed);
        Assert.True(cars.carsDataSlots[1].carSpecs.isUnlocked);
        Assert.False(cars.carsDataSlots[2].carSpecs.isUnlocked);
    }
}
