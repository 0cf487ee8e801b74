/*
 * Drives the spider's movement, dash, acid spit, bullets and camera zoom through their input
 * handlers on a floor of cubes, then steps frames and checks positions, orientation and spawned
 * bullets. Two movement stacks are covered. The variant built with controller: true reports
 * clinging through its rigidbody's gravity, and the default one reports it through
 * AlienSpiderSurface. After the first frame, tests set perk flags on PlayerStats directly to
 * unlock wall running, dashing and acid spit, and they set hunger directly to meet or miss the
 * spit's cost.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.InputSystem;
using Xunit;

public class SpiderTests : SceneTest
{
    [Fact]
    public void ControllerClingsMovesTurnsJumpsAndReattaches()
    {
        Floor();
        GameObject spider = Spider(controller: true);
        var rb = spider.GetComponent<Rigidbody>();
        var input = spider.GetComponent<AlienInput>();
        UnityHost.Frame(5);
        // While the spider clings to the floor, gravity is off.
        Assert.False(rb.useGravity);

        // Holding right for 25 frames moves the spider about 3 units along x and turns its body to
        // face +x.
        input.OnMove(Phase(InputActionPhase.Performed, new Vector2(1f, 0f)));
        UnityHost.Frame(25);
        Assert.InRange(spider.transform.position.x, 2.5f, 3.5f);
        Assert.True(spider.transform.forward.x > 0.9f);

        input.OnMove(Phase(InputActionPhase.Canceled, Vector2.zero));
        // The jump turns gravity on and lifts the spider above 1.5 within 10 frames. Within the
        // next 40 frames it lands and reattaches, and gravity goes off again.
        input.OnJump(Phase(InputActionPhase.Started));
        UnityHost.Frame(10);
        Assert.True(rb.useGravity);
        Assert.True(spider.transform.position.y > 1.5f);
        UnityHost.Frame(40);
        Assert.False(rb.useGravity);
    }

    [Fact]
    public void BrainClingsMovesTurnsJumpsAndReattaches()
    {
        Floor();
        GameObject spider = Spider();
        var surface = spider.GetComponent<AlienSpiderSurface>();
        var input = spider.GetComponent<AlienSpiderInput>();
        UnityHost.Frame(5);
        Assert.True(surface.IsAttached);

        // Forward input moves the spider along +z, the direction the camera behind it looks.
        input.OnMove(Phase(InputActionPhase.Performed, new Vector2(0f, 1f)));
        UnityHost.Frame(25);
        Assert.InRange(spider.transform.position.z, 2.5f, 3.5f);
        Assert.True(spider.transform.forward.z > 0.9f);

        input.OnMove(Phase(InputActionPhase.Canceled, Vector2.zero));
        input.OnJump(Phase(InputActionPhase.Started));
        UnityHost.Frame(10);
        Assert.False(surface.IsAttached);
        // Once the jump has been used, JumpPressed is cleared.
        Assert.False(input.JumpPressed);
        Assert.True(spider.transform.position.y > 1.5f);
        UnityHost.Frame(40);
        Assert.True(surface.IsAttached);
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void BrainTakesAWallAheadOnlyWithWallRun(bool canWallRun)
    {
        Floor(wallZ: 3);
        GameObject spider = Spider();
        UnityHost.Frame();
        spider.GetComponent<PlayerStats>().canWallRun = canWallRun;
        spider.GetComponent<AlienSpiderInput>().OnMove(Phase(InputActionPhase.Performed, new Vector2(0f, 1f)));
        UnityHost.Frame(30);

        // The wall's face at z = 2.5 points along -z. The spider's up vector turns that way only
        // when it climbs onto the face, which needs canWallRun.
        Assert.Equal(canWallRun, spider.transform.up.z < -0.5f);
    }

    [Fact]
    public void LockedInputIsDropped()
    {
        Floor();
        GameObject spider = Spider();
        var input = spider.GetComponent<AlienSpiderInput>();
        UnityHost.Frame();
        spider.GetComponent<PlayerStats>().hasAcidSpit = true;
        // All three locks are set, so every handler drops its input, even with the acid spit perk
        // on.
        GameInputLock.MovementLocked = GameInputLock.JumpLocked = GameInputLock.AttackLocked = true;

        input.OnMove(Phase(InputActionPhase.Performed, new Vector2(0f, 1f)));
        input.OnJump(Phase(InputActionPhase.Started));
        input.OnAttack(Phase(InputActionPhase.Started));
        input.OnAltAttack(Phase(InputActionPhase.Started));
        // Started followed by Canceled is a full spit, but no bullet may appear.
        input.OnAltAttack(Phase(InputActionPhase.Canceled));
        UnityHost.Frame(10);

        Assert.Equal(0f, input.Move.y);
        Assert.False(input.JumpPressed || input.Attack);
        Assert.Empty(Object.FindObjectsOfType<Bullet>());
        Assert.InRange(spider.transform.position.z, -0.05f, 0.05f);
    }

    [Fact]
    public void DashGoesForwardStopsBeforeAWallThenCoolsDown()
    {
        Floor(wallZ: 8);
        GameObject spider = Spider();
        var input = spider.GetComponent<AlienSpiderInput>();
        UnityHost.Frame();
        // Without the Dash perk, the dash does nothing.
        input.OnDash(Phase(InputActionPhase.Performed));
        UnityHost.Frame(15);
        Assert.InRange(spider.transform.position.z, -0.05f, 0.05f);

        spider.GetComponent<PlayerStats>().canDash = true;
        input.OnDash(Phase(InputActionPhase.Performed));
        UnityHost.Frame(15);
        // With the perk, the spider dashes 5 units along +z.
        Assert.InRange(spider.transform.position.z, 4.95f, 5.05f);

        // A second dash right away is refused by the cooldown, and it works again 150 frames
        // later.
        input.OnDash(Phase(InputActionPhase.Performed));
        UnityHost.Frame(15);
        Assert.InRange(spider.transform.position.z, 4.95f, 5.05f);

        UnityHost.Frame(150);
        input.OnDash(Phase(InputActionPhase.Performed));
        UnityHost.Frame(15);
        // The wall's face is at 7.5: the dash aims 0.3 short of it, and the body rests against it.
        Assert.InRange(spider.transform.position.z, 6.95f, 7.2f);
    }

    [Fact]
    public void AcidSpitAimsAtTheScreenCentreAndFiresForHunger()
    {
        Floor();
        GameObject spider = Spider();
        var input = spider.GetComponent<AlienSpiderInput>();
        var shoot = spider.GetComponent<AlienSpiderShoot>();
        var hunger = spider.GetComponent<PlayerHunger>();
        UnityHost.Frame();
        spider.GetComponent<PlayerStats>().hasAcidSpit = true;

        // Starting the alt attack shows the aim indicator at once.
        input.OnAltAttack(Phase(InputActionPhase.Started));
        Assert.True(shoot.aimIndicator.gameObject.activeSelf);
        UnityHost.Frame();
        Vector3 aim = shoot.aimIndicator.AimPoint;
        // After one frame, the aim point is where the camera's centre ray meets the floor top.
        Assert.True(Vector3.Distance(aim, new Vector3(0f, 0.5f, 4f)) < 0.05f);

        float before = hunger.hunger;
        // Releasing hides the indicator, takes hungerCost from hunger and fires one bullet from
        // shootPoint toward the aim point.
        input.OnAltAttack(Phase(InputActionPhase.Canceled));
        Assert.False(shoot.aimIndicator.gameObject.activeSelf);
        Assert.Equal(before - shoot.hungerCost, hunger.hunger, 3);
        Bullet bullet = Assert.Single(Object.FindObjectsOfType<Bullet>());
        Assert.True(Vector3.Dot(bullet.transform.forward, (aim - shoot.shootPoint.position).normalized) > 0.999f);
    }

    [Fact]
    public void AcidSpitNeedsThePerkEnoughHungerAndTheCooldown()
    {
        GameObject spider = Spider();
        var shoot = spider.GetComponent<AlienSpiderShoot>();
        var stats = spider.GetComponent<PlayerStats>();
        var hunger = spider.GetComponent<PlayerHunger>();
        UnityHost.Frame();

        // Without the perk, aiming shows no indicator and the alt attack fires nothing.
        shoot.SetAiming(true);
        Assert.False(shoot.aimIndicator.gameObject.activeSelf);
        shoot.TryAltAttack();
        stats.hasAcidSpit = true;
        // Hunger exactly equal to the cost is not enough to fire.
        hunger.hunger = shoot.hungerCost;
        shoot.TryAltAttack();
        Assert.Empty(Object.FindObjectsOfType<Bullet>());

        hunger.hunger = 50f;
        // Two spits in a row give only one bullet because of the cooldown, which is over after 145
        // frames.
        shoot.TryAltAttack();
        shoot.TryAltAttack();
        Assert.Single(Object.FindObjectsOfType<Bullet>());
        UnityHost.Frame(145);
        shoot.TryAltAttack();
        Assert.Equal(2, Object.FindObjectsOfType<Bullet>().Length);
    }

    [Fact]
    public void BulletsPassTheirOwnerDamageWhatTheyHitAndVanish()
    {
        Floor();
        EnemyHealth enemy = Scenes.Enemy("Enemy", new Vector3(4f, 1.5f, 3f), EnemyType.Normal, null);
        GameObject spider = Spider();
        Bullet prefab = Scenes.BulletPrefab();
        var owner = new GameObject("Owner", typeof(SphereCollider));
        owner.transform.position = new Vector3(4f, 1.5f, 0f);
        UnityHost.Frame();

        // Each bullet starts facing +z. The first starts inside the owner's collider, passes it
        // and hits the enemy 3 units ahead. The second hits the spider at the origin, and the
        // third meets nothing.
        Bullet atEnemy = Object.Instantiate(prefab, owner.transform.position, Quaternion.identity);
        atEnemy.SetOwner(owner);
        Bullet atSpider = Object.Instantiate(prefab, new Vector3(0f, 1f, -3f), Quaternion.identity);
        Bullet astray = Object.Instantiate(prefab, new Vector3(20f, 1f, 0f), Quaternion.identity);
        UnityHost.Frame(20);

        Assert.Equal(4, enemy.currentHealth);
        // The spider loses 1 of its 10 health.
        Assert.Equal(9, spider.GetComponent<Health>().currentHealth);
        Assert.True(atEnemy == null && atSpider == null);
        Assert.True(astray != null);
        // The stray bullet is still alive after 20 frames but gone after 140 more, so it expires
        // on its own.
        UnityHost.Frame(140);
        Assert.True(astray == null);
    }

    [Fact]
    public void ZoomChangesTheCameraDistanceWithinItsLimits()
    {
        Camera cam = Scenes.Camera(Vector3.zero, Vector3.forward);
        var scroll = new InputAction();
        cam.gameObject.AddComponent<AlienCameraZoom>().zoomAction = InputActionReference.Create(scroll);
        var body = cam.GetComponent<Cinemachine.Cinemachine3rdPersonFollow>();
        body.CameraDistance = 5f;
        UnityHost.Frame();

        // A held scroll of 1 shortens the distance each frame, from 5 to 3 and then only to 2,
        // which is the lower limit. A scroll of -10 lengthens it only to 8, the upper limit.
        UnityHost.SetValue(scroll, 1f);
        UnityHost.Frame();
        Assert.Equal(3f, body.CameraDistance);
        UnityHost.Frame();
        Assert.Equal(2f, body.CameraDistance);
        UnityHost.SetValue(scroll, -10f);
        UnityHost.Frame();
        Assert.Equal(8f, body.CameraDistance);
    }
}
