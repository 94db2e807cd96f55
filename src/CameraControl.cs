using UnityEngine;//Реализация "встряски" экрана при пропадании моба или его появлении, так называемого землетрясения
public class CameraControl : MonoBehaviour
{           //Ссылка на камеру, начальная позиция встряски, конечная позиция, время начала эффекта
    public Camera Cam; //Позиции основного свойства эффекта
    private Vector3 DefPos = new Vector3(0f, 0f, -800f);    //Стартовая (статичная позиция)
    private Vector3 NextPos = new Vector3(0f, 0f, -800f);
    private Vector3 PrevPos;
    private float StartTime;
    /// <summary>
    /// -1 means idle. Values 0..Limit-1 index the current shake segment.
    /// </summary>
    private int Count = -1;
    private int Limit = 6;              //Количество сдвигов камеры
    /// <summary>
    /// Устанавливает новый предел в трясущейся позиции камеры (сдвиг или возвращение)
    /// </summary>
    public void OneQuake()
    {
        // A call from idle starts a shake. Update then calls this at the end of each segment.
        Count++;       //Счетчик сдвигов
        if (Count == Limit) Count = -1; //Если достигнут предел, то эффект исчерпывается, если нет, то,
        else
        {   //наоборот, следует загрузить новые крайние позиции (чтобы сдвиг был достигнут относительно исходной позиции камеры).
            PrevPos = NextPos;     //Иначе происходит плавное возвращение в стартовую позицию.
            // A shake is six 0.05-second segments, 0.3 s in all. Five move to random offsets
            // within ±20, and the last returns to DefPos, so the next shake starts from rest.
            NextPos = (Count + 1 == Limit) ? DefPos :  //Если следующий сдвиг будет последним, то перед эффектом
                (new Vector3(Random.Range(-20f, 20f), Random.Range(-20f, 20f), -800f)); //нужно скорректировать предыдущий сдвиг - вернуть
            StartTime = Time.time;                                                                      //стартовую позицию
        }
    }
    void Update()
    {
        if (Count == -1) return;    //Если эффект принят и уже исчерпан, то return         
        float i = (Time.time - StartTime) / 0.05f;      //Иначе осуществляется плавное перемещение между двумя позициями камеры
        // Lerp clamps i, so a segment always ends at its position, the last one at rest.
        Cam.transform.localPosition = Vector3.Lerp(PrevPos, NextPos, i);  //вследствие чего "трясутся" объекты
        if (i > 1.0) OneQuake();    //Когда плавное перемещение достигло крайней позиции, шаг камеры исчерпает себя и следует сбросить параметры
    }
}
