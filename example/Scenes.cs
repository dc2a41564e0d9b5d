/*
 * Registers a builder for each scene by name and builds each scene's objects in code, filling in
 * the fields that a scene file would. Register has to run first: it makes a fresh sprite
 * collection and stores each builder, wrapped so that the first scene built also makes the sound
 * and ad objects. Sprites are empty definitions in that one collection; they are looked up by name
 * and added on first use by SpriteId, which Sprite, Clip and SetDigits all go through. The small
 * helpers at the end make objects, colliders, masks and clips, and LevelScene uses them as well.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A builder for each scene the game loads: it makes the objects and sets the fields that the scene file
/// would. Art is blank: each sprite is a name in one shared collection.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// The single sprite collection that every sprite and clip frame here points at. Register
    /// replaces it.
    /// </summary>
    private static tk2dSpriteCollectionData data_sprites;
    /// <summary>
    /// Set once the kept objects exist. Register clears it, so after a second Register the next
    /// scene built makes them again.
    /// </summary>
    private static bool b_keptObjectsMade;

    public static void Register()
    {
        data_sprites = new tk2dSpriteCollectionData();
        b_keptObjectsMade = false;
        Add("Splash", BuildSplash);
        Add("Main", BuildTitle);
        Add("Intro", BuildIntro);
        Add("LevelSelect", BuildLevelSelect);
        // Each level is registered under its enum name, for example LEVEL_05, and built by
        // LevelScene.
        foreach (Level.LEVEL_ID id in LevelIds())
        {
            // A fresh copy on each pass gives each lambda its own id.
            Level.LEVEL_ID level = id;
            Add(id.ToString(), () => LevelScene.Build(level));
        }
        Add("Ending", BuildEnding);
    }

    /// <summary>
    /// The first scene built also makes the sound object and the ad controller, which keep themselves.
    /// </summary>
    private static void Add(string name, Action build)
    {
        // A later Add with the same name replaces the earlier builder.
        EngineHost.dict_scenes[name] = () =>
        {
            if (!b_keptObjectsMade)
            {
                b_keptObjectsMade = true;
                // The flag is set before the objects are built, and they are built before the
                // scene's own build, so they come first in the first scene.
                BuildKeptObjects();
            }
            build();
        };
    }

    private static void BuildKeptObjects()
    {
        GameObject sound = Make("Sound", null, 0f, 0f);
        SoundController controller = sound.AddComponent<SoundController>();
        controller.audio_bgm = Make("Music", sound, 0f, 0f).AddComponent<AudioSource>();
        controller.audio_sfx = Make("Effects", sound, 0f, 0f).AddComponent<AudioSource>();
        // Makes one clip per BGM and SFX value, named after it, in Enum.GetValues order, which
        // follows the underlying values.
        foreach (SoundController.BGM bgm in Enum.GetValues(typeof(SoundController.BGM)))
            controller.list_bgm.Add(new AudioClip(bgm.ToString()));
        foreach (SoundController.SFX sfx in Enum.GetValues(typeof(SoundController.SFX)))
            controller.list_sfx.Add(new AudioClip(sfx.ToString()));
        controller.clip_button = new AudioClip("BUTTON");

        GameObject ads = Make("Ads", null, 0f, 0f);
        AdController ad = ads.AddComponent<AdController>();
        // The ad loaded and ad shown markers start hidden.
        ad.go_loadingOk = Hidden(Make("AdLoaded", ads, 0f, 0f));
        ad.go_showOk = Hidden(Make("AdShown", ads, 0f, 0f));
    }

    // ------------------------------------------------ scenes

    private static void BuildSplash()
    {
        GameObject root = Make("Splash", null, 0f, 0f);
        Splash splash = root.AddComponent<Splash>();
        // The logo starts fully transparent at alpha 0. The times are in seconds: 0.5 to show, 1
        // on screen and 0.5 to hide.
        splash.list_sprites.Add(Sprite(root, "Logo", "studio_logo", 0f, 0f, 0f));
        splash.f_timeToShow = 0.5f;
        splash.f_timeInScreen = 1f;
        splash.f_timeToHide = 0.5f;
    }

    private static void BuildTitle()
    {
        Make("Language", null, 0f, 0f).AddComponent<CheckLanguage>();

        GameObject root = Make("Title", null, 0f, 0f);
        TitleScreenController title = root.AddComponent<TitleScreenController>();
        title.str_introScene = "Intro";
        title.spr_title = Sprite(root, "Logo", "title_logo", 0f, 2f, 0f);

        title.go_main = Make("Main", root, 0f, 0f);
        title.go_mainButtons = Hidden(Make("MainButtons", title.go_main, 0f, -2f));
        Sprite(title.go_mainButtons, "Play", "button_play", 0f, 0f);
        Sprite(title.go_mainButtons, "Options", "button_options", -3f, -1f);
        Sprite(title.go_mainButtons, "Info", "button_info", 3f, -1f);

        title.go_options = Make("Options", root, 0f, 0f);
        // The swipe and button control sprites share (-3, 1), and the two flags share (3, 1).
        title.go_swipeControl = Sprite(title.go_options, "SwipeControl", "control_swipe", -3f, 1f).gameObject;
        title.go_buttonControl = Sprite(title.go_options, "ButtonControl", "control_buttons", -3f, 1f).gameObject;
        title.go_bgmOnOff = Sprite(title.go_options, "MusicOff", "off_mark", 0f, 1f).gameObject;
        title.go_sfxOnOff = Sprite(title.go_options, "EffectsOff", "off_mark", 0f, 0f).gameObject;
        title.go_vibrationOnOff = Sprite(title.go_options, "VibrationOff", "off_mark", 0f, -1f).gameObject;
        title.go_flagEN = Sprite(title.go_options, "FlagEN", "flag_en", 3f, 1f).gameObject;
        title.go_flagPTBR = Sprite(title.go_options, "FlagPTBR", "flag_ptbr", 3f, 1f).gameObject;
        // Each localized object carries an _en and a _ptbr sprite, and the title lists both of its
        // localized objects.
        title.list_locObjects.Add(Localized(title.go_options, "OptionsLabel", "label_options", 0f, 3f));

        title.go_info = Make("Info", root, 0f, 0f);
        title.list_locObjects.Add(Localized(title.go_info, "Credits", "credits", 0f, 0f));

        title.spr_fade = Sprite(root, "Fade", "black", 0f, 0f);
    }

    private static void BuildIntro()
    {
        GameObject root = Make("Intro", null, 0f, 0f);
        IntroController intro = root.AddComponent<IntroController>();
        intro.go_camera = Make("Camera", null, 0f, 0f);
        // The parallax target sits 12 to the camera's left, as on the gameplay camera.
        intro.go_parallaxTarget = Make("ParallaxTarget", intro.go_camera, -12f, 0f);
        intro.list_parallax = Parallax(intro.go_camera, "Hills", 0.5f);
        intro.txt_text = Make("Text", intro.go_camera, -7f, 3f).AddComponent<tk2dTextMesh>();
        intro.ui_play = Make("Play", intro.go_camera, 0f, 0f).AddComponent<tk2dUIItem>();
        intro.spr_fade = Sprite(intro.go_camera, "Fade", "black", 0f, 0f);
    }

    private static void BuildLevelSelect()
    {
        GameObject root = Make("LevelSelect", null, 0f, 0f);
        LevelSelectController select = root.AddComponent<LevelSelectController>();
        select.go_camera = Make("Camera", null, 0f, 0f);
        // A z of -10, as on the level camera.
        select.go_camera.transform.position = new Vector3(0f, 0f, -10f);
        select.f_speed = 40f;
        select.list_parallax = Parallax(select.go_camera, "Mountains", 0.3f);

        // Page 0 holds the tutorials, then twelve levels a page.
        Level.LEVEL_ID[] ids = LevelIds();
        // Pages are 20 apart along x. Page 0 takes ids 0..3, and page p from 1 on starts at 4 + (p
        // - 1) * 12, so page 3 takes 28..39, the last of 40 ids.
        for (int page = 0; page < 4; page++)
        {
            GameObject target = Make("Page" + page, root, page * 20f, 0f);
            select.list_cameraTargets.Add(target);
            select.list_titles.Add(Sprite(target, "Title" + page, "title_page" + page, 0f, 4f).gameObject);
            int first = page == 0 ? 0 : 4 + (page - 1) * 12;
            int count = page == 0 ? 4 : 12;
            for (int i = 0; i < count; i++)
                LevelButton(target, ids[first + i], -6f + (i % 6) * 2.4f, 1.5f - (i / 6) * 3f);
        }

        select.go_next = Sprite(select.go_camera, "Next", "arrow_next", 7f, 0f).gameObject;
        select.go_previous = Sprite(select.go_camera, "Previous", "arrow_previous", -7f, 0f).gameObject;
        select.spr_fade = Sprite(select.go_camera, "Fade", "black", 0f, 0f);
    }

    private static void LevelButton(GameObject page, Level.LEVEL_ID id, float x, float y)
    {
        GameObject go = Make(id.ToString(), page, x, y);
        LevelSelectButton button = go.AddComponent<LevelSelectButton>();
        button.enum_levelID = id;
        button.go_btn = Sprite(go, "Button", "level_button", 0f, 0f).gameObject;
        button.spr_levelSprite = Sprite(go, "Rating", "rating_none", 0f, -0.8f);
        button.str_blocked = "rating_blocked";
        button.str_unrating = "rating_none";
        button.str_c = "rating_c";
        button.str_b = "rating_b";
        button.str_a = "rating_a";
        button.str_s = "rating_s";
        // Registering each rating name here gives it an id in the collection before the button
        // asks for it by name.
        foreach (string sprite in new string[] { button.str_blocked, button.str_c, button.str_b, button.str_a, button.str_s })
            SpriteId(sprite);
        // The digits show only for an open level: the button shows them.
        button.spr_number0 = Sprite(go, "Units", "digit_0", 0.3f, 0f);
        button.spr_number00 = Sprite(go, "Tens", "digit_0", -0.3f, 0f);
        Hidden(button.spr_number0.gameObject);
        Hidden(button.spr_number00.gameObject);
        // SetDigits needs public str_0 … str_9 fields on LevelSelectButton.
        SetDigits(button);
    }

    private static void BuildEnding()
    {
        GameObject root = Make("Ending", null, 0f, 0f);
        EndingController ending = root.AddComponent<EndingController>();
        ending.go_ninja = Make("Ninja", root, -6f, -2f);
        ending.sprAnim_ninja = Sprite(ending.go_ninja, "Sprite", "ninja_idle", 0f, 0f).gameObject.AddComponent<tk2dSpriteAnimator>();
        // The ninja has a looping run clip and an idle clip, and str_run and str_idle must match
        // their names.
        ending.sprAnim_ninja.clips = new tk2dSpriteAnimationClip[] { Clip("run", false, "ninja_run0", "ninja_run1"), Clip("idle", false, "ninja_idle") };
        ending.str_run = "run";
        ending.str_idle = "idle";
        ending.go_runLimit = Make("RunLimit", root, 0f, -2f);
        ending.f_runSpeed = 4f;
        ending.spr_sword = Sprite(root, "Sword", "sword", 0f, 1f);
        // The shade starts at alpha 0.
        ending.spr_alphaBg = Sprite(root, "Shade", "black", 0f, 0f, 0f);
        ending.txt_text = Make("Text", root, -7f, 4f).AddComponent<tk2dTextMesh>();
        ending.go_rating = Sprite(root, "Rate", "button_rate", -3f, -4f).gameObject;
        ending.go_goToMain = Sprite(root, "GoToMain", "button_title", 3f, -4f).gameObject;
        ending.str_titleScene = "Main";
        ending.spr_fade = Sprite(root, "Fade", "black", 0f, 0f);
    }

    // ------------------------------------------------ pieces

    /// <summary>
    /// The levels in the game's order: the tutorials (below 0), then LEVEL_01 to LEVEL_36.
    /// </summary>
    internal static Level.LEVEL_ID[] LevelIds()
    {
        // Enum.GetValues orders by the values' unsigned bits, which would put the negative
        // tutorial ids after LEVEL_36. The signed sort puts them first.
        Level.LEVEL_ID[] ids = (Level.LEVEL_ID[])Enum.GetValues(typeof(Level.LEVEL_ID));
        Array.Sort(ids, (a, b) => ((int)a).CompareTo((int)b));
        return ids;
    }

    /// <summary>
    /// Two layers that follow each other: when one leaves past the target on the left it goes on behind
    /// the other. They ride with their camera (parent), which the game moves them against.
    /// </summary>
    internal static List<ParallaxElement> Parallax(GameObject parent, string name, float speed)
    {
        // The sprite name is the lower-case layer name, so Trees gives trees. The second copy
        // starts 20 to the right.
        ParallaxElement first = Sprite(parent, name + "1", name.ToLowerInvariant(), 0f, 0f).gameObject.AddComponent<ParallaxElement>();
        ParallaxElement second = Sprite(parent, name + "2", name.ToLowerInvariant(), 20f, 0f).gameObject.AddComponent<ParallaxElement>();
        foreach (ParallaxElement element in new ParallaxElement[] { first, second })
        {
            // Each element's limit sits 10 along, halfway, and its follow reference sits 20 along.
            // For the first element, that is exactly where the second starts.
            element.go_myLimit = Make("Limit", element.gameObject, 10f, 0f);
            element.go_followRef = Make("FollowRef", element.gameObject, 20f, 0f);
            element.f_speedX = speed;
            element.f_speedY = 0f;
        }
        // Each element follows the other, closing the pair into a loop.
        first.pe_follow = second;
        second.pe_follow = first;
        return new List<ParallaxElement> { first, second };
    }

    private static LocalizedObj Localized(GameObject parent, string name, string sprite, float x, float y)
    {
        GameObject go = Make(name, parent, x, y);
        LocalizedObj localized = go.AddComponent<LocalizedObj>();
        // The two sprites are named sprite plus _en and sprite plus _ptbr, under the object's own
        // name.
        localized.go_en = Sprite(go, name + "EN", sprite + "_en", 0f, 0f).gameObject;
        localized.go_ptBr = Sprite(go, name + "PT", sprite + "_ptbr", 0f, 0f).gameObject;
        return localized;
    }

    /// <summary>
    /// Sets str_0 … str_9 of a level button or the HUD to the digit sprites.
    /// </summary>
    internal static void SetDigits(object target)
    {
        for (int i = 0; i < 10; i++)
        {
            // Each digit's sprite is registered and field str_i is set to digit_i. GetField
            // returns null on a type without that public field, and the call then throws
            // NullReferenceException.
            SpriteId("digit_" + i);
            target.GetType().GetField("str_" + i).SetValue(target, "digit_" + i);
        }
    }

    internal static GameObject Make(string name, GameObject parent, float x, float y)
    {
        GameObject go = new GameObject(name);
        // The parent is set before localPosition, so x and y are relative to the parent, or to the
        // world when there is no parent.
        if (parent != null)
            go.transform.parent = parent.transform;
        go.transform.localPosition = new Vector3(x, y, 0f);
        return go;
    }

    internal static GameObject Hidden(GameObject go)
    {
        // Returns the same object, so a call can wrap a Make or a Sprite.
        go.SetActive(false);
        return go;
    }

    internal static T Sprite<T>(GameObject parent, string name, string sprite, float x, float y, float alpha) where T : tk2dBaseSprite
    {
        T result = Make(name, parent, x, y).AddComponent<T>();
        // The alpha is applied after the sprite is set, and the other colour channels keep their
        // values.
        result.SetSprite(data_sprites, SpriteId(sprite));
        Color c = result.color;
        c.a = alpha;
        result.color = c;
        return result;
    }

    internal static tk2dSprite Sprite(GameObject parent, string name, string sprite, float x, float y, float alpha = 1f)
    {
        return Sprite<tk2dSprite>(parent, name, sprite, x, y, alpha);
    }

    /// <summary>
    /// The id of a blank sprite of that name, made on first use.
    /// </summary>
    internal static int SpriteId(string sprite)
    {
        // A negative result counts as not found. A new blank definition is then appended, and its
        // index, Count - 1, becomes the id. For example, the first name in an empty collection
        // gets 0, and a repeated name gets the same id back.
        int id = data_sprites.GetSpriteIdByName(sprite);
        if (id >= 0)
            return id;
        tk2dSpriteDefinition definition = new tk2dSpriteDefinition();
        definition.name = sprite;
        data_sprites.list_sprites.Add(definition);
        return data_sprites.list_sprites.Count - 1;
    }

    internal static tk2dSpriteDefinition SpriteDefinition(string sprite)
    {
        // The definition is shared, so a change to it reaches every sprite and frame that uses
        // that name.
        return data_sprites.list_sprites[SpriteId(sprite)];
    }

    /// <summary>
    /// A clip of blank frames at 12 frames a second; a frame written "sprite:Event" raises that event.
    /// </summary>
    internal static tk2dSpriteAnimationClip Clip(string name, bool once, params string[] frames)
    {
        tk2dSpriteAnimationClip clip = new tk2dSpriteAnimationClip();
        clip.name = name;
        clip.fps = 12f;
        // A true once flag picks Once; otherwise the clip loops.
        clip.wrapMode = once ? tk2dSpriteAnimationClip.WrapMode.Once : tk2dSpriteAnimationClip.WrapMode.Loop;
        clip.frames = new tk2dSpriteAnimationFrame[frames.Length];
        for (int i = 0; i < frames.Length; i++)
        {
            // ninja_dash1:Attack splits into the sprite ninja_dash1 and the event Attack. A frame
            // with no colon gets an empty event, and text after a second colon is dropped.
            string[] parts = frames[i].Split(':');
            tk2dSpriteAnimationFrame frame = new tk2dSpriteAnimationFrame();
            frame.spriteCollection = data_sprites;
            frame.spriteId = SpriteId(parts[0]);
            frame.eventInfo = parts.Length > 1 ? parts[1] : string.Empty;
            clip.frames[i] = frame;
        }
        return clip;
    }

    internal static BoxCollider Box(GameObject go, float width, float height, bool trigger)
    {
        BoxCollider box = go.AddComponent<BoxCollider>();
        // The depth is fixed at 1.
        box.size = new Vector3(width, height, 1f);
        box.isTrigger = trigger;
        return box;
    }

    internal static LayerMask Mask(params int[] layers)
    {
        LayerMask mask = new LayerMask();
        foreach (int layer in layers)
            mask.value |= 1 << layer;
        return mask;
    }
}
