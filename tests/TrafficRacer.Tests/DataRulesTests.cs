using System.IO;
using System.Linq;
using Assets.Source.DataControl.CarsData.Components;
using Assets.Source.DataControl.Profile;
using Assets.Source.DataControl.VehiclesData;
using Assets.Source.GarageSystem;
using Assets.Source.Vehicles.Components;
using UnityEngine;
using Xunit;

// The rules under the garage jobs: upgrade prices and cash, spec clamping, the cars container's own rules, the save files.
public class DataRulesTests : GameTest
{
    static CarsResourcesContainer cars { get { return GameAssets.carsResources; } }
    static ProfileDataContainer profile { get { return GameAssets.profile; } }

    [Fact]
    public void upgradePriceGrowsWithEachStepAndCashMustCoverIt()
    {
        toGarage();
        GarageMerchant m = GarageMaster.instance.garageMerchant;
        // index = (current - default) / upgradePercentage(5) + 1; price = index * startUpgradePrice(500)
        Assert.Equal(1, m.getNextUpgradeIndex(30, 30, 60));
        // Integer division drops the remainder: (34 - 30) / 5 = 0, so the index is still 1.
        Assert.Equal(1, m.getNextUpgradeIndex(30, 34, 60));
        // (35 - 30) / 5 + 1 = 2, the first value that moves to the next step.
        Assert.Equal(2, m.getNextUpgradeIndex(30, 35, 60));
        // (59 - 30) / 5 + 1 = 6, and 6 * 500 gives the 3000 below.
        Assert.Equal(6, m.getNextUpgradeIndex(30, 59, 60));
        Assert.Equal(3000, m.getActualUpgradePrice(6, 500));
        // (60 - 45) / 5 + 1 = 4 steps, and 4 * 500 = 2000.
        Assert.Equal(2000, m.updateUpgradePriceForSelection(45, 60, 75));
        // the garage prices the selected car (car 0: all specs at their default 30) from the same rule
        Assert.Equal(500, GarageMaster.instance.speedUpgradePrice);
        Assert.Equal(500, GarageMaster.instance.brakingUpgradePrice);

        // the starting cash is 500: one more is refused and nothing is taken; exactly the cash is paid (and mirrored in PlayerPrefs)
        Assert.Equal(500, m.CurrentCash);
        // 501 is above the 500 cash, so the transaction is refused and the cash is untouched.
        Assert.False(m.upgradeTransaction(501));
        Assert.Equal(500, profile.userCash);
        Assert.True(m.upgradeTransaction(500));
        Assert.Equal(0, profile.userCash);
        // The default -1 tells a missing key apart from a stored 0.
        Assert.Equal(0, PlayerPrefs.GetInt("UserEarningPreff", -1));
        // With 0 cash, a price of 1 is refused but a price of 0 is paid, so the rule is cash >=
        // price.
        Assert.False(m.upgradeTransaction(1));
        Assert.True(m.upgradeTransaction(0));
        Assert.Equal(0, profile.userCash);
    }

    [Fact]
    public void specsGivenToTheRaceCarAreClampedBetweenDefaultAndLimit()
    {
        toGarage();
        // car 0: defaults 30, limits 60; the garage composes the race car's specs through CarSpecifications
        cars.carsDataSlots[0].carSpecs.speed = 200;
        cars.carsDataSlots[0].carSpecs.handling = 5;
        cars.carsDataSlots[0].carSpecs.braking = 45;
        // The garage composes the creator's specs in its frame updates, so the writes above show
        // only after frames run.
        frames(2);
        VehicleCreatorModule v = cars.vehicleCreator;
        Assert.Equal(60, v.speed);
        // Speed 200 is cut to the limit 60, and handling 5 is raised to the default 30.
        Assert.Equal(30, v.handling);
        Assert.Equal(45, v.braking);
        // a limit above 100 is cut to 100 by the container, and the spec then clamps to that
        cars.carsDataSlots[0].carSpecs.speedLimitVal = 150;
        frames(2);
        Assert.Equal(100, cars.carsDataSlots[0].carSpecs.speedLimitVal);
        // The limit 150 becomes 100, so speed 200 now clamps to 100 instead of 60.
        Assert.Equal(100, v.speed);
    }

    [Fact]
    public void firstSlotsStayOpenAndFreeAndResetLocksTheRest()
    {
        start("menu");
        frames(1);
        CarDataSlot[] c = cars.carsDataSlots;
        c[0].carSpecs.isUnlocked = false;
        c[0].carSpecs.price = 100;
        cars.wheelsDataSlots[0].wheelSpecs = new WheelSpecifications(false, 50);
        cars.paintDataSlots[0].paintSpecs.isUnlocked = false;
        cars.paintDataSlots[0].paintSpecs.price = 50;
        c[2].carSpecs.isUnlocked = true;
        cars.wheelsDataSlots[2].wheelSpecs.isUnlocked = true;
        // One frame lets the container apply its slot rules to the values set above.
        frames(1);
        // default slots: open and free; any unlocked item: free; a locked one keeps its price
        Assert.True(c[0].carSpecs.isUnlocked);
        Assert.Equal(0, c[0].carSpecs.price);
        Assert.Equal(new WheelSpecifications(true, 0), cars.wheelsDataSlots[0].wheelSpecs);
        Assert.True(cars.paintDataSlots[0].paintSpecs.isUnlocked);
        Assert.Equal(0, cars.paintDataSlots[0].paintSpecs.price);
        Assert.Equal(0, c[2].carSpecs.price);
        Assert.Equal(0, cars.wheelsDataSlots[2].wheelSpecs.price);
        Assert.Equal(5000, c[1].carSpecs.price);
        Assert.False(c[1].carSpecs.isUnlocked);

        // reset: every car back to its default specs, all but car 0 locked; wheels and paints i>0 locked at 500*i
        c[0].carSpecs.speed = 50;
        c[1].carSpecs.isUnlocked = true;
        c[1].carSpecs.speed = 70;
        c[1].carSpecs.handling = 80;
        c[1].carSpecs.braking = 50;
        cars.paintDataSlots[1].paintSpecs.isUnlocked = true;
        cars.paintDataSlots[1].paintSpecs.price = 0;
        cars.resetContainer();
        Assert.True(c[0].carSpecs.isUnlocked);
        Assert.Equal(30, c[0].carSpecs.speed);
        Assert.False(c[1].carSpecs.isUnlocked);
        Assert.Equal(new ushort[] { 45, 45, 45 }, new[] { c[1].carSpecs.speed, c[1].carSpecs.handling, c[1].carSpecs.braking });
        Assert.False(c[2].carSpecs.isUnlocked);
        Assert.Equal(new WheelSpecifications(true, 0), cars.wheelsDataSlots[0].wheelSpecs);
        // Wheel slot 2 is locked at 500 * 2 = 1000.
        Assert.Equal(new WheelSpecifications(false, 1000), cars.wheelsDataSlots[2].wheelSpecs);
        Assert.False(cars.paintDataSlots[1].paintSpecs.isUnlocked);
        Assert.Equal(500, cars.paintDataSlots[1].paintSpecs.price);
    }

    [Fact]
    public void saveFilesRoundTripAndABadFileMakesNewData()
    {
        start("menu");
        frames(1);
        profile.userCash = 12345;
        profile.highestScoreOneWay = 777;
        profile.highestScoreTwoWays = 888;
        cars.carsDataSlots[1].carSpecs = new CarSpecifications(45, 75, 50, 45, 75, 60, 45, 75, 70, true, 0);
        cars.wheelsDataSlots[2].wheelSpecs = new WheelSpecifications(true, 0);
        cars.paintDataSlots[1].paintSpecs.isUnlocked = true;
        cars.vehicleCreator = new VehicleCreatorModule("Car1", "Wheel2", "Paint1", 50, 60, 70);
        profile.saveContainer();
        cars.saveContainer();

        profile.userCash = 1;
        profile.highestScoreOneWay = profile.highestScoreTwoWays = 2;
        cars.carsDataSlots[1].carSpecs.isUnlocked = false;
        cars.carsDataSlots[1].carSpecs.speed = 45;
        cars.carsDataSlots[1].carSpecs.speedLimitVal = 99;
        cars.wheelsDataSlots[2].wheelSpecs = new WheelSpecifications(false, 1000);
        cars.paintDataSlots[1].paintSpecs.isUnlocked = false;
        cars.vehicleCreator = new VehicleCreatorModule("", "", "", 0, 0, 0);
        // The values changed after the save must all come back from the files.
        profile.loadContainer();
        cars.loadContainer();

        Assert.Equal(new[] { 12345, 777, 888 }, new[] { profile.userCash, profile.highestScoreOneWay, profile.highestScoreTwoWays });
        CarSpecifications s = cars.carsDataSlots[1].carSpecs;
        Assert.True(s.isUnlocked);
        // speedLimitVal was set to 99 after the save, and loading restores the saved 75.
        Assert.Equal(new ushort[] { 50, 60, 70, 45, 75, 0 }, new[] { s.speed, s.handling, s.braking, s.speedDefaultVal, s.speedLimitVal, s.price });
        Assert.Equal(new WheelSpecifications(true, 0), cars.wheelsDataSlots[2].wheelSpecs);
        Assert.True(cars.paintDataSlots[1].paintSpecs.isUnlocked);
        VehicleCreatorModule v = cars.vehicleCreator;
        Assert.Equal("Car1 Wheel2 Paint1 50 60 70", string.Join(" ", v.bodyResourceName, v.wheelResourceName, v.paintResourceName, v.speed, v.handling, v.braking));
        // the car slots' prefab links are not in the file and stay
        Assert.NotNull(cars.carsDataSlots[1].carObject.garageCarPrefab);

        // missing profile, broken cars file, a file of the other type: each load makes new (reset) data and a readable file
        string profilePath = Path.Combine(dataDir, "ProfileData.dat"), carsPath = Path.Combine(dataDir, "CarsData.dat");
        File.Delete(profilePath);
        byte[] bytes = File.ReadAllBytes(carsPath);
        // Keeping only the first half of the bytes leaves a file that cannot be read.
        File.WriteAllBytes(carsPath, bytes[..(bytes.Length / 2)]);
        profile.loadContainer();
        cars.loadContainer();
        // A missing profile is reset to 500 cash and zero scores.
        Assert.Equal(new[] { 500, 0, 0 }, new[] { profile.userCash, profile.highestScoreOneWay, profile.highestScoreTwoWays });
        Assert.False(cars.carsDataSlots[1].carSpecs.isUnlocked);
        Assert.Equal(45, cars.carsDataSlots[1].carSpecs.speed);
        Assert.Equal(new WheelSpecifications(false, 1000), cars.wheelsDataSlots[2].wheelSpecs);
        Assert.True(File.Exists(profilePath));
        string before = log;
        cars.loadContainer();
        // This load reads the file the reset just wrote, so no new data is created.
        Assert.DoesNotContain("[Create report]", log.Substring(before.Length));

        // A profile file in place of the cars file is rejected, so the cars data is created anew
        // and car 2 is locked again.
        File.Copy(profilePath, carsPath, true);
        cars.carsDataSlots[2].carSpecs.isUnlocked = true;
        cars.loadContainer();
        Assert.False(cars.carsDataSlots[2].carSpecs.isUnlocked);
        Assert.Contains("created <b>cars</b>", log.Substring(before.Length));

        // a car slot gone from the asset, a wheel pack and a paint added since the save: the slots both hold load
        cars.carsDataSlots[1].carSpecs.isUnlocked = cars.wheelsDataSlots[2].wheelSpecs.isUnlocked = cars.paintDataSlots[2].paintSpecs.isUnlocked = true;
        cars.saveContainer();
        // Dropping car slots and appending a wheel and a paint mimics an asset changed after the
        // save.
        cars.carsDataSlots = cars.carsDataSlots[..2];
        cars.wheelsDataSlots = cars.wheelsDataSlots.Append(new WheelDataSlot { wheelSpecs = new WheelSpecifications(false, 1500) }).ToArray();
        cars.paintDataSlots = cars.paintDataSlots.Append(new PaintDataSlot { paintSpecs = new PaintSpecifications(false, 1500) }).ToArray();
        cars.carsDataSlots[1].carSpecs.isUnlocked = cars.wheelsDataSlots[2].wheelSpecs.isUnlocked = cars.paintDataSlots[2].paintSpecs.isUnlocked = false;
        before = log;
        cars.loadContainer();
        Assert.DoesNotContain("[Create report]", log.Substring(before.Length));
        // Slots present in both the save and the asset take the saved values.
        Assert.True(cars.carsDataSlots[1].carSpecs.isUnlocked && cars.wheelsDataSlots[2].wheelSpecs.isUnlocked && cars.paintDataSlots[2].paintSpecs.isUnlocked);
        // The wheel appended after the save is not in the file, so it keeps its asset values.
        Assert.Equal(new WheelSpecifications(false, 1500), cars.wheelsDataSlots[3].wheelSpecs);
    }
}
