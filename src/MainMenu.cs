/*
 * Runs the main menu. On the first launch, detected by a missing Level key, it writes default
 * settings, opens the HUD tween after a second and schedules a repeating local notification. It
 * sets the screen resolution from the saved multiplier, shows the saved language's flag and texts,
 * and reschedules the notification in the new language when the language changes. StartGame stores
 * a default player name if none is saved and loads scene 1 asynchronously behind a loading bar.
 */
using System;
using System.Collections;
using Assets.SimpleAndroidNotifications;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;



public class MainMenu : MonoBehaviour
{
    private Localizer localizer;
    private int language;
    public Sprite[] flags;
    public Image activeFlag;
    public GameObject loadingPanel;
    public Slider loadingSlider;
    public HudTween tween;
    public AudioClip startSound;
    public string[] playerNames = new string[12];



    private void Awake()
    {
        if (!PlayerPrefs.HasKey("Level"))
        {
            PlayerPrefs.SetInt("Language", 5);
            PlayerPrefs.SetFloat("Sound", 1);
            PlayerPrefs.SetInt("Level", 1);
            PlayerPrefs.SetInt("Upgrade", 1);
            PlayerPrefs.SetInt("CurrentExp", 0);
            PlayerPrefs.SetInt("Vitality", 0);
            PlayerPrefs.SetInt("Strenght", 0);
            PlayerPrefs.SetInt("QuestActive", 0);
            PlayerPrefs.SetInt("Resolution", 2);
            PlayerPrefs.SetInt("Shadow", 1);

            Invoke("OpenHudTween", 1);
            // The field is set before SetNotification so the notification texts use the default
            // language instead of 0.
            language = PlayerPrefs.GetInt("Language");
            SetNotification();
        }

        int res = PlayerPrefs.GetInt("Resolution");
        // The saved value multiplies the current size: with 2 and a 1280x720 screen it asks for
        // 2560x1440 fullscreen.
        Screen.SetResolution(Screen.width * res, Screen.height * res, true);
    }
    void Start()
    {
        language = PlayerPrefs.GetInt("Language");
        localizer = GetComponent<Localizer>();
        // Language 0 keeps the texts and flag already in the scene.
        if (language > 0)
        {
            activeFlag.sprite = flags[language];
            localizer.SetTexts(language);
        }
    }

    void OpenHudTween()
    {
        tween.ChangePos();
    }

    void SetNotification()
    {
        // First shown 12 hours after scheduling, then repeats every 12 hours.
        var notificationParams = new NotificationParams
        {
            Id = NotificationIdHandler.GetNotificationId(),
            Delay = TimeSpan.FromHours(12),
            Title = NotificationTitle(),
            Message = NotificationMessage(),
            Ticker = NotificationTitle(),
            Sound = true,
            Vibrate = true,
            Vibration = new int[]
    {
            500,
            500,
            500,
            500
    },
            Light = true,
            LightOnMs = 1000,
            LightOffMs = 1000,
            LightColor = Color.magenta,
            SmallIcon = NotificationIcon.Skull,
            SmallIconColor = new Color(0, 0.5f, 0),
            LargeIcon = "app_icon",
            ExecuteMode = NotificationExecuteMode.Exact,
            Repeat = true,
            RepeatInterval = TimeSpan.FromHours(12)
        };

        NotificationManager.SendCustom(notificationParams);
    }

    string NotificationMessage()
    {
        // Language 0 and any value outside 1 to 11 fall through to the English text.
        switch (language)
        {
            case 1:
                return "¡Reproducir Ahora!";
            case 2:
                return "Jogue Agora!";
            case 3:
                return "Играть Cейчас!";
            case 4:
                return "今すぐプレー！";
            case 5:
                return "现在播放！";
            case 6:
                return "अब खेलते हैं!";
            case 7:
                return "Jetzt spielen!";
            case 8:
                return "지금 플레이!";
            case 9:
                return "Hemen Oyna!";
            case 10:
                return "Joue Maintenant!";
            case 11:
                return "Riproduci Ora!";
        }
        return "Play Now!";
    }
    string NotificationTitle()
    {
        switch (language)
        {
            case 1:
                return "Es tiempo de guerra...";
            case 2:
                return "É tempo de guerra...";
            case 3:
                return "Это военное время...";
            case 4:
                return "それは戦争の時です...";
            case 5:
                return "是战时...";
            case 6:
                return "यह युद्ध का समय है...";
            case 7:
                return "Es ist kriegszeit...";
            case 8:
                return "전쟁 시간이야...";
            case 9:
                return "Şimdi Savaş Zamanı";
            case 10:
                return "C'est le temps de la guerre...";
            case 11:
                return "E'tempo di guerra...";
        }
        return "It's War Time";
    }

    public void ChangeLanguage(int i)
    {
        Debug.LogError("i====" + i);
        // Picking the current language does nothing, so notifications are not rescheduled
        // needlessly.
        if (language == i)
            return;

        activeFlag.sprite = flags[i];
        language = i;
        PlayerPrefs.SetInt("Language", language);
        localizer.SetTexts(language);

        // Cancels everything first so only one repeating notification exists, now in the new
        // language.
        NotificationManager.CancelAll();
        SetNotification();
    }





    public void StartGame()
    {

        // The default name is taken from playerNames by language index and is written only once;
        // later language changes keep it.
        if (!PlayerPrefs.HasKey("Name"))
            PlayerPrefs.SetString("Name", playerNames[language]);
        GetComponent<AudioSource>().PlayOneShot(startSound);
        StartCoroutine("LoadAsync");
    }

    IEnumerator LoadAsync()
    {
        loadingPanel.SetActive(true);
        AsyncOperation operation = SceneManager.LoadSceneAsync(1);
        while (!operation.isDone)
        {
            // Yielding a bool waits one frame, so the slider updates every frame until the load
            // finishes.
            yield return operation.isDone;
            loadingSlider.value = operation.progress;
        }
    }

    public void Exit()
    {
        // Saves the current volume so it persists to the next session.
        PlayerPrefs.SetFloat("Sound", AudioListener.volume);
        Application.Quit();
    }
}
