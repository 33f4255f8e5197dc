// The example's side of Unity's asset files: cars with their prefabs, price and upgrade tables,
// parts, missions, daily gifts and the GameSettings template, registered under their Resources
// paths. The numbers are plausible and in the game's own scale; the art is blank placeholders.
using System;
using System.Linq;
using Spine.Unity;
using UnityEngine.Audio;
using UnityEngine;
using static Build;

static class GameAssets
{
    /// <summary>
    /// These are layer numbers, turned into masks by shifting: ground 1 &lt;&lt; 8 = 256, enemy 1
    /// &lt;&lt; 9 = 512.
    /// </summary>
    public const int GroundLayer = 8, EnemyLayer = 9, CoinLayer = 16;
    /// <summary>
    /// CarNames, CarPrices and PriceScale are indexed by car and must keep the same six entries in
    /// the same order.
    /// </summary>
    public static readonly string[] CarNames = { "Sedan", "Motorbike", "Lambo", "Suv", "Heavy", "Tank" };
    static readonly int[] CarPrices = { 0, 1500, 5000, 12000, 30000, 80000 };
    static readonly float[] PriceScale = { 1, 2.5f, 6, 15, 40, 100 };
    /// <summary>
    /// PartCounts and PriceBase are indexed by part type in the order engine, gearbox, wheels,
    /// zombiekit, gun, boost, fuel, the same order as Part's kinds and PriceTable's rows.
    /// </summary>
    static readonly int[] PartCounts = { 3, 3, 3, 2, 10, 10, 10 };
    static readonly int[] PriceBase = { 100, 120, 80, 150, 60, 90, 50 };

    public static GameSettings Template;
    public static MissionData Missions;
    public static DailyGiftData DailyGifts, SecondDailyGifts;
    public static SkeletonDataAsset Story, Warning;
    public static AudioMixer Music, Sound;
    /// <summary>
    /// This field is filled when the class initialises, not in Register, with sprites map0 to map4.
    /// </summary>
    public static Sprite[] MapSprites = Many(5, i => Sprite("map" + i));

    public static void Register()
    {
        // These seven upgrade assets are built once and shared by every car.
        UpgradeData[] upgrades = Many(7, i => ScriptableObject.CreateAsset<UpgradeData>(((PartType)i).ToString(), u =>
        {
            u.type = (PartType)i;
            u.parts = Many(PartCounts[i], p => Part(i, p));
        }));
        for (int c = 0; c < CarNames.Length; c++)
        {
            // The copy gives each lambda its own car index, including the prefab builder handed to
            // Engine.BuildAsset.
            int car = c;
            CarData data = ScriptableObject.CreateAsset<CarData>(CarNames[c], d =>
            {
                d.carIndex = Math.Min(car, 4); // five maps: the tank unlocks with the last, as the heavy car does
                d.carName = CarNames[car];
                // The text uses the capped index, so the tank also reads "finish map 4 to unlock".
                d.cantBuyDecs = "finish map " + d.carIndex + " to unlock";
                d.price = ScriptableObject.CreateAsset<BaseCarPrice>(CarNames[car] + "Price",
                    p => p.DataArray = new[] { new CarPriceData { Price = CarPrices[car] } });
                d.upgradePrices = PriceTable(car);
                d.upgrade = upgrades;
                d.prefab = Engine.BuildAsset(() => Car(car));
            });
            // Each car is found under "UpgradeData/" plus its name, such as "UpgradeData/Tank".
            Resources.Register("UpgradeData/" + CarNames[c], data);
        }

        Template = ScriptableObject.CreateAsset<GameSettings>("GameSettings", s => s.PlayerInfo.resouce.gold = 500);
        Missions = ScriptableObject.CreateAsset<MissionData>("Missions", m => m.dataArray = new[]
        {
            Mission(MissionKind.KillOneTime, "kill 15 zombies in one run", 15, 150),
            Mission(MissionKind.TotalKill, "kill 100 zombies", 100, 400),
            Mission(MissionKind.Combo10OneTime, "make a 10 combo", 1, 200),
            Mission(MissionKind.Combo20OneTime, "make a 20 combo", 1, 400),
            Mission(MissionKind.Combo30OneTime, "make a 30 combo", 1, 800),
            Mission(MissionKind.Combo40OneTime, "make a 40 combo", 1, 1500),
            Mission(MissionKind.Combo10Total, "make a 10 combo 5 times", 5, 500),
            Mission(MissionKind.Combo20Total, "make a 20 combo 5 times", 5, 1000),
            Mission(MissionKind.Combo30Total, "make a 30 combo 3 times", 3, 1500),
            Mission(MissionKind.Combo40Total, "make a 40 combo 3 times", 3, 3000),
        });
        // The first cycle's seventh day is 0, which Gifts turns into the car reward; the second
        // cycle is all gold.
        DailyGifts = Gifts("DailyGift", new[] { 100, 200, 300, 400, 500, 700, 0 });
        SecondDailyGifts = Gifts("DailyGiftAfterOneCircle", new[] { 200, 300, 400, 500, 600, 800, 1000 });
        Music = new AudioMixer { name = "Music" };
        Sound = new AudioMixer { name = "Sound" };
        Story = Skeleton("Story", ("animation", 1.5f));
        Warning = Skeleton("Warning", ("ammo", 1f), ("boost", 1f), ("fuel", 1f), ("kaboom", 1f));
    }

    static PartData Part(int type, int level)
    {
        Type[] kinds = { typeof(EnginePart), typeof(GearboxPart), typeof(WheelsPart), typeof(ZombiekitPart), typeof(GunPart), typeof(BoostPart), typeof(FuelPart) };
        var part = (PartData)ScriptableObject.CreateInstance(kinds[type]);
        // Levels count from 0 but display from 1, so Part(0, 2) is level 3.
        part.name = (PartType)type + " " + (level + 1);
        part.desc = $"{(PartType)type} level {level + 1}";
        part.icon = Sprite(part.name);
        return part;
    }

    static Mission Mission(MissionKind kind, string decs, int max, int price) =>
        new Mission { kind = kind, decs = decs, maxTime = max, price = price };

    /// <summary>Gold each day; a 0 is the car reward (car 1).</summary>
    static DailyGiftData Gifts(string name, int[] gold) => ScriptableObject.CreateAsset<DailyGiftData>(name, d => d.Set("_rewards",
        gold.Select(g => new DailyGiftReward { DlRewardType = g > 0 ? DLRewardType.Gold : DLRewardType.Car, goldAmount = g, carIndex = 1 }).ToArray()));

    static SkeletonDataAsset Skeleton(string name, params (string name, float duration)[] animations) =>
        ScriptableObject.CreateAsset<SkeletonDataAsset>(name, s =>
            s.data.Animations.Items = animations.Select(a => new Spine.Animation(a.name, a.duration)).ToArray());

    /// <summary>Row r holds the price of going from level r to r + 1.</summary>
    static BaseUpgradePrice PriceTable(int car)
    {
        // The price is rounded to tens: sedan engine row 3 gives 100 * 4^1.5 = 800, and tank gun
        // row 9 gives 100 * 50 * 31.62 / 10 = 15811.4, which becomes 158110.
        int Price(int cat, int row) => (int)Math.Round(PriceScale[car] * PriceBase[cat] * Math.Pow(row + 1, 1.5) / 10) * 10;
        // Row returns the object it was given, which makes the casts back to each concrete row
        // type below valid.
        IUpgradePrice Row(IUpgradePrice p, int r)
        {
            p.Engine = Price(0, r); p.Gearbox = Price(1, r); p.Wheels = Price(2, r); p.Zombiekit = Price(3, r);
            p.Gun = Price(4, r); p.Boost = Price(5, r); p.Fuel = Price(6, r);
            return p;
        }
        string name = CarNames[car] + "Prices";
        // Every car has its own table type; any index past 4 gets the tank's.
        switch (car)
        {
            // Ten rows cover the steps from level 0 to 1 through 9 to 10.
            case 0: return ScriptableObject.CreateAsset<UpgradePriceSedan>(name, t => t.dataArray = Many(10, r => (UpgradePriceSedanData)Row(new UpgradePriceSedanData(), r)));
            case 1: return ScriptableObject.CreateAsset<UpgradePriceMotorbike>(name, t => t.dataArray = Many(10, r => (UpgradePriceMotorbikeData)Row(new UpgradePriceMotorbikeData(), r)));
            case 2: return ScriptableObject.CreateAsset<UpgradePriceLambo>(name, t => t.dataArray = Many(10, r => (UpgradePriceLamboData)Row(new UpgradePriceLamboData(), r)));
            case 3: return ScriptableObject.CreateAsset<UpgradePriceSuv>(name, t => t.dataArray = Many(10, r => (UpgradePriceSuvData)Row(new UpgradePriceSuvData(), r)));
            case 4: return ScriptableObject.CreateAsset<UpgradePriceHeavy>(name, t => t.dataArray = Many(10, r => (UpgradePriceHeavyData)Row(new UpgradePriceHeavyData(), r)));
            default: return ScriptableObject.CreateAsset<UpgradePriceTank>(name, t => t.dataArray = Many(10, r => (UpgradePriceTankData)Row(new UpgradePriceTankData(), r)));
        }
    }

    /// <summary>Level r of each part: gearbox in hundreds of degrees a second, fuel and boost in seconds, gun in bullets.</summary>
    static UpgradeValue ValueTable(int car) => ScriptableObject.CreateAsset<UpgradeValue>(CarNames[car] + "Values", t =>
        t.dataArray = Many(10, r => new UpgradeValueData
        {
            Engine = 1 + r, Gearbox = 8 + 2 * r + car, Wheels = 0.4f + 0.2f * r, Zombiekit = 1 + r,
            Gun = 5 + 5 * r, Boost = 2 + 0.5f * r, Fuel = 12 + 3 * r + 2 * car,
        }));

    /// <summary>
    /// The car prefab: child 0 the body (as GarageUI's CarJump reads), then the two wheels on
    /// wheel joints. Bodies stay frozen until CarControl.AssignProperty frees them.
    /// </summary>
    static GameObject Car(int car)
    {
        var root = new GameObject(CarNames[car]);
        Rigidbody2D Body(GameObject go, float mass)
        {
            Rigidbody2D rb = go.Add<Rigidbody2D>();
            rb.mass = mass;
            rb.drag = 0.3f;
            rb.constraints = RigidbodyConstraints2D.FreezeAll;
            return rb;
        }
        GameObject Part(string name, Transform parent, Vector3 at, bool active = true)
        {
            GameObject go = Go(name, parent, active);
            go.transform.localPosition = at;
            go.Add<SpriteRenderer>();
            return go;
        }

        GameObject body = Part("Body", root.transform, new Vector3(0, 2.2f));
        Rigidbody2D bodyRigid = Body(body, 10);
        body.Add<BoxCollider2D>().size = new Vector2(3, 1);
        ChildCollider bodyCollider = body.Add<ChildCollider>();
        var wheels = new[] { Part("WheelBack", root.transform, new Vector3(-1.3f, 1)), Part("WheelFront", root.transform, new Vector3(1.3f, 1)) };
        var joints = new WheelJoint2D[2];
        for (int i = 0; i < 2; i++)
        {
            // Wheels are frozen at build like the body.
            Body(wheels[i], 1);
            wheels[i].Add<CircleCollider2D>().radius = 1;
            wheels[i].Add<ChildCollider>();
            // The joints sit on the body, each anchored 1.3 to the side and 1.2 down; from the
            // body at height 2.2 this is height 1, where the wheels are.
            joints[i] = body.Add<WheelJoint2D>();
            joints[i].connectedBody = wheels[i].GetComponent<Rigidbody2D>();
            joints[i].anchor = new Vector2(i == 0 ? -1.3f : 1.3f, -1.2f);
        }
        // CheckAir sits 2.1 below the body's centre and starts disabled.
        BoxCollider2D checkAir = Part("CheckAir", body.transform, new Vector3(0, -2.1f)).Add<BoxCollider2D>();
        checkAir.size = new Vector2(3, 0.6f);
        checkAir.enabled = false;

        GameObject gun = Part("Gun", body.transform, new Vector3(0.5f, 0.7f), false);
        GunEffect gunEffect = gun.Add<GunEffect>().Set("_anim", gun.Add<Animation>());
        GameObject boost = Part("Boost", body.transform, new Vector3(-1.7f, 0), false);
        GameObject flame = Part("Flame", boost.transform, new Vector3(-0.5f, 0), false);
        BoostEffect boostEffect = boost.Add<BoostEffect>().Set("_child", flame).Set("_particle", flame.Add<ParticleSystem>());
        // Both kits share one spot; only kits[1] is made droppable below.
        GameObject[] kits = Many(2, i => Part("ZombieKit" + i, body.transform, new Vector3(1.6f, 0), false));
        DropableObject Drop(GameObject go) => go.Add<DropableObject>();
        DropableObject firstDoor = Drop(Part("FirstDoor", body.transform, new Vector3(-0.5f, 0)));
        DropableObject secondDoor = Drop(Part("SecondDoor", body.transform, new Vector3(0.5f, 0)));

        AudioSource Audio(string name) => Go(name, body.transform).Add<AudioSource>();
        MagnetManager magnet = body.Add<MagnetManager>();
        // Each car gets its own value table: sedan level 0 has gearbox 8 and fuel 12, and tank
        // level 9 has gearbox 31 and fuel 49.
        CarProperty property = root.Add<CarProperty>()
            .Set("_upgradeData", ValueTable(car))
            .Set("_wheelSprites", Many(3, i => Sprite("wheel" + i)))
            .Set("_wheelRenders", wheels.Select(w => w.GetComponent<SpriteRenderer>()).ToArray())
            .Set("_gunObject", gun).Set("_boostObject", boost).Set("_zombieKits", kits);
        property.MaxSpeed = 0;
        property.MaxBoost = 120;
        property.BoostInc = 30;
        DropPartControl drop = root.Add<DropPartControl>()
            .Set("_zombieKitDrop", Drop(kits[1])).Set("_firstDoorDrop", firstDoor).Set("_secondDoorDrop", secondDoor)
            .Set("_gunDrop", Drop(gun)).Set("_boostDrop", Drop(boost));
        CarControl control = root.Add<CarControl>()
            .Set("_audioEngine", Audio("EngineSound")).Set("_audioGun", Audio("GunSound")).Set("_audioBoost", Audio("BoostSound"))
            .Set("_centerRigid", bodyRigid).Set("_bodyRigid", bodyRigid)
            .Set("_wheelPhysics", new PhysicsMaterial2D { name = CarNames[car] + "Wheels" })
            .Set("_boostEffect", boostEffect).Set("_gunEffect", gunEffect).Set("_dropPart", drop).Set("_magnet", magnet)
            .Set("_checkAirCol", checkAir)
            .Set("_wheels", wheels.Select(w => (Collider2D)w.GetComponent<CircleCollider2D>()).ToArray())
            .Set("_wheelJoints", joints)
            .Set("_whatIsGround", (LayerMask)(1 << GroundLayer)).Set("_whatIsEnemy", (LayerMask)(1 << EnemyLayer));
        // The control starts disabled.
        control.enabled = false;
        // The back references are set only once the CarControl exists.
        bodyCollider.Set("_car", control);
        foreach (GameObject w in wheels) w.GetComponent<ChildCollider>().Set("_car", control);
        GameObject spotlight = Part("Spotlight", root.transform, Vector3.zero, false);
        root.Add<ShowCarUI>().Set("_carParts", new[] { spotlight }).Set("_boost", boostEffect);
        return root;
    }
}
