/*
 * Subclass of PanelListItemController that adds nothing; its Awake is empty.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class PanListItemControllerGenItemObj : PanelListItemController
{
    void Awake()
    {

    }
}
