// Stand-in for the editor-made race prefabs (road tiles of each world, traffic cars): blank placeholders.
using System.Collections.Generic;
using Assets.Source.DataControl.GameData;
using Assets.Source.DataControl.Traffic;
using Assets.Source.Game.Components;
using Assets.Source.TileControl.Base;
using Assets.Source.TileControl.Components;
using Assets.Source.TileControl.Tiles;
using Assets.Source.Utilities;
using Assets.Source.Vehicles.Components;
using Assets.Source.Vehicles.TrafficCars;
using UnityEngine;

public static class RacePrefabs
{
    // the road: five lanes, the car starting in the middle one (the left two oncoming in two-way traffic)
    public static readonly float[] lanes = { -5f, -2.5f, 0f, 2.5f, 5f };
    public const float tileLength = 60f, roadEdge = 5f;
    // heights of the boxes stand in for the layer matrix: the opposite-direction trigger (y -0.1..0.1) meets only the
    // player's car (0.075..1.475), not the traffic (0.2..1.5) nor the disable triggers (0.5..1.5); a change-lane
    // trigger (1.4..1.5) meets the traffic bodies but not their overtake triggers (0.2..1.3)
    static readonly Vector3 body = new Vector3(0f, 0.85f, 0f);

    public static void fill(GameDataContainer gameData, TrafficResourcesContainer traffic)
    {
        gameData.tilesWorldA_Prefabs = new BaseTile[] { tile<GrassTile>("GrassTile") };
        gameData.tilesWorldB_Prefabs = new BaseTile[] { tile<DesertTile>("DesertTile") };
        gameData.tilesWorldC_Prefabs = new BaseTile[] { tile<SpecificTile>("SpecificTile") };
        traffic.trafficCars = new List<TrafficCar>
        {
            trafficCar("TrafficSedan", 4.2f, 14f), trafficCar("TrafficVan", 5f, 11f), trafficCar("TrafficTruck", 7f, 8f)
        };
    }

    static T tile<T>(string name) where T : BaseTile
    {
        GameObject root = new GameObject(name);
        T tile = root.AddComponent<T>();
        tile.connectionPoint = child(root, "ConnectionPoint", new Vector3(0f, 0f, tileLength)).transform;
        tile.edgePoint = child(root, "EdgePoint", new Vector3(roadEdge, 0f, 0f)).transform;
        // TilesTrigger sends the tile to the front once the car is past this point (the tile's end)
        GameObject trigger = child(root, "TilesTrigger", new Vector3(0f, -10f, tileLength + 5f));
        trigger.AddComponent<TilesTrigger>().rootGameObject = root;
        box(trigger, Vector3.zero, new Vector3(10f, 1f, 1f));
        // over the oncoming lanes, a gap longer than a car between tiles (so leaving one comes before entering the next)
        GameObject opposite = child(root, "OppositeDirectionTrigger", new Vector3(-3.75f, 0f, tileLength / 2f));
        opposite.AddComponent<OppositeDirectionTrigger>();
        box(opposite, Vector3.zero, new Vector3(5f, 0.2f, tileLength - 8f));
        return tile;
    }

    static TrafficCar trafficCar(string name, float length, float speed)
    {
        GameObject root = new GameObject(name);
        root.tag = "TrafficCarTag";
        root.layer = (int)PhysicsLayer.TRAFFIC_CARS;
        box(root, body, new Vector3(1.8f, 1.3f, length));
        TrafficCar car = root.AddComponent<TrafficCar>();
        car.speed = speed;
        // close overtakes: the player's car passing clear of this car's side (0.9 + its 1.8 width) and within 1.1 of that (a zone beside each side)
        foreach (float side in new[] { -3.25f, 3.25f })
        {
            GameObject overtake = child(root, "OvertakeTrigger", new Vector3(side, 0f, 0f));
            box(overtake, new Vector3(0f, 0.75f, 0f), new Vector3(1.1f, 1.1f, length));
            overtake.AddComponent<OvertakeTrigger>();
        }
        // a car in this box ahead makes it move over to a near lane
        GameObject changeLane = child(root, "ChangeLaneTrigger", new Vector3(0f, 0f, length / 2f + 4.1f));
        box(changeLane, new Vector3(0f, 1.45f, 0f), new Vector3(1.8f, 0.1f, 8f));
        changeLane.AddComponent<ChangeLaneTrigger>();
        return car;
    }

    static GameObject child(GameObject parent, string name, Vector3 localPosition)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent.transform, false);
        go.transform.localPosition = localPosition;
        return go;
    }

    static void box(GameObject go, Vector3 center, Vector3 size)
    {
        BoxCollider b = go.GetComponent<BoxCollider>();
        if (b == null) { b = go.AddComponent<BoxCollider>(); }
        b.center = center;
        b.size = size;
    }
}
