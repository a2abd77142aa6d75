/*
 * Records the original colors of the button's own Image and of its direct children's Text or Image
 * in Awake. It then changes only their alpha while keeping the recorded RGB: 0.64 while pressed, 1
 * on release and 1 or 0.64 through SetEnable. The press and release handlers do nothing unless the
 * attached Button is interactable. The release handler also plays a click sound.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class BaseButton : BaseBehaviour, IPointerDownHandler, IPointerUpHandler
{
    public Sound sound;
    Vector3 normalScale;
    public float scale = 1.05f;

    /// <summary>
    /// Original colors by transform, filled once in Awake. Later tinting reads from here so
    /// repeated presses never drift the RGB.
    /// </summary>
    private Dictionary<Transform, Color> normalColorDic = new Dictionary<Transform, Color>();

    private void Awake()
    {
        normalScale = transform.localScale;
        sound = Sound.BTN_CLICK;
        if (GetComponent<Image>() != null)
        {
            normalColorDic.Add(transform, GetComponent<Image>().color);
        }
        // Iterating a Transform visits only direct children, so grandchildren are never recorded
        // or tinted. A child with both Text and Image is handled by its Text only, here and in
        // every method below.
        foreach (Transform child in transform)
        {
            if (child.GetComponent<Text>() != null)
            {
                normalColorDic.Add(child, child.GetComponent<Text>().color);
            }
            else if (child.GetComponent<Image>() != null)
            {
                normalColorDic.Add(child, child.GetComponent<Image>().color);
            }
        }

    }

    public override void Start()
    {
        base.Start();
    }

    public void OnPointerDown(PointerEventData eventData)
    {

        // Presses on a non-interactable button leave colors alone, so the 0.64 alpha from
        // SetEnable(false) stays as it is.
        if (!gameObject.GetComponent<Button>().interactable)
        {
            return;
        }

        if (GetComponent<Image>() != null)
        {
            // The recorded alpha is replaced, not scaled. A recorded (1, 0.5, 0, 0.8) becomes (1,
            // 0.5, 0, 0.64).
            Color c = GetNormalColor(transform);
            c.a = 0.64f;
            GetComponent<Image>().color = c;
        }
        
        foreach (Transform child in transform)
        {
            if (child.GetComponent<Text>() != null)
            {
                Color c = GetNormalColor(child);
                c.a = 0.64f;
                child.GetComponent<Text>().color = c;
            }
            else if (child.GetComponent<Image>() != null)
            {
                Color c = GetNormalColor(child);
                c.a = 0.64f;
                child.GetComponent<Image>().color = c;
            }
        }
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        if (!gameObject.GetComponent<Button>().interactable)
        {
            return;
        }

        // The click plays only when BgMusic has an instance and sound is not NO_SOUND. Awake sets
        // sound to BTN_CLICK.
        if (BgMusic.ins != null && sound != Sound.NO_SOUND)
        {
            BgMusic.ins.playSoundClick();
        }

        if (GetComponent<Image>() != null)
        {
            Color c = GetNormalColor(transform);
            // Release sets alpha to 1 rather than to the recorded alpha, so a part recorded at 0.8
            // ends fully opaque.
            c.a = 1;
            GetComponent<Image>().color = c;
        }
        foreach (Transform child in transform)
        {
            if (child.GetComponent<Text>() != null)
            {
                Color c = GetNormalColor(child);
                c.a = 1;
                child.GetComponent<Text>().color = c;
            }
            else if (child.GetComponent<Image>() != null)
            {
                Color c = GetNormalColor(child);
                c.a = 1;
                child.GetComponent<Image>().color = c;
            }
        }
    }

    /// <summary>
    /// Switches interactable and shows the state through alpha on the same parts a press touches: 1
    /// when enabled, 0.64 when disabled.
    /// </summary>
    public void SetEnable(bool enable)
    {
        gameObject.GetComponent<Button>().interactable = enable;
        float a = enable ? 1f : 0.64f;
        if (GetComponent<Image>() != null)
        {
            Color c = GetNormalColor(transform);
            c.a = a;
            GetComponent<Image>().color = c;
        }
        
        foreach (Transform child in transform)
        {
            if (child.GetComponent<Text>() != null)
            {
                Color c = GetNormalColor(child);
                c.a = a;
                child.GetComponent<Text>().color = c;
            }
            else if (child.GetComponent<Image>() != null)
            {
                Color c = GetNormalColor(child);
                c.a = a;
                child.GetComponent<Image>().color = c;
            }
        }
    }

    public void SetSelect(bool select)
    {
        if (GetComponent<Image>() != null)
        {
            // Only the button's own Image changes here; children keep whatever alpha they had. The
            // alpha is 1 when selected, 0.64 otherwise.
            GetComponent<Image>().color = new Color(255, 255, 255, select ? 1 : 0.64f);
        }
    }

    /// <summary>
    /// Returns the color recorded in Awake, or white for a transform that was not recorded, such as
    /// a child added later.
    /// </summary>
    private Color GetNormalColor(Transform transform)
    {
        if (normalColorDic.ContainsKey(transform))
        {
            return normalColorDic[transform];
        }
        return Color.white;
    }
}
