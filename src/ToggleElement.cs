/*
 * Toggle subclass that, once Start has registered its listener, passes each value change, together
 * with the toggle itself, to ToggleValueChanged.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class ToggleElement : Toggle
{
    public int id;

    public Action<Toggle, bool> ToggleValueChanged;

    void Start()
    {
        onValueChanged.AddListener(OnToggleValueChanged);
    }

    void OnToggleValueChanged(bool val)
    {
        if(ToggleValueChanged != null)
            ToggleValueChanged(this, val);
    }
}
