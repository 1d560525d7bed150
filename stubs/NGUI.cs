// Stand-in for NGUI, the UI library: widgets hold their size, sprite and text, nothing is drawn.
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIRoot : MonoBehaviour { }

public class UIWidget : MonoBehaviour
{
    public int width;
    public int height;
    public Color color;

    public float aspectRatio => (float)width / height;

    public void SetRect(float x, float y, float w, float h)
    {
        width = (int)w;
        height = (int)h;
        transform.localPosition = new Vector3(x + w / 2, y + h / 2, 0);
    }

    public virtual void MakePixelPerfect() { }
}

public class UISprite : UIWidget
{
    public string spriteName;
    public UIAtlas atlas;

    /// <summary>
    /// Sets the size to the sprite's pixel size in its atlas.
    /// </summary>
    public override void MakePixelPerfect()
    {
        var size = atlas.sprites[spriteName];
        width = (int)size.x;
        height = (int)size.y;
    }
}

public class UIAtlas : UnityEngine.Object
{
    public readonly Dictionary<string, Vector2> sprites = new Dictionary<string, Vector2>();
}

public class UILabel : UIWidget
{
    public string text;
}

public class UIEventListener : MonoBehaviour
{
    public Action<GameObject> onClick;

    public static UIEventListener Get(GameObject go)
    {
        return go.GetComponent<UIEventListener>() ?? go.AddComponent<UIEventListener>();
    }

    private void OnClick()
    {
        onClick?.Invoke(gameObject);
    }
}
