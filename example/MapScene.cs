// Scenes 2 to 6, maps 0 to 4, as Unity would read them from their files: flat ground, zombies,
// boxes and pickups along a road that grows with the map, the end with its door and target, the
// camera, and the HUD with every panel the run uses.
using Spine.Unity;
using UnityEngine;
using Object = UnityEngine.Object;
using UnityEngine.UI;
using static Build;

static class MapScene
{
    /// <summary>
    /// Road length grows by 75 per map: map 0 ends at x 150 and map 4 at 450.
    /// </summary>
    public static float EndX(int map) => 150 + 75 * map;

    public static void Create(int map)
    {
        float endX = EndX(map);
        GameObject ground = new GameObject("Ground") { layer = GameAssets.GroundLayer };
        // Centred at half the road, with width endX + 400 and height 10, the ground reaches 200
        // past each end and its top lies at y 0; on map 0 it spans x -200 to 350.
        ground.transform.position = new Vector3(endX / 2, -5);
        ground.Add<BoxCollider2D>().size = new Vector2(endX + 400, 10);

        // Slots lie every 12 units from x 25 while x < endX - 10; since x = 25 + 12k, n is 2 + k,
        // so map 0 has ten slots, n 2 to 11 at x 25 to 133.
        for (float x = 25; x < endX - 10; x += 12)
        {
            int n = (int)(x / 12);
            // Slots with n % 4 == 3 hold a box, the rest 1 + n % 3 zombies: n 2 gives three
            // zombies, n 3 a box, n 4 two zombies.
            if (n % 4 == 3) Box(new Vector3(x, 1));
            else Zombies(x, 1 + n % 3);
            // Each slot gets a coin worth 5, five units ahead; coins use the coin layer, the other
            // pickups layer 0.
            Pickup<CoinBonus>("Coin", new Vector3(x + 5, 1.5f), GameAssets.CoinLayer, ClipName.Coin).moneyEarn = 5;
            // Rarer pickups hang on the same n: on map 0 fuel comes once, at n 6 (slot x 73,
            // placed at 81), boost at n 4 and 11, magnet at n 6.
            if (n % 12 == 6) Pickup<FuelBonus>("Fuel", new Vector3(x + 8, 1.5f), 0, ClipName.Gas).fuelEarn = 6;
            if (n % 7 == 4) Pickup<BoostBonus>("BoostFuel", new Vector3(x + 8, 1.5f), 0, ClipName.None).boostEarn = 2;
            if (n % 9 == 6) Pickup<MagnetBonus>("Magnet", new Vector3(x + 9, 1.5f), 0, ClipName.None).duration = 5;
        }

        Transform endPoint = new GameObject("EndPoint").transform;
        // The end point keeps the camera's y 5 and z -10, and the target sits near the ground;
        // once the door closes, GameController drives the car to the target.
        endPoint.position = new Vector3(endX + 12, 5, -10);
        Transform target = new GameObject("Target").transform;
        target.position = new Vector3(endX + 12, 1);
        // Door and Bound are empty objects, created inactive, that CameraFollow takes as
        // transforms.
        GameObject door = new GameObject("Door");
        door.SetActive(false);
        GameObject bound = new GameObject("Bound");
        bound.SetActive(false);

        GameObject cameraObject = new GameObject("Main Camera") { tag = "MainCamera" };
        cameraObject.transform.position = new Vector3(6, 5, -10);
        Camera camera = cameraObject.Add<Camera>();
        camera.orthographicSize = 11;
        CameraFollow follow = cameraObject.Add<CameraFollow>().Set("_bound", bound.transform).Set("_door", door.transform)
            .Set("_endPoint", endPoint).Set("_endX", endX + 12)
            .Set("_speedStartZoom", 30f).Set("_speedMaxZoom", 120f);
        // A 60 by 30 trigger centred on the camera moves with it; obstacles are woken and put to
        // sleep by it, and its kinematic body keeps gravity off it.
        GameObject active = new GameObject("ActiveObstacle");
        active.transform.SetParent(cameraObject.transform, false);
        active.Add<BoxCollider2D>().size = new Vector2(60, 30);
        active.GetComponent<BoxCollider2D>().isTrigger = true;
        active.Add<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
        active.Add<ActiveObstacle>();
        // A trigger strip from y -50 to -30, as wide as the ground, far below the road.
        GameObject sink = new GameObject("DestroyObject");
        sink.transform.position = new Vector3(endX / 2, -40);
        BoxCollider2D sinkCollider = sink.Add<BoxCollider2D>();
        sinkCollider.size = new Vector2(endX + 400, 20);
        sinkCollider.isTrigger = true;
        sink.Add<DestroyObject>();

        // GameController lines the car's body up with this point, and DistanceManager measures
        // from x 0 to endX.
        GameObject start = new GameObject("StartPoint");
        start.transform.position = new Vector3(0, 2.2f);
        Make<GameController>().Set("_startPoint", start.transform).Set("_target", target).Set("_camera", follow);
        Make<DistanceManager>().Set("startX", 0f).Set("endX", endX);
        Hud(endX);
    }

    /// <summary>
    /// A group's zombies stand 1.2 apart, so count 3 at x 25 gives 25, 26.2 and 27.4; a 1 by 2
    /// collider centred at y 1 puts the feet on the ground's top.
    /// </summary>
    public static void Zombies(float x, int count)
    {
        for (int i = 0; i < count; i++)
        {
            GameObject zombie = new GameObject("Zombie") { tag = "Enemy", layer = GameAssets.EnemyLayer };
            zombie.transform.position = new Vector3(x + i * 1.2f, 1);
            zombie.Add<BoxCollider2D>().size = new Vector2(1, 2);
            Rigidbody2D body = zombie.Add<Rigidbody2D>();
            body.bodyType = RigidbodyType2D.Kinematic;
            // Kinematic bodies keep obstacles from falling or being pushed; the zombie's break
            // force 0.6 against the box's 1.5 means less knockback for the car, and only zombies
            // pay, 10 each.
            zombie.Add<Obstacle>().Set("_breakForce", 0.6f).Set("_clipName", ClipName.Zombie).Set("_money", 10)
                .Set("_body", body).Set("_anim", zombie.Add<Animator>());
            zombie.GetComponent<Animator>().enabled = false;
        }
    }

    public static void Box(Vector3 at)
    {
        GameObject box = new GameObject("Box") { tag = "Obstacle" };
        box.transform.position = at;
        box.Add<BoxCollider2D>().size = new Vector2(2, 2);
        Rigidbody2D body = box.Add<Rigidbody2D>();
        body.bodyType = RigidbodyType2D.Kinematic;
        box.Add<Obstacle>().Set("_breakForce", 1.5f).Set("_clipName", ClipName.Box).Set("_money", 0).Set("_body", body);
    }

    /// <summary>
    /// Builds any Bonus with a trigger circle and its sound clip, returning the component so the
    /// caller sets its amount; Bonus.Destroy later turns these colliders off.
    /// </summary>
    public static T Pickup<T>(string name, Vector3 at, int layer, ClipName clip) where T : Bonus
    {
        GameObject go = new GameObject(name) { layer = layer };
        go.transform.position = at;
        CircleCollider2D collider = go.Add<CircleCollider2D>();
        collider.isTrigger = true;
        return go.Add<T>().Set("_clipName", clip);
    }

    static void Hud(float endX)
    {
        Canvas canvas = Make<Canvas>(null, "UIController");
        UIController ui = canvas.gameObject.Add<UIController>();
        // Each gauge gets a fill image, an optional label and a reverse flag; only the speed gauge
        // gets text, and none is reversed.
        GaugeUI Gauge(string name, bool withText, bool reverse = false)
        {
            GameObject go = Go(name, canvas);
            return go.Add<GaugeUI>().Set("_gaugeImage", Fill(name + "Fill", go, 1))
                .Set("_gaugeText", withText ? Label(name + "Text", go) : null).Set("_reverse", reverse);
        }

        GameObject combo = Go("ComboUI", canvas);
        GameObject comboObject = Go("Combo", combo, false);
        ComboUI comboUi = combo.Add<ComboUI>().Set("_comboObject", comboObject).Set("_anim", comboObject.Add<Animator>())
            .Set("_comboText", Label("ComboCount", comboObject)).Set("_time", Fill("ComboTime", comboObject));

        GameObject count = Go("CountDownUI", canvas, false);
        // Four count animations at indexes 0 to 3, named Go, Count1, Count2 and Count3;
        // GameController's countdown passes 3, 2, 1 and then 0.
        CountDownUI countDown = count.Add<CountDownUI>().Set("_animations", Many(4, i =>
        {
            GameObject number = Go(i == 0 ? "Go" : "Count" + i, count);
            return number.Add<Animation>();
        }));

        GameObject warning = Go("WarningUI", canvas);
        SkeletonAnimation spine = Go("WarningSpine", warning).Add<SkeletonAnimation>();
        spine.skeletonDataAsset = GameAssets.Warning;
        WarningUI warningUi = warning.Add<WarningUI>().Set("_spineAnim", spine)
            .Set("_amazing", Go("Awesome", warning).Add<Animation>()).Set("_woa", Go("Woa", warning).Add<Animation>())
            .Set("_ahaha", Go("Amazing", warning).Add<Animation>()).Set("_audio", warning.Add<AudioSource>())
            .Set("_ahahaClip", Clip("ahaha")).Set("_woahClip", Clip("woah")).Set("_awesomeClip", Clip("awesome")).Set("_kaboomClip", Clip("kaboom"));

        GameObject magnet = Go("MagnetUI", canvas);
        GameObject magnetBg = Go("MagnetTime", magnet, false);
        MagnetUI magnetUi = magnet.Add<MagnetUI>().Set("_mask", Fill("MagnetMask", magnetBg)).Set("_bg", magnetBg);

        DistanceNodeUI node = Go("DistanceNodeUI", canvas).Add<DistanceNodeUI>();
        node.endX = 300;

        // The garage's mission panel builder is reused; GameController shows it while counting
        // down, hides it at the start, and shows it again at the end with OnPanelClose leading on.
        MissionUI missions = GarageScene.MissionPanel(canvas, true);

        GameObject distance = Go("DistanceUI", canvas, false);
        DistanceUI distanceUi = distance.Add<DistanceUI>();
        Button x2 = Clickable("DoubleReward", distance, distanceUi.OnClick);
        distanceUi.Set("_audio", distance.Add<AudioSource>()).Set("_x2Money", x2).Set("_x2Prices", Label("DoubleRewardText", x2))
            .Set("slider", Fill("DistanceBar", distance)).Set("_distanceValue", Label("DistanceGold", distance))
            .Set("_zombieValue", Label("ZombieGold", distance)).Set("_missionValueText", Label("MissionGold", distance))
            .Set("_totalValue", Label("TotalGold", distance))
            .Set("_replay", Clickable("Replay", distance, ui.Replay).gameObject)
            .Set("_gara", Clickable("Garage", distance, ui.BackToGara).gameObject)
            .Set("_next", Clickable("Next", distance, ui.NextMap).gameObject)
            .Set("_rate", Clickable("RateGame", distance, ui.Rate).gameObject);
        Child(distance, "RateGame").SetActive(false);

        SettingPanelOnOff setting = GarageScene.Settings(canvas, false);
        Clickable("Pause", canvas, ui.OpenSettingPanel);
        Clickable("ClosePause", missions, ui.ClosetSettingPanel);

        ui.Set("_setting", setting).Set("_mission", missions).Set("_warning", warningUi).Set("_magnet", magnetUi)
            .Set("_combo", comboUi).Set("_count", countDown).Set("_distanceUI", distanceUi).Set("_distanceNodeUI", node)
            .Set("_bullet", Label("Bullet", canvas));
        ui.fuelGauge = Gauge("FuelGauge", false);
        ui.speedGauge = Gauge("SpeedGauge", true);
        ui.boostGauge = Gauge("BoostGauge", false);
    }
}
