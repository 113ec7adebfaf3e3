// The game's two scenes, built as Unity would load them from the scene and prefab files.
// Clips, sprites and the art are blank placeholders with names.
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;

/// <summary>
/// Program registers Menu as scene 0 and Game as scene 1. SceneManager.LoadScene clears the
/// engine's objects and runs one of these methods. Only afterwards does it wake every active root,
/// so each field set here is in place before any Awake, OnEnable or Start runs.
/// </summary>
public static class Scenes
{
    public static void Menu()
    {
        GameObject go = new GameObject("Main Menu");
        MainMenu menu = go.AddComponent<MainMenu>();
        Localizer localizer = go.AddComponent<Localizer>();
        go.AddComponent<AudioSource>();
        // Twelve flags, twelve player names and twelve words per text. Index i of each list is the
        // same language, and index 0 is shown first.
        menu.flags = Enumerable.Range(0, 12).Select(i => new Sprite { name = "Flag " + i }).ToArray();
        menu.activeFlag = Child<Image>(null, "Flag");
        menu.activeFlag.sprite = menu.flags[0];
        menu.loadingPanel = new GameObject("Loading Panel");
        menu.loadingSlider = Child<Slider>(menu.loadingPanel, "Loading Bar");
        // It is switched off after its slider is added, so LoadScene skips this root and nothing
        // under it wakes until it is shown.
        menu.loadingPanel.SetActive(false);
        menu.tween = Child<HudTween>(null, "HUD Panel");
        // HudTween.Start takes the panel's start position, the origin, as its target, and
        // ChangePos then aims at this point.
        menu.tween.otherPos = new Vector3(0, -150, 0);
        menu.startSound = new AudioClip { name = "Start" };
        menu.playerNames = new[] { "Hero", "Héroe", "Herói", "Герой", "勇者", "英雄", "नायक", "Held", "영웅", "Kahraman", "Héros", "Eroe" };
        localizer.texts = new[] { Child<Text>(null, "Play"), Child<Text>(null, "Exit") };
        localizer.words = new[]
        {
            Words("Play", "Jugar", "Jogar", "Играть", "プレイ", "开始", "खेलें", "Spielen", "플레이", "Oyna", "Jouer", "Gioca"),
            Words("Exit", "Salir", "Sair", "Выход", "終了", "退出", "बाहर", "Beenden", "종료", "Çıkış", "Quitter", "Esci")
        };
        for (int i = 0; i < localizer.texts.Length; i++)
            localizer.texts[i].text = localizer.words[i].values[0];
    }

    public static void Game()
    {
        // PlayerHealther.Start finds DeathManager and DamageManager through this tag.
        GameObject controller = new GameObject("GameController") { tag = "GameController" };
        // EnemyLocalize wakes first: DeathManager.Awake asks it for the names in the saved language.
        EnemyLocalize names = controller.AddComponent<EnemyLocalize>();
        DeathManager deaths = controller.AddComponent<DeathManager>();
        QuestManager quests = controller.AddComponent<QuestManager>();
        // PrefsManager.Start reads the first two active objects tagged Companion, which are Ayaz
        // and Bora below, in the order they are made.
        controller.AddComponent<PrefsManager>();
        DamageManager damages = controller.AddComponent<DamageManager>();
        names.creatures = new[]
        {
            Words("Wolf", "Lobo", "Lobo", "Волк", "オオカミ", "狼", "भेड़िया", "Wolf", "늑대", "Kurt", "Loup", "Lupo"),
            Words("Bear", "Oso", "Urso", "Медведь", "クマ", "熊", "भालू", "Bär", "곰", "Ayı", "Ours", "Orso"),
            Words("Deer", "Ciervo", "Cervo", "Олень", "シカ", "鹿", "हिरण", "Hirsch", "사슴", "Geyik", "Cerf", "Cervo")
        };
        // Quests run in this order: two wolves, one bear, three deer. KilledEnemy compares each
        // kill's name with the active entry.
        quests.quests = new[] { Quest("Wolf", 2), Quest("Bear", 1), Quest("Deer", 3) };

        GameObject player = new GameObject("Player") { tag = "Player" };
        player.AddComponent<CapsuleCollider>();
        player.AddComponent<PlayerHealther>().health = 300;
        // The trigger sits on the player, so a creature's capsule within 25 units reaches
        // SliderEnabler.OnTriggerEnter. The player's own capsule, on another object, also enters,
        // but it has no CreatureHealther and is ignored.
        Child<SliderEnabler>(player, "Slider Enabler").gameObject.AddComponent<SphereCollider>().radius = 25;

        // Companions hunt Enemy, and the creatures below hunt Companion. The first wolf, at (15,
        // 0, 10), is about 18 units from the player, inside the sphere; the deer at (200, 0, 0) is
        // not.
        Prefab("Ayaz", "Companion", Creature.Type.Companion, new Vector3(3, 0, 0), 200, 20, "Enemy");
        Prefab("Bora", "Companion", Creature.Type.Companion, new Vector3(-3, 0, 0), 200, 20, "Enemy");
        deaths.creatures = new[]
        {
            Prefab("Wolf", "Enemy", Creature.Type.Hostile, new Vector3(15, 0, 10), 60, 10, "Companion"),
            Prefab("Wolf", "Enemy", Creature.Type.Hostile, new Vector3(-12, 0, 14), 60, 10, "Companion"),
            Prefab("Bear", "Enemy", Creature.Type.Hostile, new Vector3(40, 0, -30), 150, 15, "Companion"),
            Prefab("Deer", "Enemy", Creature.Type.Cowardly, new Vector3(10, 0, -10), 40, 0, "Companion"),
            Prefab("Deer", "Enemy", Creature.Type.Cowardly, new Vector3(200, 0, 0), 40, 0, "Companion")
        };

        GameObject canvas = new GameObject("World Canvas");
        EnergyBarFollowObject bar = Child<EnergyBarFollowObject>(canvas, "Health Bar");
        // EnergyBarFollowObject.ChangeValue reads the Slider on its own object, so the Slider must
        // be on the bar itself.
        bar.gameObject.AddComponent<Slider>();
        bar.nameText = Child<Text>(bar.gameObject, "Name");
        bar.levelText = Child<Text>(bar.gameObject, "Level");
        // The bar and the damage number are built once, switched off, and handed to DeathManager
        // and DamageManager.
        bar.gameObject.SetActive(false);
        deaths.pooledSlider = bar.gameObject;
        damages.number = Child<Text>(canvas, "Damage Number").gameObject;
        damages.number.AddComponent<DamageFollow>();
        damages.number.SetActive(false);
        deaths.splatPrefab = new GameObject("Blood Splat");
        deaths.splatPrefab.SetActive(false);

        CustomizeManager customize = Child<CustomizeManager>(null, "Customize Panel");
        customize.nameText = Child<Text>(customize.gameObject, "Player Name");
        customize.field = Child<InputField>(customize.gameObject, "Name Field");

        PanelManager panels = Child<PanelManager>(null, "Panels");
        panels.gameObject.AddComponent<AudioSource>();
        panels.tabSound = new AudioClip { name = "Tab" };
        panels.panels = new GameObject[3];
        panels.tabs = new RectTransform[3];
        // Only panel 0 starts on; its tab is at full width while the others are scaled to 0.9 in
        // x.
        for (int i = 0; i < 3; i++)
        {
            panels.panels[i] = new GameObject("Panel " + i);
            panels.panels[i].SetActive(i == 0);
            panels.tabs[i] = (RectTransform)new GameObject("Tab " + i, typeof(RectTransform)).transform;
            panels.tabs[i].localScale = i == 0 ? Vector3.one : new Vector3(.9f, 1f, 1f);
        }
        panels.minimap = new GameObject("Minimap");
        panels.minimap.SetActive(false);
    }

    // A creature as its prefab holds it: the root, the model, the detection sphere and the minimap icon.
    static Creature Prefab(string name, string tag, Creature.Type type, Vector3 position, int health, int damage, string hunts)
    {
        GameObject root = new GameObject(name) { tag = tag };
        // The position is set before any child is added, and children keep a local position of
        // zero, so they sit on the root.
        root.transform.position = position;
        Level level = root.AddComponent<Level>();
        level.type = type;
        level.health = health;
        level.damage = damage;
        level.attackSounds = new[] { new AudioClip { name = name + " Attack" } };
        level.chaseSounds = new[] { new AudioClip { name = name + " Chase" } };
        level.deathSounds = new[] { new AudioClip { name = name + " Death" } };
        Creature creature = root.AddComponent<Creature>();
        root.AddComponent<CreatureHealther>();
        root.AddComponent<NavMeshAgent>();
        root.AddComponent<CapsuleCollider>();
        root.AddComponent<AudioSource>();
        // It is added switched off, so loading calls no OnEnable. Enabling it later runs OnEnable,
        // which measures the sinking depth from where the creature is then.
        root.AddComponent<Sinking>().enabled = false;

        // Animator.Advance sends the attack event with SendMessage to this model object, so only
        // components here, such as CreatureDamager, can receive NewEvent.
        Animator model = Child<Animator>(root, "Model");
        model.gameObject.AddComponent<CreatureDamager>();
        // Entering this state calls CreatureAttackFinisher.OnStateEnter. It has no next state, so
        // the animator stays in it.
        AnimatorState end = new AnimatorState { name = "Attack End", behaviours = new[] { new CreatureAttackFinisher() } };
        model.states = new[] { Attack("Attack1"), Attack("Attack2"), end };

        CreatureDetection detection = Child<CreatureDetection>(root, "Detection");
        detection.targets.Add(hunts);
        detection.gameObject.AddComponent<SphereCollider>();
        Child<SpriteRenderer>(root, "Minimap Icon");
        return creature;
    }

    // The attack states send "NewEvent" half-way, then go on to the state that ends the attack.
    static AnimatorState Attack(string name)
    {
        // At the 0.02 s step, NewEvent goes out once, on the frame where the timer first reaches
        // 0.5. At 1, the default length, Attack End plays.
        return new AnimatorState { name = name, eventName = "NewEvent", eventTime = 0.5f, next = "Attack End" };
    }

    /// <summary>
    /// With worldPositionStays false, the child keeps a local position of zero and so sits at its
    /// parent's position. A null parent leaves it at the root.
    /// </summary>
    static T Child<T>(GameObject parent, string name) where T : Component, new()
    {
        GameObject go = new GameObject(name);
        if (parent)
            go.transform.SetParent(parent.transform, false);
        return go.AddComponent<T>();
    }

    static EnemyLocalize.Loc Words(params string[] values)
    {
        return new EnemyLocalize.Loc { values = values };
    }

    static QuestManager.Quest Quest(string creature, int count)
    {
        return new QuestManager.Quest { creature = creature, count = count };
    }
}
