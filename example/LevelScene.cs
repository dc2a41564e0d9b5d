/*
 * Builds a whole level in code. Build makes the GameController first, then the ground, the
 * controls, the player and the camera that follows it, the enemies, the coin, the end gate, the
 * shake detector and the HUD, and last any tutorial triggers, which need both the player and the
 * HUD. Each helper returns the component it made so that Build can wire it into the controller or
 * into other pieces. The layer constants tie the parts together: solids sit on the ground or wall
 * layer, and each check box made by Check is a trigger that counts only the layers in its mask.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The one layout that every level name builds: floor, a wall to grab, a platform of each polarity, a
/// samurai in each movement mode, a skull ghost, a shooting enemy with its bullets, a coloured enemy of each
/// polarity, a coin, the tutorial triggers (tutorial levels; TUTORIAL_03 has a second step, SHAKE_KILL, before
/// the fire samurai), the level's end, the controls, the camera, and the HUD with its menus.
/// </summary>
public static class LevelScene
{
    /// <summary>
    /// Layer numbers become bits through Scenes.Mask, so ground is 1 &lt;&lt; 8 = 256. Solid puts
    /// the floor on this layer, and Platform puts each platform's solid child on it.
    /// </summary>
    public const int C_i_groundLayer = 8;
    /// <summary>
    /// Only the Wall solid uses this layer (1 &lt;&lt; 9 = 512). The player's WallGrabCheck masks
    /// nothing else, so the floor and the platforms cannot be grabbed.
    /// </summary>
    public const int C_i_wallLayer = 9;
    /// <summary>
    /// Only the player's Body collider is moved onto this layer, apart from the player root. A
    /// samurai's AttackCheck masks only this layer, so it counts the body and not the slash or
    /// stomp boxes.
    /// </summary>
    public const int C_i_playerBodyLayer = 10;
    /// <summary>
    /// Layer of the Player root object, which also carries the CharacterController.
    /// </summary>
    public const int C_i_playerLayer = 11;
    /// <summary>
    /// Each enemy root built by BuildEnemy goes on this layer.
    /// </summary>
    public const int C_i_enemyLayer = 12;
    /// <summary>
    /// Platform sets this tag on each platform root and BuildPlayer hands it to WallCheck as
    /// str_wallCheckTag, so both sides use this one value.
    /// </summary>
    public const string C_str_platformTag = "Platform";

    /// <summary>
    /// Build indexes this array with (int)id + 4, so the four tutorial ids must have the values -4
    /// to -1 in this order: -4 gets JUMP and -1 gets STOMP.
    /// </summary>
    private static readonly TutorialContent.TUTORIAL_STEP[] arr_tutorialSteps =
    {
        TutorialContent.TUTORIAL_STEP.JUMP,
        TutorialContent.TUTORIAL_STEP.ATTACKS,
        TutorialContent.TUTORIAL_STEP.SHAKE,
        TutorialContent.TUTORIAL_STEP.STOMP
    };

    /// <summary>
    /// Builds the level named by id. The GameController comes first so that later pieces can be
    /// wired to it. The player comes before the camera, which takes it as its target, and the HUD
    /// comes before the tutorial triggers, which point at it.
    /// </summary>
    public static void Build(Level.LEVEL_ID id)
    {
        GameController controller = Scenes.Make("GameController", null, 0f, 0f).AddComponent<GameController>();
        controller.enum_currentLevel = id;
        // For the last level, Next returns the level itself.
        controller.enum_nextLevel = Next(id);
        // Only LEVEL_36 is flagged as the final mission.
        controller.b_finalMission = id == Level.LEVEL_ID.LEVEL_36;
        controller.enum_bgm = SoundController.BGM.GAMEPLAY;

        // The floor is centred at x 31 and is 80 wide, so it spans x -9 to 71. Its top edge is at
        // y 0, from a centre of -1 and a height of 2.
        Solid("Floor", 31f, -1f, 80f, 2f, C_i_groundLayer, "ground");
        // The wall spans x -8 to -6 and y 0 to 10. It stands at the left end of the floor, just
        // left of the player's start at x 0.
        Solid("Wall", -7f, 5f, 2f, 10f, C_i_wallLayer, "wall");
        // Both platforms are placed at y 2.25 and sit 6 apart, one of each polarity.
        Platform("PlatformFire", 24f, GroundController.GROUND_TYPE.POSITIVE);
        Platform("PlatformIce", 30f, GroundController.GROUND_TYPE.NEGATIVE);

        BuildControls(controller);
        Player player = BuildPlayer();
        controller.player_player = player;
        // BuildCamera also makes the Screenshake and stores it on the controller.
        controller.cam_camera = BuildCamera(player, controller);

        // The nearest samurai stands at x 16 in SEARCH_PLAYER mode. Like each samurai here, it has
        // an attack check and a one-second attack interval.
        Samurai(BuildEnemy<SamuraiIA>("Samurai", 16f, 1f, Enemy.ENEMY_TYPE.NEUTRAL, "samurai_slash:Attack"), SamuraiIA.SOLDIER_MOVEMENT_TYPE.SEARCH_PLAYER, true, 1f);

        // The ghost starts far off at x 40 and y 3.5. It gets the same samurai clips as every
        // enemy but is flagged as flying and as ignoring its CharacterController.
        SkullGhostIA ghostIA = BuildEnemy<SkullGhostIA>("SkullGhost", 40f, 3.5f, Enemy.ENEMY_TYPE.NEUTRAL, "skull_bite:Attack");
        ghostIA.enemy_myMaster.b_typeFly = true;
        ghostIA.enemy_myMaster.b_ignoreCharacterController = true;
        ghostIA.f_amplitude = 0.5f;
        ghostIA.f_bSpeed = 3f;
        ghostIA.f_xSpeed = -1.5f;

        // The patrol samurai starts above the ice platform at x 30. That platform's solid spans y
        // 2.0 to 2.5, and the samurai's feet, at 0.9 below its centre of 3.5, are at 2.6.
        Samurai(BuildEnemy<SamuraiIA>("PatrolSamurai", 30f, 3.5f, Enemy.ENEMY_TYPE.NEUTRAL, "samurai_slash:Attack"), SamuraiIA.SOLDIER_MOVEMENT_TYPE.WALL_FLIP, true, 1f);
        // The red and blue samurai carry the POSITIVE and NEGATIVE enemy types, so each polarity
        // is present once.
        Samurai(BuildEnemy<SamuraiIA>("RedSamurai", 36f, 1f, Enemy.ENEMY_TYPE.POSITIVE, "samurai_slash:Attack"), SamuraiIA.SOLDIER_MOVEMENT_TYPE.FIXED_PLAYER_RUN, true, 1f);
        Samurai(BuildEnemy<SamuraiIA>("BlueSamurai", 48f, 1f, Enemy.ENEMY_TYPE.NEGATIVE, "samurai_slash:Attack"), SamuraiIA.SOLDIER_MOVEMENT_TYPE.STAY, true, 1f);

        // The shooter's attack frame raises Shoot instead of Attack.
        SamuraiIA shooterIA = BuildEnemy<SamuraiIA>("Shooter", 56f, 1f, Enemy.ENEMY_TYPE.NEUTRAL, "shooter_fire:Shoot");
        Enemy shooter = shooterIA.enemy_myMaster;
        shooter.b_shootType = true;
        // The shooter_fire definition is shared by every frame and sprite of that name, so this
        // collider point, named Bullet and set 1 ahead and 0.3 up, applies wherever that frame
        // shows. It can be set after the clip was built because frames refer to the definition by
        // id.
        Scenes.SpriteDefinition("shooter_fire").customColliders = new tk2dSpriteColliderDefinition[]
        {
            new tk2dSpriteColliderDefinition { name = "Bullet", origin = new Vector3(1f, 0.3f, 0f) }
        };
        // With no attack check, the 2-second interval alone paces the shooter's attacks.
        Samurai(shooterIA, SamuraiIA.SOLDIER_MOVEMENT_TYPE.STAY, false, 2f);
        // The bullets hang under a child of the shooter. The pool holds two, each built hidden by
        // BuildBullet.
        shooter.go_bulletContent = Scenes.Make("Bullets", shooter.gameObject, 0f, 0f);
        for (int i = 1; i <= 2; i++)
            shooter.list_myBullets.Add(BuildBullet("Bullet" + i, shooter.go_bulletContent));

        // The coin sits near the start at x 6, as a 0.6-square trigger with its sprite held in
        // go_content.
        GameObject coin = Scenes.Make("Coin", null, 6f, 1.2f);
        Item item = coin.AddComponent<Item>();
        item.collider_myCollider = Scenes.Box(coin, 0.6f, 0.6f, true);
        item.go_content = Scenes.Sprite(coin, "Sprite", "coin", 0f, 0f).gameObject;

        // The end gate at x 64 lies inside the floor's right end at 71 and the camera's right
        // limit at 72.
        EndTrigger end = Scenes.Make("End", null, 64f, 1f).AddComponent<EndTrigger>();
        end.player_target = player;
        Scenes.Sprite(end.gameObject, "Gate", "gate", 0f, 0f);

        // The shake detector is wired only to the controller.
        DetectShake detect = Scenes.Make("ShakeDetector", null, 0f, 0f).AddComponent<DetectShake>();
        detect.controller_gameController = controller;

        InGameHUD hud = BuildHud(controller);
        controller.gameHud_hud = hud;

        // Tutorial ids are negative, and (int)id + 4 maps -4..-1 onto the four steps. For example,
        // an id of -2 puts a SHAKE trigger at x 3, just ahead of the player's start.
        if ((int)id < 0)
            Tutorial("TutorialTrigger", 3f, arr_tutorialSteps[(int)id + 4], player, hud);
        // This level also gets a SHAKE_KILL trigger at x 26, between the fire platform at 24 and
        // the ice platform at 30.
        if (id == Level.LEVEL_ID.TUTORIAL_03)
            Tutorial("ShakeKillTrigger", 26f, TutorialContent.TUTORIAL_STEP.SHAKE_KILL, player, hud);
    }

    /// <summary>
    /// Places a trigger at (x, 1) that holds its step, the player and the HUD.
    /// </summary>
    private static void Tutorial(string name, float x, TutorialContent.TUTORIAL_STEP step, Player player, InGameHUD hud)
    {
        TutorialTrigger trigger = Scenes.Make(name, null, x, 1f).AddComponent<TutorialTrigger>();
        trigger.enum_step = step;
        trigger.player_target = player;
        trigger.hud_inGame = hud;
    }

    /// <summary>
    /// The level after this one in the game's order; the last one is its own.
    /// </summary>
    private static Level.LEVEL_ID Next(Level.LEVEL_ID id)
    {
        // The ids are sorted by value, so the tutorials come before LEVEL_01.
        Level.LEVEL_ID[] ids = Scenes.LevelIds();
        // IndexOf gives -1 for an id missing from the array, which would lead to the first id.
        int index = Array.IndexOf(ids, id);
        // Math.Min clamps to the last index. For LEVEL_36, index + 1 is one past the end, so
        // LEVEL_36 itself is returned.
        return ids[Math.Min(index + 1, ids.Length - 1)];
    }

    // ------------------------------------------------ ground

    private static void Solid(string name, float x, float y, float width, float height, int layer, string sprite)
    {
        // The solid is a non-trigger box with a sprite. Its layer decides which check masks can
        // see it.
        GameObject go = Scenes.Make(name, null, x, y);
        go.layer = layer;
        Scenes.Box(go, width, height, false);
        Scenes.Sprite(go, "Sprite", sprite, 0f, 0f);
    }

    /// <summary>
    /// A tagged trigger that WallCheck meets, around the solid collider that it switches.
    /// </summary>
    private static void Platform(string name, float x, GroundController.GROUND_TYPE type)
    {
        // The centre is at y 2.25. The 1.2-high trigger spans y 1.65 to 2.85 and wraps the
        // 0.5-high solid, which spans 2.0 to 2.5, with 0.2 to spare on each side.
        GameObject go = Scenes.Make(name, null, x, 2.25f);
        go.tag = C_str_platformTag;
        Scenes.Box(go, 4.4f, 1.2f, true);
        GroundController ground = go.AddComponent<GroundController>();
        ground.enum_type = type;
        GameObject real = Scenes.Make("Solid", go, 0f, 0f);
        real.layer = C_i_groundLayer;
        // Only this child is on the ground layer, so ground-masked checks see the solid and not
        // the tagged trigger. Its collider is the one GroundController is given.
        ground.collider_realCollider = Scenes.Box(real, 4f, 0.5f, false);
        // POSITIVE gets the fire art and any other type gets the ice art.
        Scenes.Sprite(go, "Sprite", type == GroundController.GROUND_TYPE.POSITIVE ? "platform_fire" : "platform_ice", 0f, 0f);
    }

    // ------------------------------------------------ player

    private static Player BuildPlayer()
    {
        // The player starts at (0, 1), so its 1.8-high body reaches from y 0.1 to 1.9, just above
        // the floor top at 0.
        GameObject go = Scenes.Make("Player", null, 0f, 1f);
        go.tag = "Player";
        go.layer = C_i_playerLayer;
        PlayerAnimatorController animator = go.AddComponent<PlayerAnimatorController>();
        CharacterController body = go.AddComponent<CharacterController>();
        Player player = go.AddComponent<Player>();
        player.charController_myController = body;
        player.animController_animator = animator;
        // Tuning values read by Player. Falling speeds are negative: f_fallenSpeedLimit is -0.8
        // and f_stompMaxFallingVelocity is -1.2.
        player.f_weight = 0.2f;
        player.f_runXSpeed = 0.24f;
        player.f_jumpXSpeed = 0.24f;
        player.f_stompXSpeed = 0.1f;
        player.f_airSlashXSpeed = 0.2f;
        player.f_dashXSpeed = 0.6f;
        player.v2_dpVelocity = new Vector2(0.1f, 0.9f);
        player.f_airResistence = 0.1f;
        player.f_jumpPower = 1f;
        player.f_jumpTime = 0.35f;
        player.f_fallenSpeedLimit = -0.8f;
        player.f_cancelSpeed = 0.2f;
        player.i_multJumpCount = 1;
        player.f_multJumpPower = 0.7f;
        player.f_multJumpTime = 0.3f;
        player.f_wallJumpPower = 0.8f;
        player.f_wallJumpTime = 0.3f;
        player.f_timeToAuthorizeWallGrabAfterJump = 0.2f;
        player.f_wallGrabYSpeed = 0.1f;
        player.f_wallGrabFinishJumpTime = 0.3f;
        player.v2_wallGrabFinishJumpPower = new Vector2(0.2f, 0.7f);
        player.f_dashTime = 0.25f;
        player.f_stompStartSmothMargin = 0.1f;
        player.f_stompStartSmoth = 0.1f;
        player.f_stompMaxFallingVelocity = -1.2f;
        player.f_stompJumpPowerOnGround = 0.4f;
        player.f_stompJumpPowerOnHit = 0.7f;
        player.f_stompJumpTimeOnHit = 0.3f;
        player.f_dpDrag = 0.1f;
        player.f_dpTime = 0.35f;
        player.f_dpEndJumpPower = 0.2f;
        player.f_damageJumpPower = 0.5f;
        player.f_damageXSpeed = 0.15f;
        player.f_damageTime = 0.3f;
        player.f_invulnerabilityTime = 1.5f;
        player.f_outOfScreenDieMargin = 2f;

        // Flip holds each piece whose offset depends on where the sprite faces: the wall
        // reference, the four attack boxes, both checks and the spark points. It is also the
        // object given to the animator as go_flipWithSprite.
        GameObject flip = Scenes.Make("Flip", go, 0f, 0f);
        player.go_wallRef = Scenes.Make("WallRef", flip, 0.5f, 0f);
        // The body stays on the root, not under Flip, so it stays centred on the player. All five
        // boxes are triggers mastered by the player object.
        player.col_body = Hit<PlayerCollider>(go, "Body", GameplayCollider.COLLIDER_TYPE.BODY, 0f, 0f, 0.8f, 1.8f, go, false);
        // This moves the body off the player layer onto the layer that samurai attack checks mask.
        player.col_body.gameObject.layer = C_i_playerBodyLayer;
        player.col_hitSlash = Hit<PlayerCollider>(flip, "Slash", GameplayCollider.COLLIDER_TYPE.HIT_NORMAL, 1f, 0f, 1.4f, 1.6f, go, false);
        player.col_hitDash = Hit<PlayerCollider>(flip, "Dash", GameplayCollider.COLLIDER_TYPE.HIT_NORMAL, 0.6f, 0f, 1.6f, 1.4f, go, false);
        player.col_hitDP = Hit<PlayerCollider>(flip, "Upper", GameplayCollider.COLLIDER_TYPE.HIT_OVERHEAD, 0.6f, 0.8f, 1.2f, 2f, go, false);
        player.col_hitStomp = Hit<PlayerCollider>(flip, "Stomp", GameplayCollider.COLLIDER_TYPE.HIT_OVERHEAD, 0f, -1f, 1f, 0.6f, go, false);
        // Each collider also points back at the Player component.
        foreach (PlayerCollider hit in new PlayerCollider[] { player.col_body, player.col_hitSlash, player.col_hitDash, player.col_hitDP, player.col_hitStomp })
            hit.player_myPlayer = player;
        // The four attack boxes start inactive, and only the body stays on.
        foreach (PlayerCollider hit in new PlayerCollider[] { player.col_hitSlash, player.col_hitDash, player.col_hitDP, player.col_hitStomp })
            Scenes.Hidden(hit.gameObject);
        // FrontCheck masks ground and wall (256 | 512 = 768). WallGrabCheck sits higher and masks
        // only the wall.
        player.tCol_frontHit = Check(flip, "FrontCheck", 0.6f, 0.3f, 0.3f, 1.2f, Scenes.Mask(C_i_groundLayer, C_i_wallLayer));
        player.tCol_wallGrab = Check(flip, "WallGrabCheck", 0.6f, 0.6f, 0.3f, 0.6f, Scenes.Mask(C_i_wallLayer));
        // Each spark point sits near the box of its move; for example, the stomp spark is at y -1,
        // like the stomp box.
        player.go_normalSpark = Scenes.Make("NormalSpark", flip, 1f, 0.2f);
        player.go_jumpSpark = Scenes.Make("JumpSpark", flip, 1f, 0f);
        player.go_dashSpark = Scenes.Make("DashSpark", flip, 1.2f, 0f);
        player.go_upperSpark = Scenes.Make("UpperSpark", flip, 0.8f, 1f);
        player.go_stompSpark = Scenes.Make("StompSpark", flip, 0f, -1f);

        // One sprite plays every player clip. The str_ names set below must match the clip names.
        tk2dSprite sprite = Scenes.Sprite(go, "Sprite", "ninja_idle", 0f, 0f);
        animator.player_myPlayer = player;
        animator.f_blinkTime = 0.1f;
        animator.go_flipWithSprite = flip;
        // Frames tagged :Attack raise that event. It falls on the third of four frames in the
        // ground and air slashes, the second in the upper, the first in the stomp and the last in
        // the dash. A true flag plays the clip once; false loops it.
        animator.anim_animator = Animator(sprite,
            Scenes.Clip("idle", false, "ninja_idle"),
            Scenes.Clip("run", false, "ninja_run0", "ninja_run1"),
            Scenes.Clip("jump", false, "ninja_jump"),
            Scenes.Clip("dash", false, "ninja_dash0", "ninja_dash1:Attack"),
            Scenes.Clip("wall", false, "ninja_wall0", "ninja_wall1"),
            Scenes.Clip("wall_idle", false, "ninja_wall0"),
            Scenes.Clip("attack", true, "ninja_slash0", "ninja_slash1", "ninja_slash2:Attack", "ninja_slash3"),
            Scenes.Clip("air_attack", true, "ninja_airslash0", "ninja_airslash1", "ninja_airslash2:Attack", "ninja_airslash3"),
            Scenes.Clip("stomp", false, "ninja_stomp0:Attack", "ninja_stomp1"),
            Scenes.Clip("upper", true, "ninja_upper0", "ninja_upper1:Attack", "ninja_upper2", "ninja_upper3"),
            Scenes.Clip("hit", false, "ninja_hit"),
            Scenes.Clip("death", true, "ninja_death0", "ninja_death1"));
        animator.str_idle = "idle";
        animator.str_run = "run";
        animator.str_jump = "jump";
        animator.str_dash = "dash";
        animator.str_wall = "wall";
        animator.str_wallIdle = "wall_idle";
        animator.str_attack = "attack";
        animator.str_airAttack = "air_attack";
        animator.str_stomp = "stomp";
        animator.str_dp = "upper";
        animator.str_hit = "hit";
        animator.str_death = "death";
        // The death particles are a child of the player root, not of the sprite.
        animator.particle_death = Scenes.Make("DeathParticles", go, 0f, 0f).AddComponent<ParticleSystem>();

        // Makes two hidden spark sprites, each with a three-frame clip played once, and keeps
        // their animators in list_sparks.
        for (int i = 1; i <= 2; i++)
        {
            tk2dSprite spark = Scenes.Sprite(go, "Spark" + i, "spark0", 0f, 0f);
            player.list_sparks.Add(Animator(spark, Scenes.Clip("spark", true, "spark0", "spark1", "spark2")));
            Scenes.Hidden(spark.gameObject);
        }

        // WallCheck is a 1.6 by 3.2 trigger around the player that looks for the tag
        // C_str_platformTag, which only Platform sets.
        GameObject wallCheckObject = Scenes.Make("WallCheck", go, 0f, 0f);
        WallCheck wallCheck = wallCheckObject.AddComponent<WallCheck>();
        wallCheck.player_myPlayer = player;
        wallCheck.str_wallCheckTag = C_str_platformTag;
        wallCheck.collider_myCollider = Scenes.Box(wallCheckObject, 1.6f, 3.2f, true);

        // The trail takes the player's sprite as its target and three hidden shadow sprites,
        // spaced 0.05 s apart by f_timeBetweenShadowns.
        ShadowTrail trail = Scenes.Make("Trail", go, 0f, 0f).AddComponent<ShadowTrail>();
        trail.spr_target = sprite;
        trail.f_timeBetweenShadowns = 0.05f;
        for (int i = 1; i <= 3; i++)
        {
            ShadowTrailSprite shadow = Scenes.Make("Shadow" + i, trail.gameObject, 0f, 0f).AddComponent<ShadowTrailSprite>();
            shadow.spr_sprite = Scenes.Sprite(shadow.gameObject, "Sprite", "ninja_idle", 0f, 0f);
            Scenes.Hidden(shadow.spr_sprite.gameObject);
            trail.list_shadowns.Add(shadow);
        }
        player.shadowTrail_myTrail = trail;
        return player;
    }

    // ------------------------------------------------ enemies

    /// <summary>
    /// An enemy driven by an AI of that type, which comes first so that the enemy acts on this frame's input.
    /// </summary>
    private static T BuildEnemy<T>(string name, float x, float y, Enemy.ENEMY_TYPE type, string attackFrame) where T : EnemyIA
    {
        // The AI and the Enemy point at each other: the AI is the Enemy's input, and the Enemy is
        // the AI's master.
        GameObject go = Scenes.Make(name, null, x, y);
        go.layer = C_i_enemyLayer;
        EnemyAnimatorController animator = go.AddComponent<EnemyAnimatorController>();
        T ia = go.AddComponent<T>();
        Enemy enemy = go.AddComponent<Enemy>();
        ia.enemy_myMaster = enemy;
        enemy.baseIn_input = ia;
        enemy.charController_controller = go.AddComponent<CharacterController>();
        enemy.animController_animator = animator;
        enemy.enum_enemyType = type;
        // This is the base tuning for every enemy. Its run and jump velocities of 0.12 are half
        // the player's 0.24.
        enemy.f_weight = 0.2f;
        enemy.f_runVelocity = 0.12f;
        enemy.f_jumpVelocity = 0.12f;
        enemy.f_airResistence = 0.1f;
        enemy.f_jumpPower = 0.8f;
        enemy.f_jumpTime = 0.3f;
        enemy.f_fallenVelocityLimit = -0.8f;
        enemy.f_outOfScreenDieMargin = 2f;

        GameObject flip = Scenes.Make("Flip", go, 0f, 0f);
        // All three enemy boxes are triggers flagged as enemy. The body is 0.8 by 1.8; a smaller
        // 0.6 by 1.6 hit box sits at the same place; and the attack box sits 1 ahead under Flip
        // and starts hidden.
        enemy.col_body = Hit<EnemyCollider>(go, "Body", GameplayCollider.COLLIDER_TYPE.BODY, 0f, 0f, 0.8f, 1.8f, go, true);
        enemy.col_bodyHit = Hit<EnemyCollider>(go, "BodyHit", GameplayCollider.COLLIDER_TYPE.HIT_NORMAL, 0f, 0f, 0.6f, 1.6f, go, true);
        enemy.col_hitAttack = Hit<EnemyCollider>(flip, "Attack", GameplayCollider.COLLIDER_TYPE.HIT_NORMAL, 1f, 0f, 1.2f, 1.4f, go, true);
        foreach (EnemyCollider hit in new EnemyCollider[] { enemy.col_body, enemy.col_bodyHit, enemy.col_hitAttack })
            hit.enemy_myEnemy = enemy;
        Scenes.Hidden(enemy.col_hitAttack.gameObject);
        // FrontCheck has the same size and mask as the player's.
        enemy.tCol_frontHit = Check(flip, "FrontCheck", 0.6f, 0.3f, 0.3f, 1.2f, Scenes.Mask(C_i_groundLayer, C_i_wallLayer));

        tk2dSprite sprite = Scenes.Sprite(go, "Sprite", "samurai_idle", 0f, 0f);
        List<tk2dSpriteAnimationClip> clips = new List<tk2dSpriteAnimationClip>();
        // Builds three copies of five clips, prefixed S_, R_ and B_, all with the same frames,
        // plus one unprefixed death clip, for 16 clips in all. The str_ names set below carry no
        // prefix.
        foreach (string side in new string[] { "S_", "R_", "B_" })
        {
            clips.Add(Scenes.Clip(side + "idle", false, "samurai_idle"));
            clips.Add(Scenes.Clip(side + "run", false, "samurai_run0", "samurai_run1"));
            clips.Add(Scenes.Clip(side + "jump", false, "samurai_jump"));
            // The event frame is the third of four, reached 2/12 s (about 0.17 s) after the clip
            // starts at 12 frames a second. The attackFrame argument decides the event, Attack or
            // Shoot.
            clips.Add(Scenes.Clip(side + "attack", true, "samurai_ready", "samurai_ready", attackFrame, "samurai_ready"));
            clips.Add(Scenes.Clip(side + "hit", false, "samurai_hit"));
        }
        clips.Add(Scenes.Clip("death", true, "samurai_death0", "samurai_death1"));
        animator.enemy_myEnemy = enemy;
        animator.anim_animator = Animator(sprite, clips.ToArray());
        animator.go_flipWithSprite = flip;
        animator.particle_death = Scenes.Make("DeathParticles", go, 0f, 0f).AddComponent<ParticleSystem>();
        animator.str_idle = "idle";
        animator.str_run = "run";
        animator.str_jump = "jump";
        animator.str_attack = "attack";
        animator.str_hit = "hit";
        animator.str_death = "death";
        // The sprite object is handed over as go_deathDisable, not the root, so the colliders and
        // particles are not under it.
        enemy.go_deathDisable = sprite.gameObject;
        return ia;
    }

    /// <summary>
    /// A samurai's AI: it acts once the enemy is on camera, attacks what its attack check counts (the
    /// player's body), at most once every attackInterval seconds, or every interval without a check.
    /// </summary>
    private static void Samurai(SamuraiIA ia, SamuraiIA.SOLDIER_MOVEMENT_TYPE move, bool checkAttack, float attackInterval)
    {
        // This reads back the Flip that BuildEnemy made, through the animator controller, so
        // Samurai must run after BuildEnemy.
        GameObject flip = ia.enemy_myMaster.GetAnimatorController().go_flipWithSprite;
        ia.enum_iaMoveType = move;
        ia.f_minSearchDistance = 0.5f;
        ia.b_checkAttack = checkAttack;
        ia.b_attackTimeEnabled = true;
        ia.f_attackInterval = attackInterval;
        ia.b_checkVoidGround = true;
        ia.b_flipOnVoidGround = true;
        // WallFlipCheck copies the geometry and mask of the enemy's FrontCheck.
        ia.tCol_checkFront = Check(flip, "WallFlipCheck", 0.6f, 0.3f, 0.3f, 1.2f, Scenes.Mask(C_i_groundLayer, C_i_wallLayer));
        // GroundCheck sits 0.8 ahead and 1.1 down, just past the body's lower edge at -0.9. Its
        // small 0.2 box masks only ground, so it finds floor only while ground goes on ahead.
        ia.tCol_checkGround = Check(flip, "GroundCheck", 0.8f, -1.1f, 0.2f, 0.2f, Scenes.Mask(C_i_groundLayer));
        // AttackCheck has the attack box's geometry (1 ahead, 1.2 by 1.4) and masks only the body
        // layer (1 << 10 = 1024), so it counts the player's Body.
        ia.tCol_attackCheck = Check(flip, "AttackCheck", 1f, 0f, 1.2f, 1.4f, Scenes.Mask(C_i_playerBodyLayer));
    }

    private static Bullet BuildBullet(string name, GameObject content)
    {
        // The bullet is made at the origin of the shooter's bullet holder. It moves at 0.3, lives
        // 3 s and is removed 0.3 s after a hit.
        GameObject go = Scenes.Make(name, content, 0f, 0f);
        Bullet bullet = go.AddComponent<Bullet>();
        bullet.f_xSpeed = 0.3f;
        bullet.f_lifeTime = 3f;
        bullet.f_timeToDestroyAfterHit = 0.3f;
        // The body and hit boxes are the same 0.4 square. Both are flagged as enemy and take
        // ground and wall (768) as generic hits.
        bullet.col_body = Hit<BulletCollider>(go, "Body", GameplayCollider.COLLIDER_TYPE.BODY, 0f, 0f, 0.4f, 0.4f, go, true);
        bullet.col_hit = Hit<BulletCollider>(go, "Hit", GameplayCollider.COLLIDER_TYPE.HIT_NORMAL, 0f, 0f, 0.4f, 0.4f, go, true);
        foreach (BulletCollider hit in new BulletCollider[] { bullet.col_body, bullet.col_hit })
        {
            hit.bullet_myBullet = bullet;
            hit.layer_genericHit = Scenes.Mask(C_i_groundLayer, C_i_wallLayer);
        }
        bullet.anim_animator = Animator(Scenes.Sprite(go, "Sprite", "bullet0", 0f, 0f), Scenes.Clip("bullet", false, "bullet0", "bullet1"));
        // The smoke sits on Flip, 0.3 behind; the burst sits on the root.
        bullet.go_flipObj = Scenes.Make("Flip", go, 0f, 0f);
        bullet.particle_go = Scenes.Make("Smoke", bullet.go_flipObj, -0.3f, 0f).AddComponent<ParticleSystem>();
        bullet.particle_hit = Scenes.Make("Burst", go, 0f, 0f).AddComponent<ParticleSystem>();
        // The whole bullet starts inactive.
        Scenes.Hidden(go);
        return bullet;
    }

    // ------------------------------------------------ camera, controls, HUD

    private static GameplayCamera BuildCamera(Player player, GameController controller)
    {
        GameObject go = Scenes.Make("Camera", null, 0f, 0f);
        // A z of -10 puts the objects built at z 0 in front of the camera.
        go.transform.position = new Vector3(0f, 2.5f, -10f);
        GameplayCamera camera = go.AddComponent<GameplayCamera>();
        camera.player_target = player;
        camera.v3_displacement = new Vector3(0f, 1.5f, 0f);
        camera.f_speed = 5f;
        camera.f_ignoreMargin = 0.05f;
        // The anchors at ±8 and ±4.5 mark a 16 by 9 view around the camera.
        camera.anchor_lowerLeft = Scenes.Make("LowerLeft", go, -8f, -4.5f).AddComponent<tk2dCameraAnchor>();
        camera.anchor_upperRight = Scenes.Make("UpperRight", go, 8f, 4.5f).AddComponent<tk2dCameraAnchor>();
        // The limits have no parent, so they stay fixed while the camera moves. They span x -8 to
        // 72 and y -2 to 16.
        camera.go_lowerLeftLimit = Scenes.Make("LowerLeftLimit", null, -8f, -2f);
        camera.go_upperRighLimit = Scenes.Make("UpperRightLimit", null, 72f, 16f);
        camera.go_parallaxTarget = Scenes.Make("ParallaxTarget", go, -12f, 0f);
        // The Screenshake rides on the camera but is handed to the controller.
        controller.shakeCam_shake = Scenes.Make("Shake", go, 0f, 0f).AddComponent<Screenshake>();

        // Three theme roots share one background. Only Forest gets parallax layers, Trees at speed
        // 0.5, which matches the FOREST theme set here.
        GameObject background = Scenes.Make("Background", go, 0f, 1.5f);
        camera.enum_theme = GameplayCamera.THEME.FOREST;
        camera.go_forest = Scenes.Make("Forest", background, 0f, 0f);
        camera.go_bambu = Scenes.Make("Bambu", background, 0f, 0f);
        camera.go_mountain = Scenes.Make("Mountain", background, 0f, 0f);
        camera.list_parallax = Scenes.Parallax(camera.go_forest, "Trees", 0.5f);
        return camera;
    }

    private static void BuildControls(GameController controller)
    {
        // Three input sources sit under one root and are all handed to the controller: on-screen
        // buttons, swipes, and a plain BaseInput named Keyboard.
        GameObject controls = Scenes.Make("Controls", null, 0f, 0f);
        ButtonsInput buttons = Scenes.Make("Buttons", controls, 0f, 0f).AddComponent<ButtonsInput>();
        // The direction pad is on the left around (-6, -3.5), and the action buttons are on the
        // right.
        buttons.ui_left = Control(buttons, "left", -7f, -3.5f);
        buttons.ui_right = Control(buttons, "right", -5f, -3.5f);
        buttons.ui_up = Control(buttons, "up", -6f, -2.5f);
        buttons.ui_down = Control(buttons, "down", -6f, -4.5f);
        buttons.ui_jump = Control(buttons, "jump", 7f, -3.5f);
        buttons.ui_attack = Control(buttons, "attack", 5f, -3.5f);
        buttons.ui_dragonPunch = Control(buttons, "dp", 6f, -2f);
        buttons.ui_stomp = Control(buttons, "stomp", 6f, -4.5f);
        buttons.ui_dash = Control(buttons, "dash", 3.5f, -3.5f);
        SwipeInput swipe = Scenes.Make("Swipe", controls, 0f, 0f).AddComponent<SwipeInput>();
        // A swipe needs a factor of 40 to act, and a tap lasts up to 0.2 s.
        swipe.f_minFactorToAction = 40f;
        swipe.f_tapTime = 0.2f;
        controller.baseIn_buttons = buttons;
        controller.baseIn_swipe = swipe;
        controller.baseIn_keyboard = Scenes.Make("Keyboard", controls, 0f, 0f).AddComponent<BaseInput>();
    }

    private static tk2dUIItem Control(ButtonsInput buttons, string name, float x, float y)
    {
        // Each button's sprite is control_ plus its name, for example control_dp. The tint is
        // bound to that same item and sprite, with alpha 0.6.
        tk2dSprite sprite = Scenes.Sprite(buttons.gameObject, name, "control_" + name, x, y);
        tk2dUIItem item = sprite.gameObject.AddComponent<tk2dUIItem>();
        ButtonChangeColor tint = sprite.gameObject.AddComponent<ButtonChangeColor>();
        tint.ui_button = item;
        tint.list_sprite.Add(sprite);
        tint.f_alpha = 0.6f;
        return item;
    }

    private static InGameHUD BuildHud(GameController controller)
    {
        GameObject go = Scenes.Make("HUD", null, 0f, 0f);
        InGameHUD hud = go.AddComponent<InGameHUD>();
        hud.controller_gameController = controller;
        hud.f_barTime = 0.02f;

        // The gameplay group holds three lives 0.6 apart, three bars 1.5 apart, the full-bar glow,
        // the polarity orb, two digits and the pause button.
        hud.go_inGameHud = Scenes.Make("Gameplay", go, 0f, 0f);
        hud.go_live1 = Scenes.Sprite(hud.go_inGameHud, "Life1", "life", -7f, 4f).gameObject;
        hud.go_live2 = Scenes.Sprite(hud.go_inGameHud, "Life2", "life", -6.4f, 4f).gameObject;
        hud.go_live3 = Scenes.Sprite(hud.go_inGameHud, "Life3", "life", -5.8f, 4f).gameObject;
        // The generic Sprite overload has no default alpha, so 1 is passed.
        hud.cliped_bar1 = Scenes.Sprite<tk2dClippedSprite>(hud.go_inGameHud, "Bar1", "bar", -3f, 4f, 1f);
        hud.cliped_bar2 = Scenes.Sprite<tk2dClippedSprite>(hud.go_inGameHud, "Bar2", "bar", -1.5f, 4f, 1f);
        hud.cliped_bar3 = Scenes.Sprite<tk2dClippedSprite>(hud.go_inGameHud, "Bar3", "bar", 0f, 4f, 1f);
        // FullBar is given the same three bar sprites that the HUD holds.
        hud.fb_fullBar = Scenes.Make("FullBar", hud.go_inGameHud, 0f, 0f).AddComponent<FullBar>();
        hud.fb_fullBar.go_content = Scenes.Sprite(hud.fb_fullBar.gameObject, "Glow", "bar_glow", -1.5f, 4f).gameObject;
        hud.fb_fullBar.cliped_bar1 = hud.cliped_bar1;
        hud.fb_fullBar.cliped_bar2 = hud.cliped_bar2;
        hud.fb_fullBar.cliped_bar3 = hud.cliped_bar3;
        // Each orb clip plays once, turning and then settling on fire (orb_np) or ice (orb_pn).
        hud.sprAnim_orb = Animator(Scenes.Sprite(hud.go_inGameHud, "Orb", "orb_fire", 2f, 4f),
            Scenes.Clip("orb_np", true, "orb_turn", "orb_fire"),
            Scenes.Clip("orb_pn", true, "orb_turn", "orb_ice"));
        hud.str_np = "orb_np";
        hud.str_pn = "orb_pn";
        hud.spr_number0 = Scenes.Sprite(hud.go_inGameHud, "Units", "digit_0", 7.3f, 4f);
        hud.spr_number00 = Scenes.Sprite(hud.go_inGameHud, "Tens", "digit_0", 6.7f, 4f);
        // Fills the HUD's str_0 … str_9 fields by reflection.
        Scenes.SetDigits(hud);
        Scenes.Sprite(hud.go_inGameHud, "PauseButton", "button_pause", 7f, 3f);

        // The pause, win and lose groups are siblings under the HUD root.
        hud.go_pauseHud = Scenes.Make("Pause", go, 0f, 0f);
        hud.go_bgmOnOff = Scenes.Sprite(hud.go_pauseHud, "MusicOff", "off_mark", 0f, 1f).gameObject;
        hud.go_sfxOnOff = Scenes.Sprite(hud.go_pauseHud, "EffectsOff", "off_mark", 0f, 0f).gameObject;
        hud.go_vibrationOnOff = Scenes.Sprite(hud.go_pauseHud, "VibrationOff", "off_mark", 0f, -1f).gameObject;

        hud.go_winHud = Scenes.Make("Win", go, 0f, 0f);
        hud.cliped_bar1W = Scenes.Sprite<tk2dClippedSprite>(hud.go_winHud, "Bar1", "bar", -1.5f, 1f, 1f);
        hud.cliped_bar2W = Scenes.Sprite<tk2dClippedSprite>(hud.go_winHud, "Bar2", "bar", 0f, 1f, 1f);
        hud.cliped_bar3W = Scenes.Sprite<tk2dClippedSprite>(hud.go_winHud, "Bar3", "bar", 1.5f, 1f, 1f);
        // Empty, so the first win animates them from empty as the restart leaves them.
        foreach (tk2dClippedSprite bar in new tk2dClippedSprite[] { hud.cliped_bar1W, hud.cliped_bar2W, hud.cliped_bar3W })
            bar.clipTopRight = new Vector2(0f, 1f);
        // Only rating C starts visible; B, A, S and the win buttons start hidden.
        hud.go_c = Scenes.Sprite(hud.go_winHud, "RatingC", "rating_c", 0f, 2.5f).gameObject;
        hud.go_b = Scenes.Hidden(Scenes.Sprite(hud.go_winHud, "RatingB", "rating_b", 0f, 2.5f).gameObject);
        hud.go_a = Scenes.Hidden(Scenes.Sprite(hud.go_winHud, "RatingA", "rating_a", 0f, 2.5f).gameObject);
        hud.go_s = Scenes.Hidden(Scenes.Sprite(hud.go_winHud, "RatingS", "rating_s", 0f, 2.5f).gameObject);
        hud.go_buttons = Scenes.Hidden(Scenes.Make("Buttons", hud.go_winHud, 0f, -2f));
        Scenes.Sprite(hud.go_buttons, "Next", "button_next", 2f, 0f);
        Scenes.Sprite(hud.go_buttons, "Restart", "button_restart", 0f, 0f);
        Scenes.Sprite(hud.go_buttons, "LevelSelect", "button_levels", -2f, 0f);

        hud.go_loseHud = Scenes.Make("Lose", go, 0f, 0f);
        Scenes.Sprite(hud.go_loseHud, "Restart", "button_restart", 1f, -2f);
        Scenes.Sprite(hud.go_loseHud, "LevelSelect", "button_levels", -1f, -2f);

        // The tutorial pictures share one spot at (0, 1) and the hints share (0, -1). Jump,
        // attacks and stomp each have a button hint and a swipe hint.
        TutorialContent tutorial = Scenes.Make("Tutorial", go, 0f, 0f).AddComponent<TutorialContent>();
        GameObject t = tutorial.gameObject;
        tutorial.go_skip = Scenes.Sprite(t, "Skip", "button_skip", 6f, -3f).gameObject;
        tutorial.go_jump = Scenes.Sprite(t, "Jump", "tutorial_jump", 0f, 1f).gameObject;
        tutorial.go_attacks = Scenes.Sprite(t, "Attacks", "tutorial_attacks", 0f, 1f).gameObject;
        tutorial.go_shake = Scenes.Sprite(t, "Shake", "tutorial_shake", 0f, 1f).gameObject;
        tutorial.go_shakeKill = Scenes.Sprite(t, "ShakeKill", "tutorial_shake_kill", 0f, 1f).gameObject;
        tutorial.go_stomp = Scenes.Sprite(t, "Stomp", "tutorial_stomp", 0f, 1f).gameObject;
        tutorial.go_jumpBtn = Scenes.Sprite(t, "JumpButton", "hint_jump_button", 0f, -1f).gameObject;
        tutorial.go_attacksBtn = Scenes.Sprite(t, "AttacksButton", "hint_attacks_button", 0f, -1f).gameObject;
        tutorial.go_stompBtn = Scenes.Sprite(t, "StompButton", "hint_stomp_button", 0f, -1f).gameObject;
        tutorial.go_jumpSwp = Scenes.Sprite(t, "JumpSwipe", "hint_jump_swipe", 0f, -1f).gameObject;
        tutorial.go_attacksSwp = Scenes.Sprite(t, "AttacksSwipe", "hint_attacks_swipe", 0f, -1f).gameObject;
        tutorial.go_stompSwp = Scenes.Sprite(t, "StompSwipe", "hint_stomp_swipe", 0f, -1f).gameObject;
        hud.tutorial_tutorialContent = tutorial;

        // The menu fade starts hidden, while the in-game fade starts shown.
        hud.spr_menuFade = Scenes.Sprite(go, "MenuFade", "black", 0f, 0f);
        Scenes.Hidden(hud.spr_menuFade.gameObject);
        hud.spr_inGameFade = Scenes.Sprite(go, "InGameFade", "black", 0f, 0f);
        return hud;
    }

    // ------------------------------------------------ pieces

    private static T Hit<T>(GameObject parent, string name, GameplayCollider.COLLIDER_TYPE type, float x, float y, float width, float height, GameObject master, bool enemy) where T : GameplayCollider
    {
        // Each gameplay collider is a trigger box on its own child. It carries its type, its
        // master object and whether it belongs to an enemy.
        GameObject go = Scenes.Make(name, parent, x, y);
        T hit = go.AddComponent<T>();
        hit.enum_type = type;
        hit.collider_myCollider = Scenes.Box(go, width, height, true);
        hit.go_master = master;
        hit.b_isEnemy = enemy;
        return hit;
    }

    private static TriggerCollider Check(GameObject parent, string name, float x, float y, float width, float height, LayerMask mask)
    {
        // A check is a trigger box plus a TriggerCollider that is told which layers count.
        GameObject go = Scenes.Make(name, parent, x, y);
        Scenes.Box(go, width, height, true);
        TriggerCollider check = go.AddComponent<TriggerCollider>();
        check.layer_valid = mask;
        return check;
    }

    private static tk2dSpriteAnimator Animator(tk2dSprite sprite, params tk2dSpriteAnimationClip[] clips)
    {
        // Each animated sprite also gets PauseAnimations.
        tk2dSpriteAnimator animator = sprite.gameObject.AddComponent<tk2dSpriteAnimator>();
        animator.clips = clips;
        sprite.gameObject.AddComponent<PauseAnimations>();
        return animator;
    }
}
