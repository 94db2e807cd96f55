using UnityEngine;

public class StarC //Просто класс, хранящий структуру данных для реализации переливающиейов звезд
{
    public GameObject Model; //Сама модель
    public float StartTime, Speed, Size; //Время, скорость, размер
    /// <summary>
    /// The model is reparented with local coordinates kept, so the random position is relative to
    /// t.
    /// </summary>
    public void Init(GameObject m, Transform t, float h = 500f, float w = 1200f, float ho = 1600f, float s = 50f) //Инициализация
    {
        Model = m;                                  //Здесь происходит уже конкретная инициализация 
        Model.transform.SetParent(t, false);        //с одинаковыми шагами. Параметры: 
        float H = Random.Range(-w, w);              //Модель
        float O = Random.Range(ho, ho + h);         //Родительский Transform
        // With the default s = 50, sizes range from 12.5 to 100.
        Size = Random.Range(s / 4f, 2f * s);        //Максимальная высота и ширина мира(левая/верхняя границы, ширина/высота)
        // The int overload of Random.Range is used, so Speed is a whole number from 5 to 9, never
        // 10.
        Speed = Random.Range(5, 10);                //Начальное смещение позиции
        // Backdating StartTime by a random part of the cycle puts the stars out of phase with each
        // other.
        StartTime = Time.time - Random.Range(0f, Speed);    //Минимальный и максимальный размеры модели
        Model.transform.localPosition = new Vector3(H, O, -10f);
        Model.transform.localScale = new Vector3(Size, Size, 1f);
    }
    public void Shine() //Переливание ну или мигание
    {
        // Alpha = (sin(π·t) + 2) / 3 swings between 1/3 and 1 on a 2-second cycle. Because Speed
        // is whole, sin is 0 at the wrap, so the alpha never jumps when the modulo restarts.
        float current = (Time.time - StartTime) % Speed;
        Model.GetComponent<SpriteRenderer>().color = new Vector4(1f, 1f, 1f,
                                (((float)System.Math.Sin(current * System.Math.PI)) + 2f) / 3f);
    }
}

public class CloudC //Опять просто класс, хранящий структуру данных для реализации облаков
{
    public GameObject Model;  //Сама модель
    public Vector3 StartPos, EndPos;    //Начальная позиция, крайняя позиция
    public float StartTime, Progress, Speed, Size;  //Стартовое время, прогресс, скорость, размер
    public float H, S, HO, WO;  //Ширина и высота мира, начальная высота
    /// <summary>
    /// Model must be assigned before Init, because Init scales it.
    /// </summary>
    public void Init(float h = 500f, float ho = 1600f, float wo = 1000f, float s = 24f) //Инициализация
    {
        float O = Random.Range(0f, h);                          //Здесь реализуется опять-таки одна первоначальная инициализация прототипа
        // This is progress per second. O = 0 gives 1/120, a 120-second crossing, and O = h gives
        // 2/120, a 60-second crossing.
        Speed = (h + O) / (120f * h);                           //с последующим изменением некоторых параметров в соответствии с
        // The height offset also sets the size, so higher clouds are larger as well as faster.
        // With the defaults, O = 0 gives Size ≈ 41.7 and O = 500 gives 125.
        Size = wo * (O * 2f + h) / (s * h);                     //особенностями создаваемого объекта. Параметры:
        // Half the size is added past each edge, so the cloud starts and ends fully outside ±wo.
        StartPos = new Vector3(-wo - Size / 2f,                 //Высота и ширина области, в которой находится объект
                                                   O + ho, -10f);   //Начальная высота
        EndPos = new Vector3(wo + Size / 2f, O + ho, -10f);     //Максимальный прогресс и скорость передвижения
        StartTime = Time.time;                                  //Все это будет изменяться внутри класса
        Model.transform.localScale = new Vector3(2.2f * Size, Size, 1f);
        Progress = 0f;
        // The arguments are kept so that Move can re-initialise the cloud with the same settings.
        H = h; S = s; HO = ho; WO = wo;
    }
    public void Move(bool f)    //Метод, через который и реализуется анимация облака
    {
        if (f) Progress += (Time.time - StartTime) * Speed;
        // StartTime advances even when f is false, so time spent paused is never added to Progress
        // later.
        StartTime = Time.time;
        // Progress 0 is at EndPos, on the right edge, so the cloud drifts right to left. On the
        // call that passes 1, the position is left unchanged. Init resets Progress, and the next
        // call places the cloud.
        if (Progress <= 1f) Model.transform.localPosition = Vector3.Lerp(EndPos, StartPos, Progress);
        else Init(H, HO, WO, S);
    }
}

public class Animo //Класс, реализующий метод, который анимирует между двумя значениями с определенным прогрессом
{
    /// <summary>
    /// This is a quadratic ease-in-out: 0→0, 0.25→0.125, 0.5→0.5, 0.75→0.875, 1→1. t is not
    /// clamped, so callers keep it within 0..1.
    /// </summary>
    public static float EasyInOut(float t)
    {
        return t < 0.5 ? 2 * t * t : -1 + (4 - 2 * t) * t;//Общий метод как для Vector3, так для Vector4
    }
    public static Vector3 EasyAnim(Vector3 v1, Vector3 v2, float t)
    {   //Параметры: начальное значение, конечное значение, прогресс анимации
        return new Vector3(v1.x + (v2.x - v1.x) * EasyInOut(t), v1.y + (v2.y - v1.y) * EasyInOut(t),
                                                        v1.z + (v2.z - v1.z) * EasyInOut(t));
    }
    public static Vector4 EasyAnim(Vector4 v1, Vector4 v2, float t)
    {   //Параметры: начальное значение, конечное значение, прогресс анимации
        return new Vector4(
            v1.x + (v2.x - v1.x) * EasyInOut(t), v1.y + (v2.y - v1.y) * EasyInOut(t),
                                                        v1.z + (v2.z - v1.z) * EasyInOut(t),
                                                         v1.w + (v2.w - v1.w) * EasyInOut(t)
        );
    }
}

public class BackAnim : MonoBehaviour //Основной класс фонового анимация
{
    public GameObject Mount, Forest, Grass, Back, Sky, Sun, Cloud;  //Элементы, на которых накладываются анимации (ссылки на объекты)
    public CloudC[] Clouds; //Список структур-прототипов для облаков
    public GameObject[] Parts;  //Список изменяемых цветом объектов, для реализации плавного перехода со дня в ночь
    /// <summary>
    /// These are static so other scripts can set them. Start resets both to 0.
    /// </summary>
    public static int Direction;    //Направление анимации: 1 - по часовой, -1 - против часовой
    public static int Turn;         //Поворот всего фона: 1 - по часовой, -1 - против часовой
    private int OldDirection, OldTurn;  //Предыдущие направления анимаций
    /// <summary>
    /// This is the duration of the turn tween in seconds, not a rate.
    /// </summary>
    private float Speed = 1f;   //Время полного поворота фона
    /// <summary>
    /// Back turns to Angle·Turn around Y, so Turn = ±1 gives ∓10 degrees.
    /// </summary>
    private float Angle = -10f; //угол поворота фона
    float StartTime;        //Стартовое время и время прогресса анимации
    float AnimTime;
    public static bool TimeOut; //Признак закончившегося таймера
    /// <summary>
    /// This is the length of the round in seconds. In the game scene it is replaced by the level's
    /// value. Every colour and sun position divides by it.
    /// </summary>
    float Day = 180f;    //Длина "дня" - общего времени игровой ситуации, по сути - длина таймера
    Material SkyGrad;   //Изменяемые цвета градиента главного объекта-текстуры
    /// <summary>
    /// M colours apply at the start of the round, A at its midpoint and E at its end. Each half
    /// lerps between two of them.
    /// </summary>
    Vector4 MSky1 = new Vector4(0.23529412f, 0.15686275f, 0.6666667f, 1f);
    Vector4 ASky1 = new Vector4(0.21568628f, 0.21568628f, 0.78431374f, 1f);
    Vector4 ESky1 = new Vector4(0f, 0f, 0.49019608f, 1f);
    Vector4 MSky2 = new Vector4(1f, 0.9411765f, 0.3529412f, 1f);
    Vector4 ASky2 = new Vector4(0.7058824f, 0.9607843f, 1f, 1f);
    Vector4 ESky2 = new Vector4(1f, 0, 0.49019608f, 1f);
    Vector4 MLand = new Vector4(0.8627451f, 0.50980395f, 0f, 1f);
    Vector4 ALand = new Vector4(0.23529412f, 0.8627451f, 0.5882353f, 1f);
    Vector4 ELand = new Vector4(0.5882353f, 0f, 0.8627451f, 1f);
    Vector4 MSun = new Vector4(1f, 0.8627451f, 0.27450982f, 1f);
    Vector4 ASun = new Vector4(1f, 0.8627451f, 0.6666667f, 1f);
    Vector4 ESun = new Vector4(1f, 0.5882353f, 0.3529412f, 1f);
    Vector4 MCloud = new Vector4(0.50980395f, 0.5882353f, 1f, 0.627451f);
    Vector4 ACloud = new Vector4(1f, 1f, 1f, 0.627451f);
    Vector4 ECloud = new Vector4(0.5882353f, 0f, 0.5882353f, 0.627451f);
    public void Start()
    {
        Debug.Log("Back Start");
        Direction = 0;          //Старт поворота фона
        Turn = 0;               //То же только для всего фона
        AnimTime = 0;
        TimeOut = false;
        StartTime = Time.time;
        if (MemoryCard.Scene == 2)      //Если это игра, то инициализация длины "дня" согласно уровню
        {
            Day = MemoryCard.Levels[_GameManager.Level].Day;
        }
        // Renderer.material gives this object its own material instance, so the colour changes
        // below leave the shared asset unchanged.
        SkyGrad = Sky.GetComponent<Renderer>().material;
        Clouds = new CloudC[6];                 //Список структур-прототипов для облаков:
        TimeOut = false;        //6 облаков с собственной анимацией и позицией
        for (int i = 0; i < Clouds.Length; i++)     //Инициализация облаков
        {
            Clouds[i] = new CloudC();       //Загрузка новой структуры в список
            Clouds[i].Model = GameObject.Instantiate(Cloud);  //Предварительное копирование самой модели
            Clouds[i].Model.transform.SetParent(Back.transform, false);     //И перемещение под верхний элемент
            // Init places the cloud at its start. The random Progress and the immediate Move then
            // spread the first six clouds across the sky. Elapsed time is about zero here, so Move
            // only applies that position.
            Clouds[i].Init(500f, 1600f, 1000f, 24f);                        //Их инициализация
            Clouds[i].Progress = Random.Range(0f, 1f);          //и анимация
            Clouds[i].Move(true);
        };
    }
    public void FixedUpdate()   //Этот метод вызывается с определенной частотой
    {
        float current;  //Если cейчас игра - то current текущее время игры
        if (MemoryCard.Scene == 2) current = _GameManager.CurTime;
        else current = Time.time - StartTime;
        // TimeOut is recomputed on every step, so it turns back off if current drops below Day.
        if (current / Day > 1f) TimeOut = true;
        else TimeOut = false;
        if (!TimeOut)//Если время закончилось, то эта анимация прекращается
        {
            // Landscape rotation, the sun's path and the turn tween only advance while the game
            // runs or outside the game scene. The sun follows half an ellipse: current = 0 gives
            // (-650, 1450), Day/2 gives (0, 1930) and Day gives (650, 1450).
            if (_GameManager.GameOn || (MemoryCard.Scene != 2))
            {
                // The step is per physics update, and Direction = 0 turns nothing. Nearer layers
                // turn faster (6:3:1).
                Grass.transform.Rotate(new Vector3(0f, 0f, 1f), 0.06f * Direction);
                Forest.transform.Rotate(new Vector3(0f, 0f, 1f), 0.03f * Direction);
                Mount.transform.Rotate(new Vector3(0f, 0f, 1f), 0.01f * Direction);
                //Перемещение солнца
                Sun.transform.localPosition = new Vector3((float)(System.Math.Cos((System.Math.PI * current) / Day) * -650f),
                            (float)(System.Math.Sin((System.Math.PI * current) / Day) * 480f) + 1450, 50f);
                // A turn tween runs whenever Direction or Turn differs from its last settled
                // value. The old values are stored only when the tween ends.
                if ((OldDirection != Direction) || (OldTurn != Turn))    //Если текущие и предыдущие направления
                {           //не совпадают, то выполняется анимация поворота фона
                    // AnimTime = 0 means no tween is in progress.
                    if (AnimTime == 0f) AnimTime = Time.time; //Запоминание времени начала анимации
                    float Value = Time.time - AnimTime;
                    if (Value < Speed)  //Разница ниже скорости, то есть анимация еще продолжается
                    {   //Анимация от предыдущего угла поворота (Angle * OldTurn) к новому (Angle * Turn) через Animo.EasyAnim
                        Back.transform.localEulerAngles = Animo.EasyAnim(new Vector3(0f, Angle * OldTurn, 0f),
                            new Vector3(0f, Angle * Turn, 0f), Value / Speed);
                        //Для солнца обратный поворот, чтобы оставалось на месте
                        Sun.transform.localEulerAngles = Animo.EasyAnim(new Vector3(0f, -Angle * OldTurn, 0f),
                            new Vector3(0f, -Angle * Turn, 0f), Value / Speed);
                    }
                    else
                    {
                        // The tween has finished. Latching the new values stops the check above
                        // firing until the next change.
                        OldDirection = Direction;
                        OldTurn = Turn;
                        AnimTime = 0f;
                    }
                }
            }
            foreach (CloudC C in Clouds)//Анимирование облаков
            {
                // Clouds stop only in the game scene while the game is not running.
                C.Move(!(!_GameManager.GameOn && (MemoryCard.Scene == 2)));
                // Each half of Day maps to its own 0..1 lerp. With Day = 180 and current = 135, t
                // = (135 − 90)·2/180 = 0.5, halfway from A to E. Vector4.Lerp clamps t.
                if (current < Day / 2f)//Изменение цвета поэтапно по разнице пройденного уровня ко времени действия
                {
                    C.Model.GetComponent<SpriteRenderer>().color = Vector4.Lerp(MCloud, ACloud, current * 2 / Day);
                }
                else
                {
                    C.Model.GetComponent<SpriteRenderer>().color = Vector4.Lerp(ACloud, ECloud, (current - Day / 2f) * 2 / Day);
                }
            }
            foreach (GameObject O in Parts)//Анимирование остальных объектов, как облака
            { //Отдельные цвета для vigvam
                if (current < Day / 2f)
                {
                    // The match is on the exact GameObject name.
                    if (O.name != "vigvam") O.GetComponent<SpriteRenderer>().color = Vector4.Lerp(MLand, ALand, current * 2 / Day);
                    else O.GetComponent<SpriteRenderer>().color = Vector4.Lerp(new Vector4(0.8f, 0.7f, 0.4f, 1f), new Vector4(1f, 1f, 1f, 1f),
                                                                                                                    current * 2 / Day);
                }
                else
                {
                    if (O.name != "vigvam") O.GetComponent<SpriteRenderer>().color = Vector4.Lerp(ALand, ELand,
                                                                                            (current - Day / 2f) * 2 / Day);
                    else O.GetComponent<SpriteRenderer>().color = Vector4.Lerp(new Vector4(1f, 1f, 1f, 1f), new Vector4(0.7f, 0.4f, 0.8f, 1f),
                                                                                            (current - Day / 2f) * 2 / Day);
                }
            }//Анимирование солнца и градиента
            if (current < Day / 2f)
            {
                Sun.GetComponent<SpriteRenderer>().color = Vector4.Lerp(MSun, ASun, current * 2 / Day);
                // The sky material's shader must expose _Color and _Color2.
                SkyGrad.SetColor("_Color", Vector4.Lerp(MSky1, ASky1, current * 2 / Day));
                SkyGrad.SetColor("_Color2", Vector4.Lerp(MSky2, ASky2, current * 2 / Day));
            }
            else
            {
                Sun.GetComponent<SpriteRenderer>().color = Vector4.Lerp(ASun, ESun, (current - Day / 2f) * 2 / Day);
                SkyGrad.SetColor("_Color", Vector4.Lerp(ASky1, ESky1, (current - Day / 2f) * 2 / Day));
                SkyGrad.SetColor("_Color2", Vector4.Lerp(ASky2, ESky2, (current - Day / 2f) * 2 / Day));
            }
        }
        else
        {
            // Outside the game scene, the end of the day switches to scene 0. In the game scene
            // this class only raises TimeOut.
            if (MemoryCard.Scene != 2) MemoryCard.SetScene(0);
        }
    }
}
