/*
 * Holds every player-facing string in English and Russian and writes the right ones into the
 * current scene's UI. Each table is indexed first by the static Lang, so switching language means
 * changing Lang and rerunning UpdateText. The Eng and Rus buttons do that and then reload the
 * intro scene. UpdateText picks which widgets to fill from MemoryCard.Scene, so only the
 * references of the active scene need to be assigned.
 */
using UnityEngine;
using UnityEngine.UI;

public class Local : MonoBehaviour
{
    /// <summary>
    /// Row index into every table: 0 is English and 1 is Russian. MemoryCard.LoadData overwrites it
    /// from the stored "lang" preference, and MemoryCard.SaveData writes it back.
    /// </summary>
    public static int Lang = 1;
    /// <summary>
    /// Eighteen labels per language; UpdateText uses indices 8 to 13, 16 and 17, and each index
    /// must mean the same label in both rows.
    /// </summary>
    public static string[,] GameText =
    {
        { "DRAW!!", "VICTORY!!", "TO LATE!!", "DEFEAT!!","THE WAY IS PASSED!!", "THE WAY IS NOT PASSED!!", "Free", "No energy", "FeedBack", "Send", "Skip", "Enter text", "Got it!", "Home", "Early", "Late", "Experience", "Jewels" },
        { "НИЧЬЯ!!", "ПОБЕДА!!", "ОПОЗДАЛИ!!", "ПОРАЖЕНИЕ!!","ПУТЬ ПРОЙДЕН!!", "ПУТЬ НЕ ПРОЙДЕН!!", "Свободно", "Нет энергии", "Отзыв", "Отправить", "Пропуск", "Введите текст", "Понятно!", "Домой", "Рано", "Поздно", "Опыт", "Сокровища" }
    };
    /// <summary>
    /// One label per language, indexed [Lang, 0].
    /// </summary>
    public static string[,] LevelText =
    {
        { "Day" },
        { "День" }
    };
    /// <summary>
    /// Seven menu labels per language; UpdateText puts index 6 on the shop widget and index 5 on
    /// the game widget.
    /// </summary>
    public static string[,] MenuText =
    {
        { "Input Name", "Select", "Energy", "Next", "Prev", "Road", "Top 10" },
        { "Введите имя", "Выбрать", "Энергия", "След.", "Пред.", "В путь", "Топ 10" }
    };
    /// <summary>
    /// Ten labels per language; "\n" forces a line break inside a label.
    /// </summary>
    public static string[,] Help =
    {
        { "BUTTON", "TRAFFIC LIGHT", "PATH & EXPERIENCE", "YOUR\nJEWELS", "OPPONENTs JEWELS", "BANK", "ROUND RESULTS", "DISK", "YOUR\nENERGY", "OPPONENTs ENERGY" },
        { "КНОПКА", "СВЕТОФОР", "ОПЫТЬ и ПУТЬ", "ВАШИ СОКРОВИЩА", "СОКРОВИЩА СОПЕРНИКА", "БАНК", "РЕЗУЛЬТАТ РАУНДА", "ДИСК", "ВАША ЭНЕРГИЯ", "ЭНЕРГИЯ СОПЕРНИКА" }
    };
    /// <summary>
    /// Indexed [language, dialog, part]. Each of the three dialogs has four parts: title, body,
    /// button label and an empty fourth string, in the same dialog order for both languages.
    /// </summary>
    public static string[,,] Dialogs =
    {
        { { "Mission blocked", "Complete the previous mission to unblock this.", "Ok", "" }, { "No enough energy", "Energy is restored with time. \n Caress your pet and energy will restore faster", "Ok", "" }, { "Congratulations!", "You got a new level!", "Ok", "" } },
        { { "Задание заблокировано", "Пройдите предыдущее задание что бы разблокировать это.", "Хорошо", "" }, { "Не хватает энергии", "Энергия востаналивается со временем.\n Погладь питомца и энергия восcтановится быстрее!", "Хорошо", "" }, { "Поздравляем!", "Вы получили новый уровень!", "Хорошо", "" } }
    };
    /// <summary>
    /// Four names per language, in the same order in both rows.
    /// </summary>
    public static string[,] Heroes =
    {
        { "Panda", "Owl", "Fox", "Monkey" },
        { "Панда", "Сова", "Лиса", "Обезьяна" }
    };

    /// <summary>
    /// One-dimensional, indexed only by Lang; runs of "\n" space the lines of the intro story
    /// apart.
    /// </summary>
    public static string[] StoryText =
    {
        "\n\n\n\nSince\n ancient times\nanimals believe in\n the old legend\n of a magical \n place - \n Omunica.\n\n\n\n\n\n\nThey say: \n who can find \n Omunica - \nwill have a \nhuman soul.\n\n\n\n\n\n\nTherefore, \nthe pets\n do not lose \nhope to find the...",
        "\n\n\n\nС древних \nвремен звери\nверят в старинную\nлегенду о\nволшебном\nместе - \nОмуника.\n\n\n\n\n\nГоворят: кто\nсможет\nдобраться\nдо Омуники,\nобретет\nчеловеческий\nлик.\n\n\n\n\n\nПоэтому звери\nне теряют надежды\nнайти..."
    };
    /// <summary>
    /// Ten pages per language, indexed [Lang, page]; a page index must mean the same tip in both
    /// rows.
    /// </summary>
    public static string[,] FullTipText =
    {
        {
            "\n\n Your pet with a companion go searching the road to OMUNICA. \n\n The elements help them: FIRE, AIR, WATER AND EARTH.",
            "\n\n Distribute the elements between pets by pressing the buttons in the rhythm. \n\n Or skip the elements down.",
            "\n\n Put three elements in a row in any of the three directions to move forward. \n\n The way is displayed on the bottom panel.",
            "\n\n Pet will pass 2 steps when the combination is collected on its side. \n\n Pets will pass 1 step, when the combination is collected in the center.",
            "\n\n To collect elements, pets need energy. \n\n It is displayed in side scales and grows every second.",
            "\n\n Watch the movement of the sun. Companions need to pass all the way before the sunset. \n\n A pet that went more steps is winning and gaining experience.",
            "\n\n A companion can also distribute elements. \n\n When pets choose the same direction, their energy is not wasted.",
            "\n\n Pets can interfere with each other. \n\n In a dispute, the direction is determined by a pet that has more energy.",
            "\n\n For a success move, a pet receives 1 jewel, and for the collected combination 5. \n\n Collected jewels are displayed on the bottom panel.",
            "\n\n The jewel multiplier will increase by 1 for the collected combination and decrease by 1 after missing 3 turns. \n\n The pets will take their jewels away only after passing all the way."
        },
        {
            "\n\n Твой питомец со спутником отправляются на поиски дороги на ОМУНИКУ.\n\n В пути им помогают элементы: ОГОНЬ, ВОЗДУХ, ВОДА И ЗЕМЛЯ.",
            "\n\n Распределяй элементы между питомцами, нажимая на кнопки в ритм.\n\n Или пропускай элементы вниз.",
            "\n\n Собирай три элемента в ряд в любом из трёх направлений, чтобы двигаться вперед.\n\n Путь отображается на нижней панели.",
            "\n\n Питомец пройдет 2 шага, когда комбинация собрана на его стороне. \n\n Питомцы пройдут по 1 шагу, когда комбинация собрана в центре.",
            "\n\n Чтобы собирать элементы, питомцам нужна энергия.\n\n Она отображается в боковых шкалах и растет каждую секунду. ",
            "\n\n Следи за движением солнца. Спутникам нужно пройти весь путь до заката.\n\n Питомец, который прошел больше шагов - побеждает и получает опыт.",
            "\n\n Спутник тоже может распределять элементы.\n\n Когда питомцы выбирают одинаковое направление, их энергия не тратится.",
            "\n\n Питомцы могут мешать друг другу.\n\n В спорной ситуации направление определяет питомец, у которого больше энергии.",
            "\n\n За удачный ход питомец получает 1 драгоценность, а за собранную комбинацию 5.\n\n Накопленные драгоценности отображаются на нижней панели.",
            "\n\n Множитель драгоценностей увеличится на 1 за собранную комбинацию и уменьшится на 1 после пропуска 3 ходов.\n\n Питомцы заберут свои драгоценности, только пройдя весь путь."
        }
    };

    /// <summary>
    /// References under this header are only touched when MemoryCard.Scene is 2.
    /// </summary>
    [Header("------------GAME--------------------")]
    public GameObject FeedBack;
    public InputField Report;
    public GameObject Exp;
    public GameObject Dmd;
    public GameObject Skip;
    public GameObject Send;
    public GameObject Next;
    public GameObject Home;
    public GameObject Feed;
    public GameObject EngG;
    public GameObject RusG;
    
    /// <summary>
    /// Only touched when MemoryCard.Scene is 1.
    /// </summary>
    [Header("------------MENU--------------------")]
    public GameObject MLButt;
    public GameObject MRButt;
    public GameObject MShop;
    public GameObject MGame;
    public GameObject MSelect;
    public GameObject MHolder;
    public GameObject MEnergy;

    /// <summary>
    /// Only touched when MemoryCard.Scene is 0.
    /// </summary>
    [Header("------------INTRO--------------------")]
    public GameObject Story;

    public AudioClip Click;

    public void Start()
    {
        Debug.Log("Local Start");
        // MemoryCard.SetScene stores Scene before the loaded scene starts, so the branch taken
        // matches this scene; on the first scene of a launch Scene is still -1 and nothing is
        // written.
        UpdateText();
    }

    public void Eng()
    {
        AudioSource.PlayClipAtPoint(Click, new Vector3(0, 0, 700), MemoryCard.Volume);
        Lang = 0;
        // Full alpha marks the chosen language, and the other button is dimmed to half.
        EngG.GetComponent<Image>().color = new Color(1, 1, 1, 1);
        RusG.GetComponent<Image>().color = new Color(1, 1, 1, 0.5f);
        UpdateText();
        // Reloading the intro scene shows the story in the new language; Lang reaches PlayerPrefs
        // only when MemoryCard.SaveData next runs.
        MemoryCard.SetScene(0);
    }

    public void Rus()
    {
        AudioSource.PlayClipAtPoint(Click, new Vector3(0, 0, 700), MemoryCard.Volume);
        Lang = 1;
        RusG.GetComponent<Image>().color = new Color(1, 1, 1, 1);
        EngG.GetComponent<Image>().color = new Color(1, 1, 1, 0.5f);
        UpdateText();
        MemoryCard.SetScene(0);
    }

    public void UpdateText()
    {
        if (MemoryCard.Scene == 1)
        {
            MHolder.GetComponent<Text>().text = MenuText[Lang, 0];
            MSelect.GetComponent<Text>().text = MenuText[Lang, 1];
            MEnergy.GetComponent<Text>().text = MenuText[Lang, 2];
            MRButt.GetComponent<Text>().text = MenuText[Lang, 3];
            MLButt.GetComponent<Text>().text = MenuText[Lang, 4];
            MShop.GetComponent<Text>().text = MenuText[Lang, 6];
            MGame.GetComponent<Text>().text = MenuText[Lang, 5];
        }

        if (MemoryCard.Scene == 2)
        {
            Exp.GetComponent<Text>().text = GameText[Lang, 8];
            Dmd.GetComponent<Text>().text = GameText[Lang, 9];
            FeedBack.GetComponent<Text>().text = GameText[Lang, 8];
            Send.GetComponent<Text>().text = GameText[Lang, 9];
            Skip.GetComponent<Text>().text = GameText[Lang, 10];
            // The InputField's placeholder is its own Text component, so the hint is set through
            // it.
            Report.placeholder.GetComponent<Text>().text = GameText[Lang, 11];
            Next.GetComponent<Text>().text = GameText[Lang, 12];
            Exp.GetComponent<Text>().text = GameText[Lang, 16];
            Dmd.GetComponent<Text>().text = GameText[Lang, 17];
            Home.GetComponent<Text>().text = GameText[Lang, 13];
            Feed.GetComponent<Text>().text = GameText[Lang, 8];
        }

        // In the intro scene only the story text is localized.
        if (MemoryCard.Scene == 0)
        {
            Story.GetComponent<Text>().text = StoryText[Lang];
        }
    }
}
