/*
 * Text-only button whose colour follows pointer state. Awake wires PointerDown, Up, Enter and Exit
 * listeners into an EventTrigger, adding the trigger if missing. Each frame UpdateColor checks
 * pressed, then hover, then disabled, then falls back to the editor colour, and the first match
 * wins. Disabling turns the EventTrigger off, so the state flags stop changing.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

[RequireComponent(typeof(ContentSizeFitter))]
public class TextButton : MonoBehaviour
{
    public Color32 activeColor = new Color32(217, 217, 217, 255);
    public Color32 hoverColor = new Color32(255, 255, 255, 255);
    public Color32 disableColor = new Color32(188, 188, 188, 255);

    private ContentSizeFitter contentSizeFitter;
    private EventTrigger eventTrigger;
    private Text text;
    private Color defaultColor;

    private bool isHover = false; //是否停留在按钮上
    private bool isActive = false; //是否在活跃
    private bool _isDisable = false;
    /// <summary>
    /// The setter uses eventTrigger, so it works only after Awake has run.
    /// </summary>
    public bool isDisable { //是否禁用 
        set {
            _isDisable = value;
            // The flags keep the values they held when the trigger was switched off.
            eventTrigger.enabled = !value;
        }
        get {
            return _isDisable;
        }
    }

    /// <summary>
    /// Entries set in the inspector are installed as the trigger list before the four listeners are
    /// appended.
    /// </summary>
    public List<EventTrigger.Entry> events = new List<EventTrigger.Entry>();


    private void Awake()
    {
        contentSizeFitter = GetComponent<ContentSizeFitter>();
        text = GetComponent<Text>();
        // Colour set in the editor, shown when no state applies.
        defaultColor = text.color;
        eventTrigger = GetComponent<EventTrigger>();
        if (!eventTrigger)
        {
            eventTrigger = transform.gameObject.AddComponent<EventTrigger>();
        }
        eventTrigger.triggers = events;
        AddListener(EventTriggerType.PointerDown, OnDown);
        AddListener(EventTriggerType.PointerUp, OnUp);
        AddListener(EventTriggerType.PointerEnter, OnEnter);
        AddListener(EventTriggerType.PointerExit, OnExit);
    }

    void Start()
    {
        // Forces the ContentSizeFitter to size the button to its text on the first frame.
        LayoutRebuilder.ForceRebuildLayoutImmediate(GetComponent<RectTransform>());
    }

    // Update is called once per frame
    void Update()
    {
        UpdateColor();
    }



    /// <summary>
    /// Wraps a plain Action in a TriggerEvent entry for the given pointer event.
    /// </summary>
    private void AddListener(EventTriggerType eventID, Action<BaseEventData> callback)
    {
        EventTrigger.Entry entry = new EventTrigger.Entry();
        entry.eventID = eventID;
        entry.callback = new EventTrigger.TriggerEvent();
        entry.callback.AddListener(callback.Invoke);
        eventTrigger.triggers.Add(entry);
    }



    private void UpdateColor()
    {
        // Priority example: a pressed, hovered, disabled button shows activeColor.
        if (isActive)
        {
            text.color = activeColor;
            return;
        }
        if (isHover)
        {
            text.color = hoverColor;
            return;
        }
        if (_isDisable)
        {
            text.color = disableColor;
            return;
        }
        text.color = defaultColor;
    }



    private void OnUp(BaseEventData eventData)
    {
        isActive = false;
    }

    private void OnDown(BaseEventData eventData)
    {
        isActive = true;
    }

    private void OnEnter(BaseEventData eventData)
    {
        isHover = true;
    }

    private void OnExit(BaseEventData eventData)
    {
        isHover = false;
    }

    private void OnClick(BaseEventData eventData)
    {
        Debug.Log("OnClick");
    }
}
