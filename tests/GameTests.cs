using System;
using System.IO;
using System.Linq;
using Assets.SimpleAndroidNotifications;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    // Loads the menu on a first launch, then, for the game, the scene the start builds.
    static void Load(int scene, int language = 0, string name = null)
    {
        // Wiping prefs makes the menu see a first launch, and seeding Random with 1 repeats the
        // same random choices on every run.
        PlayerPrefs.DeleteAll();
        NotificationManager.CancelAll();
        UnityEngine.Random.InitState(1);
        // The scenes must be registered before LoadScene, which calls them by index.
        SceneManager.scenes = new Action[] { Scenes.Menu, Scenes.Game };
        // The menu is loaded even for scene 1, so the defaults it saves on a first launch exist
        // before the game starts.
        SceneManager.LoadScene(0);
        if (scene == 1)
        {
            // Set after the menu has run, so these overwrite what it saved; with a null name the
            // key stays as the menu left it.
            PlayerPrefs.SetInt("Language", language);
            if (name != null)
                PlayerPrefs.SetString("Name", name);
            SceneManager.LoadScene(1);
        }
        // One short frame lets the scene start up; clearing the sounds leaves only those a test's
        // own actions play.
        Engine.Run(0.1f);
        AudioSource.played.Clear();
    }

    static T Find<T>(string name = null) where T : Component
    {
        // Inactive objects count too; with a null name the first component found is returned, and
        // First throws if none matches.
        return Object.FindObjectsOfType<T>(true).First(c => name == null || c.name == name);
    }

    static EnergyBarFollowObject[] Bars() => Object.FindObjectsOfType<EnergyBarFollowObject>();

    static void Kill(Creature creature, Component by) => creature.GetComponent<CreatureHealther>().GetDamage(by.transform, 1000);

    /// <summary>
    /// For example, Level 1 and QuestActive 0 give "1 0".
    /// </summary>
    static string Prefs(params string[] keys) => string.Join(" ", keys.Select(key => PlayerPrefs.GetInt(key)));

    static void Until(Func<bool> done, float seconds = 30)
    {
        // seconds * 50 frames of 0.02 s cover that many seconds of game time, so the default 30
        // allows up to 1500 frames; the assert fails the test if the condition never came true.
        for (int i = 0; i < seconds * 50 && !done(); i++)
            Engine.Run(0.02f);
        Assert.True(done());
    }

    [Fact]
    public void FirstLaunchSavesDefaultsOpensTheHudAndNotifiesInTheSavedLanguage()
    {
        // Starting at 960 shows that the 1920 checked below was set by the menu itself.
        Screen.width = 960;
        Load(0);
        Assert.Equal(1920, Screen.width);
        Assert.Equal("1 0", Prefs("Level", "QuestActive"));
        Assert.Equal("是战时...", Assert.Single(NotificationManager.scheduled).Title);
        Assert.Equal("开始", Find<Text>("Play").text);
        Engine.Run(1.5f);
        Assert.Equal(-150, Find<HudTween>().transform.position.y);

        // A second menu load counts as a later launch: no notification is added and the HUD stays
        // at 0 instead of sliding, while the flag and texts still follow the saved language.
        SceneManager.LoadScene(0);
        Engine.Run(1.5f);
        Assert.Single(NotificationManager.scheduled);
        Assert.Equal(0, Find<HudTween>().transform.position.y);
        Assert.Equal("Flag 5", Find<Image>().sprite.name);
        Assert.Equal("开始", Find<Text>("Play").text);
    }

    [Fact]
    public void ChangeLanguageChangesFlagTextsAndNotification()
    {
        Load(0);
        int id = NotificationManager.scheduled[0].Id;
        Find<MainMenu>().ChangeLanguage(9);
        // Two calls with the same language must still leave one notification with an Id only one
        // past the first, so the repeated call schedules nothing new.
        Find<MainMenu>().ChangeLanguage(9);
        Assert.Equal(9, PlayerPrefs.GetInt("Language"));
        Assert.Equal("Flag 9", Find<Image>().sprite.name);
        Assert.Equal("Çıkış", Find<Text>("Exit").text);
        NotificationParams notification = Assert.Single(NotificationManager.scheduled);
        Assert.Equal(("Şimdi Savaş Zamanı", "Hemen Oyna!", id + 1), (notification.Title, notification.Message, notification.Id));
    }

    [Fact]
    public void StartGameNamesThePlayerAndLoadsTheGameWithTheLoadingBar()
    {
        Load(0);
        Find<MainMenu>().StartGame();
        Assert.Equal("英雄", PlayerPrefs.GetString("Name"));
        Assert.Equal("Start", Assert.Single(AudioSource.played).name);
        // The stub's asynchronous load gains 0.25 per advance and loads the scene at 1, so the bar
        // reads 0.5 here and the game scene with its Player is there 0.04 s later.
        Engine.Run(0.04f);
        Assert.Equal(0.5f, GameObject.Find("Loading Bar").GetComponent<Slider>().value);
        Engine.Run(0.04f);
        Assert.NotNull(GameObject.FindGameObjectWithTag("Player"));
    }

    [Fact]
    public void ExitSavesTheVolumeAndQuits()
    {
        Load(0);
        AudioListener.volume = 0.5f;
        Find<MainMenu>().Exit();
        // Resetting the volume before the check proves that Exit saved the 0.5 it read at that
        // moment.
        AudioListener.volume = 1;
        Assert.Equal(0.5f, PlayerPrefs.GetFloat("Sound"));
        Assert.True(Engine.quit);
    }

    [Fact]
    public void CreaturesWanderHuntFleeAndCompanionsFollowAndFight()
    {
        Load(1);
        Creature deer = Find<Creature>("Deer"), wolf = Find<Creature>("Wolf"), ayaz = Find<Creature>("Ayaz");
        Assert.Equal(deer.runSpeed, deer.GetComponent<NavMeshAgent>().speed);
        Assert.NotEqual(new Vector3(40, 0, -30), Find<Creature>("Bear").transform.position);
        Until(() => wolf.attacking);
        Until(() => ayaz.attacking);
        Transform player = Find<PlayerHealther>().transform;
        player.position = new Vector3(-60, 0, 0);
        Until(() => Vector3.Distance(ayaz.transform.position, player.position) < 15);
        player.position = new Vector3(-60, 100, 0);
        // With the player raised 100 units, SetRandomPath runs on a worker and must return within
        // one second rather than keep looping.
        Assert.True(System.Threading.Tasks.Task.Run(() => ayaz.gameObject.SendMessage("SetRandomPath")).Wait(1000));
    }

    [Fact]
    public void AHitDealsItsDamageWithTheBarTheSplatAndTheNumberAndTheNextComes()
    {
        Load(1);
        PlayerHealther player = Find<PlayerHealther>();
        Until(() => player.currentHealth < 300);
        // The first hit takes 9 to 10 points, and the damage number shows exactly that loss before
        // hiding within 1.1 s.
        Assert.InRange(300 - player.currentHealth, 9, 10);
        GameObject number = Find<DamageFollow>().gameObject;
        Assert.Equal((300 - player.currentHealth).ToString(), number.GetComponent<Text>().text);
        Until(() => !number.activeSelf, 1.1f);
        float left = player.currentHealth;
        Until(() => player.currentHealth < left);
        Creature wolf = Find<Creature>("Wolf");
        Until(() => Program.Health(wolf) < 60);
        Assert.InRange(60 - Program.Health(wolf), 18, 20);
        // The wolf starts at 60, so its bar holds health / 60; a 19-point hit leaves 41 / 60,
        // about 0.68.
        Assert.Contains(Bars(), b => b.nameText.text == "Wolf" && b.GetComponent<Slider>().value == Program.Health(wolf) / 60);
        Assert.NotNull(GameObject.Find("Blood Splat"));
    }

    [Fact]
    public void TheDeadSinkAndRespawnCreaturesAtHomeCompanionsWhereTheyDied()
    {
        Load(1);
        Creature deer = Find<Creature>("Deer"), ayaz = Find<Creature>("Ayaz");
        // The first bar belongs to Ayaz, kept to check that it refills after respawning.
        EnergyBarFollowObject ayazBar = Bars()[0];
        Assert.Contains(Bars(), b => b.nameText.text == "Deer");
        Kill(deer, ayaz);
        Kill(ayaz, deer);
        Vector3 grave = ayaz.transform.position;
        // After 2.1 s the deer's bar is gone, by 6.1 s the body has sunk below 0, and by 9.1 s
        // both bodies are off.
        Engine.Run(2.1f);
        Assert.DoesNotContain(Bars(), b => b.nameText.text == "Deer");
        Engine.Run(4);
        Assert.True(deer.transform.position.y < 0);
        Engine.Run(3);
        Assert.False(deer.gameObject.activeSelf || ayaz.gameObject.activeSelf);
        Until(() => ayaz.gameObject.activeSelf, 100);
        Assert.True(Vector3.Distance(ayaz.transform.position, grave) < 1);
        Assert.Equal(1, ayazBar.GetComponent<Slider>().value);
        Until(() => deer.gameObject.activeSelf, 2);
        // Companions return where they died, creatures at their home point (10, 0, -10).
        Assert.True(Vector3.Distance(deer.transform.position, new Vector3(10, 0, -10)) < 1);
        Engine.Run(0.1f);
        Assert.Contains(Bars(), b => b.nameText.text == "Deer");
    }

    [Fact]
    public void AKillAdvancesTheQuestAndGivesExperienceAndALevel()
    {
        Load(1);
        PlayerPrefs.SetInt("CurrentExp", 95);
        Creature[] wolves = Object.FindObjectsOfType<Creature>().Where(c => c.name == "Wolf").ToArray();
        Kill(wolves[0], Find<PlayerHealther>());
        Kill(Find<Creature>("Bear"), Find<Creature>("Deer"));
        // Exp 95 plus the wolf's 6 is 101; the expected exp 1 and Level 2 fit a 100 threshold with
        // the rest carried over, and they leave the deer's kill of the bear adding nothing.
        Assert.Equal("0 1 1 2 2", Prefs("QuestActive", "QuestProgress", "CurrentExp", "Level", "Upgrade"));
        Assert.Equal("+6 XP", Find<DamageFollow>().GetComponent<Text>().text);
        Assert.All(Bars().Take(2), b => Assert.Equal("2", b.levelText.text));
        Kill(wolves[1], Find<Creature>("Bora"));
        // A companion's wolf kill also counts: exp goes 1 + 6 = 7 and the quest turns active with
        // its progress reset.
        Assert.Equal("1 0 7", Prefs("QuestActive", "QuestProgress", "CurrentExp"));
    }

    [Fact]
    public void ThePlayerHitDownIsDeadAndNoLongerAttacked()
    {
        Load(1);
        Find<Creature>("Ayaz").gameObject.SetActive(false);
        Find<Creature>("Bora").gameObject.SetActive(false);
        PlayerHealther player = Find<PlayerHealther>();
        // With both companions off, the creatures' hits alone bring 15 health down to 0.
        player.currentHealth = 15;
        Until(() => player.currentHealth == 0);
        Engine.Run(2);
        // Ten seconds of frames after the death, checked frame by frame, must show no creature
        // attacking.
        for (int i = 0; i < 500; i++)
        {
            Engine.Run(0.02f);
            Assert.DoesNotContain(Object.FindObjectsOfType<Creature>(), c => c.attacking);
        }
    }

    [Fact]
    public void FarCreaturesAreOffAndComeBackWhenNear()
    {
        Load(1);
        // The last creature found starts off, being far; the player moving to (100, 0, 0) turns it
        // on within a second.
        GameObject far = Object.FindObjectsOfType<Creature>(true).Last().gameObject;
        Assert.False(far.activeSelf);
        Find<PlayerHealther>().transform.position = new Vector3(100, 0, 0);
        Engine.Run(1);
        Assert.True(far.activeSelf);
    }

    [Fact]
    public void CreatureNamesAndQuestsAreInTheSavedLanguage()
    {
        Load(1, 3);
        // Skipping the first two, the companions, leaves the creatures named in the saved
        // language, and a kill by such a name still advances the quest.
        Assert.Equal("Волк Волк Медведь Олень Олень", string.Join(" ", Object.FindObjectsOfType<Creature>(true).Skip(2).Select(c => c.name)));
        Kill(Find<Creature>("Волк"), Find<PlayerHealther>());
        Assert.Equal(1, PlayerPrefs.GetInt("QuestProgress"));
    }

    [Fact]
    public void EnemyBarsFollowTheDistanceAndCompanionBarsFillUp()
    {
        Load(1);
        Vector3 deer = Find<Creature>("Deer").transform.position + new Vector3(0, 2, 0);
        // Each enemy bar sits 2 units above its creature, within 0.2.
        Assert.Contains(Bars(), b => b.nameText.text == "Deer" && b.levelText.text == "10" && Vector3.Distance(b.transform.position, deer) < 0.2f);
        Find<PlayerHealther>().transform.position = new Vector3(-100, 0, 0);
        Engine.Run(0.1f);
        // Once the player is far, only companion bars stay shown.
        Assert.All(Bars(), b => Assert.True(b.CompareTag("Companion")));
        CreatureHealther ayaz = Find<CreatureHealther>("Ayaz");
        ayaz.GetDamage(Find<Creature>("Bear").transform, 50);
        // A 50-point hit reading 0.75 means Ayaz holds 200 at most, 150 / 200; the later
        // AddHealth(1000) stops at full, 1.
        Assert.Equal(0.75f, Bars()[0].GetComponent<Slider>().value);
        ayaz.AddHealth(1000);
        Assert.Equal(1, Bars()[0].GetComponent<Slider>().value);
    }

    [Fact]
    public void CustomizeShowsTheSavedNameAndSavesANewOne()
    {
        Load(1, 0, "Deniz");
        CustomizeManager customize = Find<CustomizeManager>();
        Assert.Equal(("Deniz", "Deniz"), (customize.field.text, customize.nameText.text));
        Assert.Equal(2, Bars().Count(b => b.nameText.text == "Deniz"));
        customize.SetName("Ali");
        Assert.Equal("Ali", PlayerPrefs.GetString("Name"));
        Assert.Equal(2, Bars().Count(b => b.nameText.text == "Ali"));
    }

    [Fact]
    public void PanelsSwitchWithTheirTabAndTheMinimapShowsOnTabOne()
    {
        Load(1);
        PanelManager panels = Find<PanelManager>();
        panels.OpenPanel(1);
        // Opening the same tab twice plays the Tab sound once; the chosen tab is at scale 1, the
        // others at 0.9.
        panels.OpenPanel(1);
        Assert.Equal((false, true, true), (panels.panels[0].activeSelf, panels.panels[1].activeSelf, panels.minimap.activeSelf));
        Assert.Equal((0.9f, 1f), (panels.tabs[0].localScale.x, panels.tabs[1].localScale.x));
        Assert.Equal("Tab", Assert.Single(AudioSource.played).name);
        panels.DisableMap();
        Assert.False(panels.minimap.activeSelf);
        panels.EnableMap();
        Assert.True(panels.minimap.activeSelf);
        panels.OpenPanel(2);
        // The minimap shows only with panel 1.
        Assert.False(panels.minimap.activeSelf);
    }

    [Fact]
    public void TheStartPlaysTheClicksThenTheGame()
    {
        PlayerPrefs.DeleteAll();
        StringWriter output = new StringWriter();
        TextWriter console = Console.Out;
        Console.SetOut(output);
        // Each line is fed to Main as a click or a wait, with the run ending at 30 s of game time;
        // language 7 gives the Play text checked below.
        Console.SetIn(new StringReader("ChangeLanguage 7\nStartGame\nwait 12\nOpenPanel 1\n"));
        Program.Main(new[] { "30" });
        Console.SetOut(console);
        Assert.Contains("[Play] Spielen", output.ToString());
        Assert.Contains("Wolf Attack", output.ToString());
        Assert.Contains("Sounds: Tab", output.ToString());
    }
}
