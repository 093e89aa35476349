// Stand-in for NGUI's widgets and controls: holders of what is set on them; a popup, slider or toggle value runs onChange.
using System.Collections.Generic;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public float alpha = 1;
    public Color color = Color.white;
}

public class UILabel : UIWidget
{
    public string text = "";
}

public class UISprite : UIWidget
{
}

public class UITexture : UIWidget
{
    public Texture mainTexture;
    public float fillAmount = 1;
}

public class UIButton : MonoBehaviour
{
    public bool isEnabled = true;
    public List<EventDelegate> onClick = new List<EventDelegate>();
}

public class UIInput : MonoBehaviour
{
    public string value = "";
}

public abstract class UIValue<T> : MonoBehaviour
{
    public List<EventDelegate> onChange = new List<EventDelegate>();
    T current;

    public T value
    {
        get { return current; }
        set
        {
            current = value;
            EventDelegate.Execute(onChange);
        }
    }
}

public class UIPopupList : UIValue<string>
{
    public void Set(string v) => value = v;
}

public class UISlider : UIValue<float>
{
}

public class UIToggle : UIValue<bool>
{
}

public class UIGrid : MonoBehaviour
{
}

public class UIScrollView : MonoBehaviour
{
}

public class UIDragCamera : MonoBehaviour
{
    void OnPress(bool pressed)
    {
    }
}

public class UIDraggableCamera : MonoBehaviour
{
    public void ConstrainToBounds(bool immediate)
    {
    }
}

public static class NGUITools
{
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        GameObject go = Object.Instantiate(prefab);
        go.transform.parent = parent.transform;
        go.SetActive(true);
        return go;
    }
}
