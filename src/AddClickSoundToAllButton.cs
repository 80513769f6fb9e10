/*
 * At start, finds tagged buttons, toggles and dropdowns in the scene and attaches a listener that
 * plays the matching sound from the GameAudio component on the object tagged "audio". Each tag
 * maps to one sound: btnSound01 to click 1, btnSound02 to click 2, blopSound to the blob sound,
 * and toggles and dropdowns to click 2. Only objects present and active when Start runs are wired.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class AddClickSoundToAllButton : MonoBehaviour
{
    private Button[] buttons;
    private Button[] buttons2;
    private Toggle[] toggles;
    private Dropdown[] dropdowns;
    private GameAudio gAud;
    private EventTrigger[] dropdEventTriggers;

    void Start()
    {
        // Every listener below captures this one GameAudio reference.
        gAud = GameObject.FindGameObjectWithTag("audio").GetComponent<GameAudio>();

        GameObject[] goButtons = GameObject.FindGameObjectsWithTag("btnSound01");
        buttons = new Button[goButtons.Length];
        for (int j = 0; j < buttons.Length; j++)
        {
            buttons[j] = goButtons[j].GetComponent<Button>();
            if (buttons[j] == null)
            {
                Debug.Log(goButtons[j].name);
            }
        }
        foreach (Button btn in buttons)
        {
            btn.onClick.AddListener(() => { gAud.PlayClick01Sound(0f, 1f); });
        }

        GameObject[] goButtons2 = GameObject.FindGameObjectsWithTag("btnSound02");
        // Each tagged object must carry the component, since the loop calls AddListener on each
        // result.
        buttons2 = goButtons2.Select(b => b.GetComponent<Button>()).ToArray();
        foreach (Button btn in buttons2)
        {
            btn.onClick.AddListener(() => { gAud.PlayClick02Sound(0f, 1f); });
        }

        GameObject[] goBlobButtons = GameObject.FindGameObjectsWithTag("blopSound");
        // The buttons2 field is reassigned here, so after Start it holds the blob buttons.
        buttons2 = goBlobButtons.Select(b => b.GetComponent<Button>()).ToArray();
        foreach (Button btn in buttons2)
        {
            btn.onClick.AddListener(() => { gAud.PlayBlobSound(0f, 1f); });
        }

        GameObject[] goToggles = GameObject.FindGameObjectsWithTag("toggleSound01");
        toggles = goToggles.Select(t => t.GetComponent<Toggle>()).ToArray();
        foreach (Toggle tog in toggles)
        {
            tog.onValueChanged.AddListener(delegate { gAud.PlayClick02Sound(0f, 1f); });
        }

        // One Entry instance is added to every dropdown's EventTrigger, so all of them share the
        // same callback list.
        EventTrigger.Entry entry = new EventTrigger.Entry();
        entry.eventID = EventTriggerType.PointerClick; 
        entry.callback.AddListener(delegate { gAud.PlayClick02Sound(0f, 1f); });

        GameObject[] goDropdowns = GameObject.FindGameObjectsWithTag("dropDownSound01");
        dropdEventTriggers = goDropdowns.Select(t => t.GetComponent<EventTrigger>()).ToArray();
        foreach (EventTrigger tri in dropdEventTriggers)
        {
            tri.triggers.Add(entry);
        }

        // Dropdowns get a second listener on value change, so picking an item can play click 2 for
        // the click and again for the change.
        dropdowns = goDropdowns.Select(t => t.GetComponent<Dropdown>()).ToArray();
        foreach (Dropdown dd in dropdowns)
        {
            dd.onValueChanged.AddListener(delegate { gAud.PlayClick02Sound(0f, 1f); });
        }
    }
}
