/*
 * Exercises a run on a map: the countdown, car stats from part levels, the camera and gauges,
 * fuel, tilt, boost, hits on boxes and zombies, combos, the gun, pickups, the magnet, parts
 * dropping off the car, and the camera trigger that wakes obstacles. Most tests go through
 * Map.Start, which saves any setup on the player, reopens the garage and enters the map past the
 * countdown. They then call Map.ClearRoad and place their own obstacles or pickups. Input goes
 * through GameController's Gas, Boost and Tilt. Positions and velocities are set on Map.Body, the
 * car's first Rigidbody2D.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class RunTests
{
    [Fact]
    public void ARunStartsWithTheChosenCarCountsDownThenFollowsIt()
    {
        Garage.Open();
        // These levels are chosen so the run's values below can be checked: 10 bullets, fuel 12,
        // boost fuel 2 and wheel friction 0.6.
        Garage.Player.boughtCar[0].upgraded = new[] { 1, 1, 2, 0, 2, 1, 1 };
        Garage.Reopen();
        Game.Click("GoButton");
        // Go clones the chosen car into SelectedCar before the map scene loads. The map clones it
        // again, hence the doubled (Clone) suffix.
        Assert.Equal("Sedan(Clone)", GameSettings.Instance.SelectedCar.name);
        Assert.True(Game.Find("Map1").activeSelf);
        while (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name != "Map1") Engine.Step();
        Play.Wait(1.5f);
        Assert.Equal("Sedan(Clone)(Clone)", Map.Car.name);
        // 1.5 s into the countdown, Count3 and Count2 have played but Count1 has not. The car
        // waits at (0, 2.2) with control off.
        Assert.True(Map.Played("Count3") && Map.Played("Count2"));
        Assert.False(Map.Played("Count1"));
        Assert.False(Map.Car.enabled);
        Assert.Equal(new Vector2(0, 2.2f), Map.Car.RigidPos);

        Play.Wait(2);
        // Two seconds later the countdown is done and the car is enabled with its full stats.
        Assert.True(Map.Played("Count1") && Map.Played("Go"));
        Assert.True(Map.Car.enabled);
        Assert.Equal(10, Map.Car.BulletCount);
        Assert.Equal("10", Play.Shown("Bullet"));
        Assert.Equal(12, Map.Car.CurrentFuel);
        Assert.Equal(2, Map.Car.CurrentBoostFuel);
        // The wheel material is a private field, so it is read by reflection.
        var wheels = (PhysicsMaterial2D)typeof(CarControl).GetField("_wheelPhysics", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(Map.Car);
        Assert.Equal(0.6f, wheels.friction, 3);

        Map.ClearRoad();
        Camera camera = Camera.main;
        // With gas and boost held for two seconds, the car covers 20 to 100 units. The camera
        // keeps its x offset from the car within one unit and zooms out past size 11.
        float offset = camera.transform.position.x - Map.Car.RigidPos.x;
        GameController.Instance.Gas(true);
        GameController.Instance.Boost(true);
        Play.Wait(2);
        Assert.InRange(Map.Car.RigidPos.x, 20, 100);
        Assert.InRange(camera.transform.position.x - Map.Car.RigidPos.x, offset - 1, offset + 1);
        Assert.True(camera.orthographicSize > 11);
        // The speed gauge maps speed from 0–120 onto 0–1, so a speed of 60 fills half the gauge.
        Assert.Equal(Mathf.InverseLerp(0, 120, Map.Car.CurrentSpeed), Game.Find("SpeedGaugeFill").GetComponent<UnityEngine.UI.Image>().fillAmount, 2);
    }

    [Fact]
    public void GasBurnsFuelAndMovesTheCarUntilTheFuelWarning()
    {
        // Map 4 with a clear road leaves fuel as the only limit on the run.
        CarControl car = Map.Start(p => p.currentMap = 4);
        Map.ClearRoad();
        GameController.Instance.Gas(true);
        Play.Wait(3);
        Assert.True(car.RigidPos.x > 10);
        // Three seconds of gas take fuel from 12 to 9, and the gauge reads 9/12 = 0.75. The engine
        // pitch rises above 1.
        Assert.Equal(9, car.CurrentFuel, 1);
        Assert.Equal(0.75f, Game.Find("FuelGaugeFill").GetComponent<UnityEngine.UI.Image>().fillAmount, 2);
        Assert.True(car.GetComponentsInChildren<AudioSource>().First(a => a.name == "EngineSound").pitch > 1);
        Assert.Null(Map.Warning);

        // After 9.5 s more the fuel is gone, the gauge is empty and the fuel warning shows.
        Play.Wait(9.5f);
        Assert.True(car.CurrentFuel <= 0);
        Assert.Equal("WarningSpine: fuel", Map.Warning);
        Assert.Equal(0, Game.Find("FuelGaugeFill").GetComponent<UnityEngine.UI.Image>().fillAmount);
    }

    [Fact]
    public void TiltTurnsTheCarAtHalfRateInTheAir()
    {
        Map.Start();
        // Tilt(1) gives an angular velocity of −2 on the ground. Lifted 10 units, the same input
        // gives −1.
        GameController.Instance.Tilt(1);
        Play.Wait(0.5f);
        Assert.Equal(-2, Map.Body.angularVelocity, 1);

        Map.Body.position += new Vector2(0, 10);
        Play.Wait(0.5f);
        Assert.Equal(-1, Map.Body.angularVelocity, 1);
    }

    [Fact]
    public void BoostPushesShakesAndRunsOutWithItsWarning()
    {
        CarControl car = Map.Start();
        Map.ClearRoad();
        CameraFollow camera = Object.FindObjectOfType<CameraFollow>();
        // Boost alone shakes the camera and passes speed 50. Its 2 units of fuel are half gone
        // after 1 s.
        GameController.Instance.Boost(true);
        Play.Wait(1);
        Assert.True(camera.Shaking);
        Assert.True(car.CurrentSpeed > 50);
        Assert.Equal(0.5f, Game.Find("BoostGaugeFill").GetComponent<UnityEngine.UI.Image>().fillAmount, 1);

        // After 2.1 s boost fuel is empty, the shake stops and the boost warning shows.
        Play.Wait(1.1f);
        Assert.True(car.CurrentBoostFuel <= 0);
        Assert.False(camera.Shaking);
        Assert.Equal("WarningSpine: boost", Map.Warning);
    }

    [Fact]
    public void BoostInTheAirTurnsTheCarTowardsItsFlight()
    {
        Map.Start();
        Map.ClearRoad();
        Map.Body.position += new Vector2(0, 10);
        // A velocity of (10, 10) is a 45-degree climb. Boost in the air turns the body to between
        // 15 and 42 degrees.
        Map.Body.velocity = new Vector2(10, 10);
        GameController.Instance.Boost(true);
        Play.Wait(0.5f);
        Assert.InRange(Map.Body.rotation, 15, 42);
    }

    [Fact]
    public void ACarWithoutBoostHasNone()
    {
        // At boost level 0 the car has no boost fuel, so Boost(true) neither moves it nor shakes
        // the camera.
        CarControl car = Map.Start(p => p.boughtCar[0].upgraded[5] = 0);
        Map.ClearRoad();
        GameController.Instance.Boost(true);
        Play.Wait(1);
        Assert.Equal(0, car.CurrentBoostFuel);
        Assert.Equal(0, car.CurrentSpeed);
        Assert.False(Object.FindObjectOfType<CameraFollow>().Shaking);
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void HittingABoxKnocksTheCarBackUnlessItBoosts(bool boost)
    {
        CarControl car = Map.Start();
        Map.ClearRoad();
        Map.Body.velocity = new Vector2(10, 0);
        MapScene.Box(new Vector3(car.RigidPos.x + 6, 1));
        if (boost) GameController.Instance.Boost(true);
        // Velocity is read at 0.05 s and again at 0.45 s, with the box 6 units ahead.
        Play.Wait(0.05f);
        float before = Map.Body.velocity.x;
        Play.Wait(0.4f);
        float after = Map.Body.velocity.x;
        // Drag alone takes about 1 off in that time; the box's knockback takes 3 more.
        if (boost) Assert.True(after > before);
        else Assert.InRange(before - after, 3.5f, 4.5f);
        // The last one-shot played is the box clip, whose name is the lower-cased ClipName.
        Assert.Equal(ClipName.Box.ToString().ToLower(), MonoSingleton<SoundManager>.Instance.GetComponent<AudioSource>().oneShots.Last().name);
    }

    [Fact]
    public void ZombiesCountForTheRunAndTheComboEndsWhenNoneFalls()
    {
        CarControl car = Map.Start();
        Map.ClearRoad();
        // Two zombies hit close together make a combo of 2, shown on screen with the zombie sound.
        MapScene.Zombies(car.RigidPos.x + 4, 2);
        Map.Body.velocity = new Vector2(10, 0);
        Play.Wait(0.5f);
        Assert.Equal(2, GameController.Instance.CurrentZombieCount);
        Assert.Equal(2, GameController.Instance.CurrentComboCount);
        Assert.Equal("2", Play.Shown("ComboCount"));
        Assert.Equal("zombie", MonoSingleton<SoundManager>.Instance.GetComponent<AudioSource>().oneShots.Last().name);

        // Two seconds without a hit end the combo and hide its count; the run's zombie count stays
        // 2.
        Play.Wait(2);
        Assert.Equal(0, GameController.Instance.CurrentComboCount);
        Assert.False(Garage.Visible("ComboCount"));
        Assert.Equal(2, GameController.Instance.CurrentZombieCount);
    }

    [Theory]
    [InlineData(2, null)]
    [InlineData(3, "Woa")]
    [InlineData(4, "Amazing")]
    [InlineData(5, "Awesome")]
    public void BoostCombosCallOutByTheirSize(int zombies, string callout)
    {
        // Five seconds of gas on map 4 build speed before the boosted hit.
        CarControl car = Map.Start(p => p.currentMap = 4);
        Map.ClearRoad();
        GameController.Instance.Gas(true);
        Play.Wait(5);
        MapScene.Zombies(car.RigidPos.x + 12, zombies);
        GameController.Instance.Boost(true);
        Play.Wait(1.5f);
        Assert.Equal(zombies, GameController.Instance.CurrentZombieCount);
        // Each callout plays only for its own size: 3 plays Woa, 4 Amazing and 5 Awesome, and 2
        // plays none.
        foreach (string name in new[] { "Woa", "Amazing", "Awesome" }) Assert.Equal(name == callout, Map.Played(name));
    }

    [Fact]
    public void TheGunFiresAtZombiesAheadWhileBulletsLast()
    {
        // Gun level 1 gives 5 bullets. Three zombies ahead use 3, leaving 2.
        CarControl car = Map.Start(p => p.boughtCar[0].upgraded[4] = 1);
        Map.ClearRoad();
        MapScene.Zombies(car.RigidPos.x + 10, 3);
        Play.Wait(0.2f);
        Assert.Equal(3, GameController.Instance.CurrentZombieCount);
        Assert.Equal(2, car.BulletCount);
        Assert.Equal("2", Play.Shown("Bullet"));

        // The next three zombies use the last 2, so only 5 are counted and the ammo warning shows.
        MapScene.Zombies(car.RigidPos.x + 10, 3);
        Play.Wait(0.2f);
        Assert.Equal(0, car.BulletCount);
        Assert.Equal("WarningSpine: ammo", Map.Warning);
        Assert.Equal(5, GameController.Instance.CurrentZombieCount);
    }

    [Fact]
    public void WithoutBulletsTheGunDoesNotFire()
    {
        // At a new player's gun level no zombie ahead is shot.
        CarControl car = Map.Start();
        Map.ClearRoad();
        MapScene.Zombies(car.RigidPos.x + 10, 1);
        Play.Wait(0.5f);
        Assert.Equal(0, GameController.Instance.CurrentZombieCount);
    }

    [Fact]
    public void PickupsAddCoinsFuelAndBoost()
    {
        CarControl car = Map.Start();
        Map.ClearRoad();
        float x = car.RigidPos.x;
        // The coin pays 5, the fuel adds 6 to 12 for 18, and the boost adds 2 to 2 for 4.
        MapScene.Pickup<CoinBonus>("Coin", new Vector3(x + 4, 1.5f), GameAssets.CoinLayer, ClipName.Coin).moneyEarn = 5;
        MapScene.Pickup<FuelBonus>("Fuel", new Vector3(x + 8, 1.5f), 0, ClipName.Gas).fuelEarn = 6;
        MapScene.Pickup<BoostBonus>("BoostFuel", new Vector3(x + 12, 1.5f), 0, ClipName.None).boostEarn = 2;
        Map.Body.velocity = new Vector2(10, 0);
        Play.Wait(1.5f);
        Assert.Equal(5, car.CoinEarn);
        Assert.Equal(18, car.CurrentFuel);
        Assert.Equal(4, car.CurrentBoostFuel);
        // The last two sounds are coin then gas, because the boost pickup plays no clip. Every
        // pickup is removed once taken.
        Assert.Equal(new[] { "coin", "gas" }, MonoSingleton<SoundManager>.Instance.GetComponent<AudioSource>().oneShots.Select(c => c.name).TakeLast(2));
        Assert.DoesNotContain(Game.All(), go => go.GetComponent<Bonus>() != null);
    }

    [Fact]
    public void AMagnetPullsCoinsInForItsDuration()
    {
        CarControl car = Map.Start();
        Map.ClearRoad();
        float x = car.RigidPos.x;
        // The coins sit at height 12, off the car's path, so all 15 coins come from the magnet
        // pulling them in.
        MapScene.Pickup<MagnetBonus>("Magnet", new Vector3(x + 4, 1.5f), 0, ClipName.None).duration = 3;
        for (int i = 0; i < 3; i++) MapScene.Pickup<CoinBonus>("Coin", new Vector3(x + 8 + i, 12), GameAssets.CoinLayer, ClipName.Coin).moneyEarn = 5;
        Map.Body.velocity = new Vector2(10, 0);
        Play.Wait(0.5f);
        Assert.True(Garage.Visible("MagnetMask"));
        Play.Wait(1.5f);
        Assert.Equal(15, car.CoinEarn);
        // Two seconds into the 3 s magnet its mask is partly drained. It is gone by 3.5 s.
        Assert.InRange(Game.Find("MagnetMask").GetComponent<UnityEngine.UI.Image>().fillAmount, 0.4f, 0.8f);
        Play.Wait(1.5f);
        Assert.False(Garage.Visible("MagnetMask"));
    }

    [Fact]
    public void PassingAFifthOfTheMapBreaksOffADoorOnTheNextHitInSlowMotion()
    {
        CarControl car = Map.Start();
        Map.ClearRoad();
        Transform door = car.GetComponentsInChildren<DropableObject>().First(d => d.name == "FirstDoor").transform;
        // At x 35 the door is still attached.
        Map.Body.position = new Vector2(35, 2.2f);
        Play.Wait(0.1f);
        Assert.NotNull(door.parent);
        // The next box hit detaches the door and sets timeScale to 0.3. It is back to 1 within 1.6
        // s.
        MapScene.Box(new Vector3(car.RigidPos.x + 3, 1));
        Map.Body.velocity = new Vector2(10, 0);
        Play.Wait(0.2f);
        Assert.Null(door.parent);
        Assert.Equal(0.3f, Time.timeScale);
        Play.Wait(1.6f);
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void PartsDropInOrderDoorsThenBoostOnceEmptyThenGunOnceOutOfAmmo()
    {
        CarControl car = Map.Start(p => p.boughtCar[0].upgraded[4] = 1);
        Map.ClearRoad();
        DropPartControl drop = car.GetComponent<DropPartControl>();
        // Lists the names of the DropableObject parts still under the car, in hierarchy order.
        string Attached() => string.Join(",", car.GetComponentsInChildren<DropableObject>().Select(d => d.name));
        Assert.Equal("Gun,Boost,FirstDoor,SecondDoor", Attached());
        // The doors drop first, one per call. While boost fuel remains, a third Drop removes
        // nothing.
        drop.Drop(car);
        drop.Drop(car);
        Assert.Equal("Gun,Boost", Attached());
        drop.Drop(car);
        Assert.Equal("Gun,Boost", Attached());

        // Once boost fuel is used up, Boost drops; the gun stays while it still has bullets.
        GameController.Instance.Boost(true);
        Play.Wait(3.5f);
        drop.Drop(car);
        Assert.Equal("Gun", Attached());
        drop.Drop(car);
        Assert.Equal("Gun", Attached());

        // Five zombies use the gun's five bullets, after which the gun drops too.
        MapScene.Zombies(car.RigidPos.x + 10, 5);
        Play.Wait(0.3f);
        drop.Drop(car);
        Assert.Equal("", Attached());
    }

    [Fact]
    public void ObstaclesWakeInTheCamerasTriggerAndWhatSinksIsRemoved()
    {
        CarControl car = Map.Start();
        Map.ClearRoad();
        // One zombie near the car animates and one at x 200 does not. Moving the car to 120 and
        // the far zombie to 140 swaps them.
        MapScene.Zombies(car.RigidPos.x + 10, 1);
        Obstacle near = Object.FindObjectOfType<Obstacle>();
        near.transform.position = new Vector3(10, 15);
        MapScene.Zombies(200, 1);
        Obstacle far = Game.All().Select(g => g.GetComponent<Obstacle>()).Last(o => o != null);
        Play.Wait(0.1f);
        Assert.True(near.GetComponent<Animator>().enabled);
        Assert.False(far.GetComponent<Animator>().enabled);

        Map.Body.position = new Vector2(120, 2.2f);
        far.transform.position = new Vector3(140, 15);
        Play.Wait(0.5f);
        Assert.False(near.GetComponent<Animator>().enabled);
        Assert.True(far.GetComponent<Animator>().enabled);

        // A body driven down at 100 units per second is destroyed within a second.
        Rigidbody2D sinking = far.GetComponent<Rigidbody2D>();
        sinking.bodyType = RigidbodyType2D.Dynamic;
        sinking.velocity = new Vector2(0, -100);
        Play.Wait(1);
        // Unity's == on a destroyed object returns true against null.
        Assert.True(far == null);
    }
}
