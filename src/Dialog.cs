using UnityEngine;
using UnityEngine.UI;
public class Dialog : MonoBehaviour //Класс для диалогов
{
    public GameObject DName, DText, DOK, DNO;       //Имя, текст и кнопки
    public AudioClip Click; //Звуки кликов
    /// <summary>
    /// Метод, который загружает данные из массива и подготавливает их к показу
    /// </summary>
    public void Show(int num)
    {
        // Row num of Local.Dialogs for the current language holds the title, body, OK label and No
        // label. An empty label hides that button.
        string name, text, ok, no;
        bool hasOk, hasNo;
        name = Local.Dialogs[Local.Lang, num, 0];   //Загрузка по номеру данных
        text = Local.Dialogs[Local.Lang, num, 1]; //Имя, текст и есть ли кнопки
        ok = Local.Dialogs[Local.Lang, num, 2];
        no = Local.Dialogs[Local.Lang, num, 3];
        hasOk = ok != string.Empty; hasNo = no != string.Empty;
        this.gameObject.SetActive(true);    //Показ диалога
        DName.GetComponent<Text>().text = name;
        DText.GetComponent<Text>().text = text;
        DOK.SetActive(hasOk);       //Исчезновение отсутствующей кнопки
        DNO.SetActive(hasNo);
        DOK.GetComponentsInChildren<Text>()[0].text = ok;   //Соединение текста кнопки
        DNO.GetComponentsInChildren<Text>()[0].text = no;
        // A single button is centred. With both, OK goes right at x = 200 and No left at x = -200.
        // With neither, no button is shown, so Ok and No cannot close the dialog.
        if (hasOk && !hasNo)    //Расположение по центру оставшейся кнопки
        {
            DOK.transform.localPosition = new Vector3(0f, DOK.transform.localPosition.y, DOK.transform.localPosition.z);
        }
        if (!hasOk && hasNo)
        {
            DNO.transform.localPosition = new Vector3(0f, DNO.transform.localPosition.y, DNO.transform.localPosition.z);
        }
        if (hasOk && hasNo)     //Сдвиг кнопок по краям двух диалогов
        {
            DOK.transform.localPosition = new Vector3(200f, DOK.transform.localPosition.y, DOK.transform.localPosition.z);
            DNO.transform.localPosition = new Vector3(-200f, DNO.transform.localPosition.y, DNO.transform.localPosition.z);
        }
    }
    public void Ok()    //Клик O.K.
    {
        // Ok and No behave the same: a click sound at MemoryCard.Volume, then the dialog hides
        // itself.
        AudioSource.PlayClipAtPoint(Click, new Vector3(0f, 0f, 0f), MemoryCard.Volume);
        this.gameObject.SetActive(false);
    }
    public void No()    //Клик Нет
    {
        AudioSource.PlayClipAtPoint(Click, new Vector3(0f, 0f, 0f), MemoryCard.Volume);
        this.gameObject.SetActive(false);
    }
}
