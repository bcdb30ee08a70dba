using System.Collections.Generic;
using Assets.Source.DataControl.GameData;
using Assets.Source.Game.Components;
using Assets.Source.Game.Race;
using Assets.Source.TileControl.Base;
using Assets.Source.TileControl.Master;
using Assets.Source.Vehicles.Base;
using Assets.Source.Vehicles.Components;
using Assets.Source.Vehicles.TrafficCars;
using UnityEngine;
using Xunit;

// The rules under the race jobs, run in the host's race scene with car 0 (speed limit 60, braking 30, gear ratios of GameAssets).
public class RaceRulesTests : GameTest
{
    BasePlayerCar car { get { return RaceMaster.instance.playerCarReference; } }
    RaceMaster race { get { return RaceMaster.instance; } }

    // the race scene; traffic held back (it only starts above startSpawnSpeed) so that only the test's cars meet the player
    void startRace(GameDataContainer.GAME_TYPE type = GameDataContainer.GAME_TYPE.ONE_WAY, float minimalRawSpeed = 10f)
    {
        start("race");
        GameAssets.gameData.gameType = type;
        GameAssets.gameData.minimalRawSpeed = minimalRawSpeed;
        // A spawn speed no car reaches, so no traffic comes out on its own.
        GameAssets.gameData.startSpawnSpeed = 10000f;
        wait(1f);
        Assert.NotNull(car);
    }

    void drive(float vertical, float seconds)
    {
        Player.setAxis("Vertical", vertical);
        wait(seconds);
    }

    // a pooled traffic car put beside (dx) the player's car, driving with it (spawn point 4) or oncoming (spawn point 0 in two-way)
    TrafficCar traffic(int index, float dx, float speed, bool oncoming = false)
    {
        TrafficCar t = TrafficMaster.instance.trafficCarsPool[index].GetComponent<TrafficCar>();
        t.speed = speed;
        // Spawn point 0 is the oncoming lane in two-way, spawn point 4 a lane driving with the
        // player.
        t.setSpawnReference(TrafficMaster.instance.spawnPoints[oncoming ? 0 : 4]);
        Vector3 p = car.transform.position;
        // Level with the player's car, dx to the side.
        t.transform.position = new Vector3(p.x + dx, 0f, p.z);
        t.gameObject.SetActive(true);
        return t;
    }

    [Fact]
    public void gearsChangeAtTheThresholdsOfTheCarsTopSpeed()
    {
        // no minimal speed, so that the car slows down into the first gears too
        startRace(GameDataContainer.GAME_TYPE.ONE_WAY, 0f);
        // real thresholds: 2.2 * 60 / 21 * (1, 3, 6, 10, 15, 21) = 6.29, 18.86, 37.71, 62.86, 94.29, 132 (km/h, truncated)
        (float raw, int gear)[] cases = { (10f, 3), (17f, 3), (17.5f, 4), (28.5f, 4), (29f, 5), (42.8f, 5), (43.3f, 6), (60f, 6), (10f, 3), (6f, 2), (2f, 1) };
        foreach (var c in cases)
        {
            // The first frame may change the speed (coast drop, minimal speed), so it is set again
            // before the frame that picks the gear. Raw 17.5 is 38.5 km/h, over 37.71, so gear 4.
            car.RawDrivingSpeed = c.raw;
            frames(1);
            car.RawDrivingSpeed = c.raw;
            frames(1);
            Assert.True(c.gear == car.CurrentRealGear, "raw " + c.raw + ": gear " + car.CurrentRealGear + ", expected " + c.gear);
            // The raw gear counts from 0: real gear 3 is raw 2.
            Assert.Equal(c.gear - 1, car.CurrentRawGear);
        }
    }

    [Fact]
    public void speedStaysBetweenTheMinimumAndTheCarsLimit()
    {
        startRace();
        // braking and the coast drop cannot go under minimalRawSpeed 10
        drive(-1f, 3f);
        Assert.Equal(10f, car.RawDrivingSpeed, 4);
        // gas in gear 3: + ratio 1.8 * map(limit 60 → 10..20 = 16) per second
        float before = car.RawDrivingSpeed;
        drive(1f, 1f / 60f);
        // 1.8 × 16 / 60 = 0.48 more in one frame.
        Assert.Equal(before + 1.8f * 16f / 60f, car.RawDrivingSpeed, 4);
        // held gas stops at the car's speed limit (raw 60, 132 shown)
        drive(1f, 15f);
        Assert.Equal(60f, car.RawDrivingSpeed);
        // Raw 60 × 2.2 = 132 km/h.
        Assert.Equal(132, car.carDashboard.actualRealSpeed);
        // braking: map(braking 30 → 0.5..1.5 = 0.8) * amplifier 1 per second, plus the coast drop 0.1
        drive(-1f, 1f / 60f);
        // (0.8 + 0.1) / 60 = 0.015 less in one frame.
        Assert.Equal(60f - 0.9f / 60f, car.RawDrivingSpeed, 4);
        // no input: only the coast drop
        before = car.RawDrivingSpeed;
        drive(0f, 1f);
        Assert.Equal(before - 0.1f, car.RawDrivingSpeed, 3);
    }

    [Fact]
    public void trackersScoreDistanceSpeedOppositeLaneAndOvertakeCombos()
    {
        startRace(GameDataContainer.GAME_TYPE.TWO_WAYS);
        Collider body = car.GetComponent<Collider>();
        OppositeDirectionTrigger opposite = find<OppositeDirectionTrigger>();
        Assert.True(opposite.gameObject.activeSelf);

        // slow (real 21 < 60): only the distance grows, even on the opposite lanes
        drive(-1f, 2f);
        opposite.OnTriggerEnter(body);
        int distance = race.DistanceTraveled, distanceScore = race.DistanceScore, high = race.HighSpeedScore, opp = race.OppositeDirScore;
        drive(-1f, 5f);
        // At raw 10 the distance grows 10 per second: 5 s gives 50.
        Assert.Equal(distance + 50, race.DistanceTraveled);
        Assert.Equal(new[] { distanceScore, high, opp }, new[] { race.DistanceScore, race.HighSpeedScore, race.OppositeDirScore });

        // at the top speed (real 132): distance and its score 60/s, high speed and opposite lanes 50/s each
        drive(1f, 15f);
        distance = race.DistanceTraveled; distanceScore = race.DistanceScore; high = race.HighSpeedScore; opp = race.OppositeDirScore;
        float highTime = race.HighSpeedTime, oppTime = race.OppositeDirTime;
        drive(1f, 10f);
        // At raw 60, 10 s adds 600 to distance and its score. 50/s adds 500 each to high speed and
        // opposite lanes.
        Assert.Equal(new[] { distance + 600, distanceScore + 600, high + 500, opp + 500 },
                     new[] { race.DistanceTraveled, race.DistanceScore, race.HighSpeedScore, race.OppositeDirScore });
        Assert.Equal(highTime + 10f, race.HighSpeedTime, 1);
        Assert.Equal(oppTime + 10f, race.OppositeDirTime, 1);
        // back on the own lanes: no more opposite score
        opposite.OnTriggerExit(body);
        opp = race.OppositeDirScore;
        drive(1f, 2f);
        Assert.Equal(opp, race.OppositeDirScore);
        // a tracker taken off the triggers follows them no more
        OppositeDirectionTracker off = new OppositeDirectionTracker();
        off.unsubscribe();
        opposite.OnTriggerEnter(body);
        // The unsubscribed tracker is not switched on by the trigger.
        Assert.False(off.IsEnabled);
        opposite.OnTriggerExit(body);

        // close overtakes: 200 x combo (1, 2, 3) while each comes within 3 s of the last; then the combo starts again
        int[] expected = { 200, 600, 1200, 1400 };
        for (int i = 0; i < 4; i++)
        {
            // Each car is 2.5 to the side and slower than the player, so the player passes it
            // close.
            traffic(i, 2.5f, 12f);
            wait(i == 2 ? 3.5f : 1f);
            Assert.Equal(i + 1, race.CloseOvertakes);
            Assert.Equal(expected[i], race.OvertakesScore);
        }
        // a car's zone pays once in 3 s, once more after them, then holds for 3 s again
        OvertakeTrigger zone = traffic(4, 20f, car.RawDrivingSpeed).GetComponentInChildren<OvertakeTrigger>();
        frames(1);
        int[] paid = new int[3];
        for (int k = 0; k < 3; k++)
        {
            // Two entries in the same frame pay once.
            zone.OnTriggerEnter(body);
            zone.OnTriggerEnter(body);
            paid[k] = race.CloseOvertakes;
            wait(k == 0 ? 3.2f : 0.1f);
        }
        // 5 on the first entry, 6 after 3.2 s, still 6 when entered again 0.1 s later.
        Assert.Equal(new[] { 5, 6, 6 }, paid);
        Assert.True(race.IsGameOn);
    }

    [Fact]
    public void aPassedTileGoesToTheFrontOfTheRoad()
    {
        startRace();
        List<BaseTile> tiles = find<TilesMaster>().tiles;
        Assert.Equal(3, tiles.Count);
        float carZ = car.transform.position.z;
        Player.setAxis("Vertical", 1f);
        // tiles 0, 1, 2, 0, 1, 2 in turn: each, once its trigger (tile length + 5 from its start) is behind the car,
        // goes one tile length past the one before it in the list (the front of the road)
        float length = RacePrefabs.tileLength;
        for (int n = 0; n < 6; n++)
        {
            BaseTile t = tiles[n % 3], before = tiles[(n + 2) % 3];
            float z = t.transform.position.z;
            for (int f = 0; f < 1200 && t.transform.position.z <= z; f++)
            {
                z = t.transform.position.z;
                frames(1);
            }
            // Recycled within 1.01 of the car's z.
            Assert.True(z + length + 5f < carZ + 1.01f && z + length + 5f > carZ - 1.01f, "tile " + t.name + " recycled at z " + z);
            Assert.Equal(before.transform.position.z + length, t.transform.position.z, 2);
            for (int i = 0; i < 3; i++)
            {
                Assert.True(tiles[i] == t || tiles[i].transform.position.z < t.transform.position.z, "tile " + t.name + " is not in front");
            }
        }
    }

    [Fact]
    public void aChangeLaneTriggerLeftByTheLastCarStaysClear()
    {
        startRace();
        // a traffic car off the road beside the player, at its speed: nothing but its own colliders near its trigger
        ChangeLaneTrigger ahead = traffic(0, 20f, car.RawDrivingSpeed).GetComponentInChildren<ChangeLaneTrigger>();
        Collider other = car.GetComponent<Collider>();
        frames(1);
        ahead.OnTriggerEnter(other);
        // While the car's collider is inside, the perimeter is not clear.
        Assert.False(ahead.IsPerimeterClear);
        ahead.OnTriggerExit(other);
        wait(2.5f);
        Assert.True(ahead.IsPerimeterClear);
    }

    [Fact]
    public void trafficHitsUnderTheAllowedSpeedDifferenceAndCrashesOverIt()
    {
        startRace(GameDataContainer.GAME_TYPE.TWO_WAYS);
        int hits = 0, accidents = 0;
        onTrafficCar onHit = () => hits++, onAccident = () => accidents++;
        TrafficCar.onHit += onHit;
        TrafficCar.onAccident += onAccident;
        try
        {
            // player raw 20; crash when the raw difference (a sum for an oncoming car) * 2.2 > allowedMaximumOfSpeedDifference 10
            (float speed, bool oncoming, bool crash)[] cases =
            {
                (16f, false, false), (24.5f, false, false), (15.6f, false, false),
                (15.4f, false, true), (25f, false, true), (18f, true, true)
            };
            // Player raw 20. 16: 4 × 2.2 = 8.8, hit. 24.5: 9.9, hit. 15.6: 9.68, hit. 15.4: 10.12,
            // crash. 25: 11, crash. Oncoming 18: 38 × 2.2 = 83.6, crash.
            int expectedHits = 0, expectedAccidents = 0;
            for (int i = 0; i < cases.Length; i++)
            {
                var c = cases[i];
                if (c.crash) { expectedAccidents++; } else { expectedHits++; }
                // Reset each case, since a hit or crash may change the player's speed.
                car.RawDrivingSpeed = 20f;
                TrafficCar t = traffic(i, 0f, c.speed, c.oncoming);
                frames(2);
                Assert.True(hits == expectedHits && accidents == expectedAccidents,
                            "case " + i + " (speed " + c.speed + "): hits " + hits + ", accidents " + accidents);
                // a crash takes the control away
                Assert.Equal(expectedAccidents == 0, car.IsControllable);
                // Taken off the road before the next case, so one car meets the player at a time.
                t.gameObject.SetActive(false);
                frames(1);
            }
            Assert.Equal(3, hits);
            Assert.Equal(3, accidents);
            // the first crash ends the race after its 2 s
            wait(2.1f);
            Assert.False(race.IsGameOn);
        }
        finally
        {
            // The handlers are static events, so they are removed even when an assert fails.
            TrafficCar.onHit -= onHit;
            TrafficCar.onAccident -= onAccident;
        }
    }
}
