using UnityEngine;
using UnityEngine.UI;
//Данный класс используется для правильного отображения элементов интерфейса
public class SetDirty : MonoBehaviour   //при градиентной окраске,
{                                       //так как есть нарушение в обновлении полигонов
    public Graphic m_graphic;
    /// <summary>
    /// Reset runs in the editor when the component is added, so m_graphic is only filled there.
    /// </summary>
    void Reset()
    {
        this.m_graphic = GetComponent<Graphic>();
    }
    void Update()
    {
        // This forces a mesh rebuild every frame so that mesh effects are reapplied.
        m_graphic.SetVerticesDirty();
    }
}
