using System;
using UnityEngine;
using UnityEngine.UI;
[AddComponentMenu("UI/Effects/Text Gradient")]  //Класс реализует градиентную окраску текстов (менюшных кнопок)
public class UITextGradient : BaseMeshEffect    //в двух крайних цветах, направление градиента задается углом m_angle
{                   
    [Range(-180, 180)]
    public float m_angle = 0f;
    public Color m_color1 = Color.white;    //Цвета градиента
    public Color m_color2 = Color.white;
    public override void ModifyMesh(VertexHelper vh)    //Стандартный метод изменения полигонов объекта - окраска в данном случае
    {
        if (!enabled) return;     
        var dir = UIGradientUtils.RotationDir(m_angle);     
        var localPositionMatrix = UIGradientUtils.LocalPositionMatrix(new Rect(0, 0, 1, 1), dir);
        UIVertex vertex = new UIVertex(); //Вершина
        for (int i = 0; i < vh.currentVertCount; i++)
        {
            vh.PopulateUIVertex(ref vertex, i);
            // i % 4 assumes the mesh is built from four-vertex quads, one per glyph. Every quad
            // gets the same four sample positions, so the gradient repeats on each character.
            var position = UIGradientUtils.VerticePositions[i % 4];
            var localPosition = localPositionMatrix * position;
            // This multiplies the existing vertex colour. m_color1 applies where localPosition.y
            // is 1 and m_color2 where it is 0, with values clamped between them.
            vertex.color *= Color.Lerp(m_color2, m_color1, localPosition.y);
            vh.SetUIVertex(vertex, i);
        }
    }
}
